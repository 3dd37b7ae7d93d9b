/*
 * Checks access rules and edge cases of the notifications service through the same shared fixture
 * as the job tests. It covers role limits on admin tasks, a failing mark-done, mark-all-read kept
 * to one user, duplicate subjects, switched-off and invalid subscriptions, and a single mail to an
 * address shared by two subscribers. Fresh GUID user ids and titles keep each check to this test's
 * own rows.
 */
using System.Net;
using System.Text.Json.Nodes;
using CalveFen.Core.Domain;
using CalveFen.Core.Events;
using Xunit;
using static CalveFen.Tests.Notifications.NotificationsProgram;

namespace CalveFen.Tests.Notifications;

[Collection("Notifications")]
public class NotificationsRulesTests(NotificationsProgram notifications)
{
    private static JsonArray Data(JsonNode answer) => answer["data"].AsArray();

    [Fact]
    public async Task AdminTasksAreForSuperAdminsOnlyAndAnUnknownTaskIsNotMarkedDone()
    {
        var admin = notifications.As("clerk", "Admin");
        // An Admin is signed in but lacks SuperAdmin and gets 403, while the fixture's plain
        // client carries no credentials and gets 401.
        Assert.Equal(HttpStatusCode.Forbidden, (await admin.GetAsync("api/AdminTasks")).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await notifications.Program.Client.GetAsync("api/AdminTasks")).StatusCode);

        // A task id that does not exist is answered like a database failure: a 500 with the
        // generic message and no description.
        var unknown = await Send(notifications.As("root", "SuperAdmin"), HttpMethod.Patch, "api/AdminTasks/markdone/987654");
        Assert.Equal((500, false), ((int)unknown["httpStatus"], (bool)unknown["success"]));
        Assert.Equal((null, "An unexpected error occurred."), ((string)unknown["serviceMessages"][0]["description"], (string)unknown["message"]));
    }

    [Fact]
    public async Task MarkAllReadTouchesOnlyTheSignedInUsersNotifications()
    {
        string mine = Guid.NewGuid().ToString(), theirs = Guid.NewGuid().ToString();
        foreach (var userId in new[] { mine, theirs })
            notifications.Publish(new UserNotificationEvent<NotificationData>(userId, new NotificationData("/", "Hello", "Hello")));
        var them = notifications.As(theirs);
        // Both users' notifications must arrive before marking, or one arriving late would still
        // count as unseen afterwards.
        await Eventually(() => Get(them, "api/Notifications?unseenOnly=true"), a => Data(a).Count == 1);
        var me = notifications.As(mine);
        await Eventually(() => Get(me, "api/Notifications?unseenOnly=true"), a => Data(a).Count == 1);

        await Send(me, HttpMethod.Put, "api/Notifications/markAllRead");

        Assert.Empty(Data(await Get(me, "api/Notifications?unseenOnly=true")));
        Assert.Single(Data(await Get(them, "api/Notifications?unseenOnly=true")));
    }

    [Fact]
    public async Task SubjectNotificationSkipsSwitchedOffSubscriptionsAndMailsASharedAddressOnce()
    {
        var admin = notifications.As("root", "SuperAdmin");
        var name = NotificationSubjectsNames.RepairServiceCreation;
        var subjectId = (int)(await Send(admin, HttpMethod.Post, "api/Subjects", new { Name = name }))["data"]["data"];
        // Creating the same subject a second time fails, so later events for this name reach only
        // this subject's subscribers.
        Assert.False((bool)(await Send(admin, HttpMethod.Post, "api/Subjects", new { Name = name }))["success"]);

        string first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString(), gone = Guid.NewGuid().ToString();
        var shared = $"{first}@farm.test";
        // Two users subscribe by mail with one shared address.
        foreach (var userId in new[] { first, second })
            await Send(admin, HttpMethod.Post, "api/Subjects/subscribe", new { SubjectId = subjectId, UserId = userId, UserEmail = shared, NotificationType = "Email" });
        await Send(admin, HttpMethod.Post, "api/Subjects/subscribe", new { SubjectId = subjectId, UserId = gone, NotificationType = "InApp" });
        // The third user subscribes in-app and then switches it off, so the event must skip this
        // user.
        await Send(admin, HttpMethod.Post, "api/Subjects/unsubscribe", new { SubjectId = subjectId, UserId = gone, NotificationType = "InApp" });
        // An unknown notification type is rejected with 400.
        var badType = await Send(admin, HttpMethod.Post, "api/Subjects/subscribe", new { SubjectId = subjectId, UserId = gone, NotificationType = "Fax" });
        Assert.Equal(400, (int)badType["httpStatus"]);

        var title = "Repair created " + Guid.NewGuid();
        notifications.Publish(new SubjectNotificationEvent<NotificationData>(NotificationSubjects.RepairServiceCreation,
            new NotificationData("/repairs/8", title, "Repair 8 created")));

        await Eventually(() => Task.FromResult(notifications.Mails().Count(m => m.Contains(title))), n => n > 0);
        // After the first matching mail appears, the extra second gives any duplicate time to
        // arrive before the count must be exactly one.
        await Task.Delay(1000);
        Assert.Single(notifications.Mails(), m => m.Contains(title));
        Assert.DoesNotContain(Data(await Get(notifications.As(gone), "api/Notifications")), n => (string)n["title"] == title);
    }
}
