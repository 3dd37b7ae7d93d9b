/*
 * Drives the notifications service end to end over HTTP and SignalR through the shared
 * NotificationsProgram fixture. Each test publishes events or calls the API as a user made by As,
 * then reads JSON answers whose payload sits under data, using the statically imported Get, Send
 * and Eventually. Titles and user ids carry fresh GUIDs, so each test looks only at its own rows
 * in a database and mail outbox it shares with the other tests of the collection. It covers admin
 * tasks, per-user notifications, subject subscriptions and mail, the live hub and the Swagger
 * page.
 */
using System.Net;
using System.Text.Json.Nodes;
using CalveFen.Core.Domain;
using CalveFen.Core.Events;
using CalveFen.Notifications.Application.Hubs;
using CalveFen.Notifications.Data;
using CalveFen.Notifications.Domain.Events;
using CalveFen.Tests.Common;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using static CalveFen.Tests.Notifications.NotificationsProgram;

namespace CalveFen.Tests.Notifications;

/// <summary>
/// The Notifications collection gives these tests and NotificationsRulesTests one fixture instance,
/// and xUnit does not run tests of one collection in parallel.
/// </summary>
[Collection("Notifications")]
public class NotificationsJobsTests(NotificationsProgram notifications)
{
    private static JsonArray Data(JsonNode answer) => answer["data"].AsArray();

    /// <summary>
    /// Reads the id of each element under data, for the membership and paging checks.
    /// </summary>
    private static int[] Ids(JsonNode answer) => Data(answer).Select(n => (int)n["id"]).ToArray();

    [Fact]
    public async Task AdminTaskRequiredEventLandsAsATaskListedPagedAndMarkedDone()
    {
        var admin = notifications.As("root", "SuperAdmin");
        var title = "Missing permission " + Guid.NewGuid();
        // Two tasks share the title prefix, so at least two tasks exist and the paging checks
        // below can find two distinct single-item pages.
        notifications.Publish(new AdminTaskRequiredEvent { Title = title, Body = "Grant it", Permission = "Farms.Edit" });
        notifications.Publish(new AdminTaskRequiredEvent { Title = title + " again", Body = "Grant it", Permission = "Farms.Edit" });

        // The request is passed as a function along with the condition both tasks must meet, so
        // Eventually can issue it again; limit=1000 keeps tasks left by other tests from pushing
        // these off the page.
        var unresolved = await Eventually(() => Get(admin, "api/AdminTasks?limit=1000"),
            a => Data(a).Count(t => ((string)t["title"]).StartsWith(title)) == 2);
        var task = Data(unresolved).Single(t => (string)t["title"] == title);
        Assert.Equal("Farms.Edit", (string)task["permission"]);
        // The date is compared with DateTime.Now, so it has to be written in the server's local
        // time and within a minute of publishing.
        Assert.True(DateTime.Now - (DateTime)task["date"] < TimeSpan.FromMinutes(1));
        var id = (int)task["id"];

        // Pages count from 0 here.
        var first = Ids(await Get(admin, "api/AdminTasks?page=0&limit=1"));
        var second = Ids(await Get(admin, "api/AdminTasks?page=1&limit=1"));
        Assert.Single(first);
        Assert.Single(second);
        // Different ids on pages 0 and 1 show that the page parameter moves through the results
        // and does not repeat the first item.
        Assert.NotEqual(first[0], second[0]);

        Assert.True((bool)(await Send(admin, HttpMethod.Patch, $"api/AdminTasks/markdone/{id}"))["success"]);
        // A task marked done leaves the default list but still appears when all=true.
        Assert.DoesNotContain(id, Ids(await Get(admin, "api/AdminTasks?limit=1000")));
        Assert.Contains(id, Ids(await Get(admin, "api/AdminTasks?all=true&limit=1000")));
    }

    [Fact]
    public async Task UserNotificationEventBecomesTheUsersNotificationListedUnseenAndMarkedRead()
    {
        // A fresh GUID user has only these three notifications, so the counts below are exact.
        var userId = Guid.NewGuid().ToString();
        var user = notifications.As(userId);
        for (var i = 1; i <= 3; i++)
            notifications.Publish(new UserNotificationEvent<NotificationData>(userId,
                new NotificationData($"/farms/{i}", $"Farm {i} updated", $"Plot {i} changed")));

        var unseen = await Eventually(() => Get(user, "api/Notifications?unseenOnly=true"), a => Data(a).Count == 3);
        var notification = Data(unseen).Single(n => (string)n["title"] == "Farm 2 updated");
        Assert.Equal("/farms/2", (string)notification["link"]);
        Assert.Equal("Plot 2 changed", (string)notification["body"]);

        var other = notifications.As(Guid.NewGuid().ToString());
        // Another user marking this notification read gets success false, and the owner's unseen
        // count stays at 3.
        Assert.False((bool)(await Send(other, HttpMethod.Put, $"api/Notifications/markRead/{notification["id"]}"))["success"]);
        Assert.Equal(3, Data(await Get(user, "api/Notifications?unseenOnly=true")).Count);
        Assert.True((bool)(await Send(user, HttpMethod.Put, $"api/Notifications/markRead/{notification["id"]}"))["success"]);
        Assert.Equal(2, Data(await Get(user, "api/Notifications?unseenOnly=true")).Count);
        Assert.Equal(3, Data(await Get(user, "api/Notifications")).Count);

        Assert.True((bool)(await Send(user, HttpMethod.Put, "api/Notifications/markAllRead"))["success"]);
        Assert.Empty(Data(await Get(user, "api/Notifications?unseenOnly=true")));
        // After all are marked read the full list keeps all three, and page=1 still returns them
        // instead of skipping rows as page=1 does for admin tasks.
        Assert.Equal(3, Data(await Get(user, "api/Notifications?page=1")).Count);

        // With its table gone the list fails, and says so by its status, without the exception's details.
        using var scope = notifications.Program.Services.CreateScope();
        var database = scope.ServiceProvider.GetRequiredService<NotificationsContext>().Database;
        // Renaming the table through the service's own context makes its next query fail in the
        // database.
        database.ExecuteSqlRaw("ALTER TABLE Notifications RENAME TO NotificationsAway");
        try
        {
            var failed = await Get(user, "api/Notifications");
            Assert.Equal((500, false), ((int)failed["httpStatus"], (bool)failed["success"]));
            Assert.Equal((null, "An unexpected error occurred."), ((string)failed["serviceMessages"][0]["description"], (string)failed["message"]));
        }
        finally
        {
            // Restores the table name even when an assertion above fails, so later tests on the
            // shared fixture still find it.
            database.ExecuteSqlRaw("ALTER TABLE NotificationsAway RENAME TO Notifications");
        }
    }

    [Fact]
    public async Task SubjectNotificationEventReachesEverySubscriberStoredAndByMail()
    {
        var admin = notifications.As("root", "SuperAdmin");
        var subject = await Send(admin, HttpMethod.Post, "api/Subjects", new { Name = NotificationSubjectsNames.RepairServiceValidation });
        // The id of the new subject is nested twice, under data and then data again.
        var subjectId = (int)subject["data"]["data"];
        string inApp = Guid.NewGuid().ToString(), byMail = Guid.NewGuid().ToString();
        var address = $"{byMail}@farm.test";
        // One subscriber takes in-app delivery only, and the other takes mail at an address built
        // from its own id, so the mail can be matched.
        await Send(admin, HttpMethod.Post, "api/Subjects/subscribe", new { SubjectId = subjectId, UserId = inApp, NotificationType = "InApp" });
        await Send(admin, HttpMethod.Post, "api/Subjects/subscribe", new { SubjectId = subjectId, UserId = byMail, UserEmail = address, NotificationType = "Email" });

        var title = "Repair to validate " + Guid.NewGuid();
        notifications.Publish(new SubjectNotificationEvent<NotificationData>(NotificationSubjects.RepairServiceValidation,
            new NotificationData("/repairs/7", title, "Repair 7 waits for validation")));

        // The outbox is shared, so mails are filtered by this test's unique title before waiting
        // for at least one.
        var mails = await Eventually(() => Task.FromResult(notifications.Mails().Where(m => m.Contains(title)).ToArray()), m => m.Length > 0);
        // Exactly one mail matches, and it parses as JSON with the recipient list under to and the
        // message text under data.
        var mail = JsonNode.Parse(Assert.Single(mails));
        Assert.Equal(address, (string)mail["to"][0]);
        Assert.Contains("Repair 7 waits for validation", (string)mail["data"]);
        // Both subscribers, by mail or in-app, also find the notification in their own list.
        foreach (var userId in new[] { inApp, byMail })
            Assert.Contains(Data(await Get(notifications.As(userId), "api/Notifications")), n => (string)n["title"] == title);
    }

    [Fact]
    public async Task SubjectsAreListedCreatedAndSubscribedToOnceAndUnsubscribed()
    {
        var admin = notifications.As("root", "SuperAdmin");
        var created = await Send(admin, HttpMethod.Post, "api/Subjects", new { Name = NotificationSubjectsNames.TaskReminder });
        var subjectId = (int)created["data"]["data"];
        // A name outside the known subject names is refused with 400 and creates no subject.
        var unknown = await Send(admin, HttpMethod.Post, "api/Subjects", new { Name = "no such subject" });
        Assert.Equal(400, (int)unknown["httpStatus"]);
        Assert.False((bool)unknown["success"]);

        // An Admin, not only a SuperAdmin, may list subjects, and each entry carries the enum
        // value as its code.
        var subjects = Data(await Get(notifications.As("clerk", "Admin"), "api/Subjects"));
        Assert.Contains(subjects, s => (int)s["id"] == subjectId && (int)s["code"] == (int)NotificationSubjects.TaskReminder);

        // The same object is sent twice, then again with only the type changed through a with
        // expression on the anonymous type.
        var subscription = new { SubjectId = subjectId, UserId = "ana", UserEmail = "ana@farm.test", NotificationType = "Email" };
        await Send(admin, HttpMethod.Post, "api/Subjects/subscribe", subscription);
        await Send(admin, HttpMethod.Post, "api/Subjects/subscribe", subscription);
        await Send(admin, HttpMethod.Post, "api/Subjects/subscribe", subscription with { NotificationType = "InApp" });
        // The three subscribe calls collapse into one row for the user, with both the email and
        // inApp flags set.
        var row = Assert.Single(Data(await Get(admin, $"api/Subjects/{subjectId}/subscriptions")));
        Assert.True((bool)row["email"] && (bool)row["inApp"]);
        Assert.Equal("ana@farm.test", (string)row["userEmail"]);

        // Unsubscribing with type Email clears only the email flag, and the row stays with inApp
        // still true.
        await Send(admin, HttpMethod.Post, "api/Subjects/unsubscribe", subscription);
        row = Assert.Single(Data(await Get(admin, $"api/Subjects/{subjectId}/subscriptions")));
        Assert.False((bool)row["email"]);
        Assert.True((bool)row["inApp"]);
    }

    [Fact]
    public async Task LiveHubAcceptsAnAuthenticatedConnectionAndRefusesAnAnonymousOne()
    {
        // Builds a hub client that hands the given token to the server through
        // AccessTokenProvider.
        HubConnection Connect(string token) => new HubConnectionBuilder()
            .WithUrl(notifications.Program.Url + "/hubs/notifications", o => o.AccessTokenProvider = () => Task.FromResult(token))
            .Build();

        await using var signedIn = Connect(Tokens.For("hub-user-id", "hub-user", roles: ["Admin"]));
        // Each completion source captures the first message of its kind, since TrySetResult
        // ignores any later one.
        var toUser = new TaskCompletionSource<string>();
        var toRole = new TaskCompletionSource<string>();
        signedIn.On<string>("toUser", m => toUser.TrySetResult(m));
        signedIn.On<string>("toRole", m => toRole.TrySetResult(m));
        await signedIn.StartAsync();
        Assert.Equal(HubConnectionState.Connected, signedIn.State);

        // The connection joins the group of its user id and of each of its roles.
        var hub = notifications.Program.Services.GetRequiredService<IHubContext<NotificationsHub>>();
        await hub.Clients.Group("hub-user-id").SendAsync("toUser", "for the user");
        await hub.Clients.Group("Admin").SendAsync("toRole", "for the admins");
        // WaitAsync bounds each wait to ten seconds, so a missing group join fails the test
        // instead of hanging it.
        Assert.Equal("for the user", await toUser.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        Assert.Equal("for the admins", await toRole.Task.WaitAsync(TimeSpan.FromSeconds(10)));

        await using var anonymous = Connect(null);
        // Starting without a token throws an HttpRequestException that carries the 401 status.
        var refused = await Assert.ThrowsAsync<HttpRequestException>(() => anonymous.StartAsync());
        Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
    }

    [Fact]
    public async Task SwaggerPageDescribesTheEndpoints()
    {
        var page = await notifications.Program.Client.GetAsync("swagger/index.html");
        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        // The Swagger JSON is served under api/identity and must list the mark-done and subscribe
        // routes.
        var document = await notifications.Program.Client.GetStringAsync("api/identity/swagger/v1/swagger.json");
        Assert.Contains("/api/AdminTasks/markdone/{id}", document);
        Assert.Contains("/api/Subjects/subscribe", document);
    }
}
