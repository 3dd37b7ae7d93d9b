/*
 * Drives the Auth program over HTTP through the shared AuthProgram fixture. It covers sign-in,
 * token refresh and issue, users, roles, permissions, region access, the permission check that
 * publishes to the broker, and the Swagger document. All tests of the collection share one running
 * program and its database, so tests build names and codes from new Guids wherever uniqueness
 * matters. The SuperAdmin client Root does the setup. Clients signed in as new users, or holding
 * tokens from Tokens.For, check refusals with 403, and the bare Client checks 401.
 */
using System.Text;
using System.Text.Json.Nodes;
using CalveFen.Tests.Common;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using Xunit;
using static CalveFen.Tests.Auth.AuthProgram;

namespace CalveFen.Tests.Auth;

[Collection("Auth")]
public class AuthTests(AuthProgram auth)
{
    private static readonly HttpMethod Get = HttpMethod.Get, Post = HttpMethod.Post, Put = HttpMethod.Put, Delete = HttpMethod.Delete;

    /// <summary>
    /// Gives "c" plus the first ten hex digits of a new Guid. Codes and role names built from it
    /// differ between tests that share the database.
    /// </summary>
    private static string NewCode() => "c" + Guid.NewGuid().ToString("N")[..10];

    /// <summary>
    /// Reads the Id of each element as a string. AsArray throws if the node is not a JSON array.
    /// </summary>
    private static List<string> Ids(JsonNode list) => list.AsArray().Select(p => p["Id"].ToString()).ToList();

    /// <summary>
    /// Name and Code are both set to code. Each role id becomes an object with only an Id, so
    /// passing no ids sends an empty Roles list.
    /// </summary>
    private async Task<JsonNode> NewPermission(string group, string code, bool grantToAll = false, params string[] roleIds) =>
        await Send(auth.Root, Post, "api/Permissions", new { Group = group, Name = code, Code = code, GrantToAll = grantToAll, Roles = roleIds.Select(id => new { Id = id }) });

    /// <summary>
    /// The POST body is not read. The Id is found by listing every role and taking the one with
    /// this name, so Single throws unless the name is unique.
    /// </summary>
    private async Task<string> NewRole(string name)
    {
        Assert.Equal(200, await Status(auth.Root, Post, "api/Roles", new { Name = name }));
        return (await Send(auth.Root, Get, "api/Roles")).AsArray().Single(r => r["Name"].ToString() == name)["Id"].ToString();
    }

    /// <summary>
    /// Asks, as Root, which permission ids the program reports for the user.
    /// </summary>
    private async Task<List<string>> PermissionsOf(string userId) => Ids(await Send(auth.Root, Get, $"api/Permissions/by-user?userId={userId}"));

    [Fact]
    public async Task SignInRefreshIssueTokenAndChangePassword()
    {
        // A new user's password is its phone number, so the same string signs in below.
        var user = await auth.NewUser("21650000001");
        string id = user["Id"].ToString(), name = user["Username"].ToString();
        // The connection id "tab-1" is sent again in every refresh body built below.
        var tokens = await auth.SignIn(name, "21650000001", "tab-1");
        var claims = Claims(tokens);
        Assert.Equal(id, claims["UserId"].Single());
        Assert.Equal(name, claims["Username"].Single());
        // Send returns null only on 204 No Content, so a wrong password is answered with no body.
        Assert.Null(await auth.SignIn(name, "wrong-password"));

        // The access argument lets a different access token travel with a genuine refresh token.
        object Refresh(JsonNode t, string access = null) => new { AccessToken = access ?? t["AccessToken"].ToString(), RefreshToken = t["RefreshToken"].ToString(), ConnectionId = "tab-1" };
        // Replaces the last four characters, which lie in the JWT's signature part, so the token
        // no longer verifies.
        var forged = tokens["AccessToken"].ToString()[..^4] + "AAAA";
        // The refresh is refused even though the refresh token is genuine, because the access
        // token beside it is forged.
        Assert.Null(await Send(auth.Program.Client, Post, "api/Account/refreshtoken", Refresh(tokens, forged)));
        var renewed = await Send(auth.Program.Client, Post, "api/Account/refreshtoken", Refresh(tokens));
        Assert.NotEqual(tokens["RefreshToken"].ToString(), renewed["RefreshToken"].ToString());
        Assert.Equal(id, Claims(renewed)["UserId"].Single());
        // A refresh token works once: the first one is refused after renewing, while the renewed
        // one still works.
        Assert.Null(await Send(auth.Program.Client, Post, "api/Account/refreshtoken", Refresh(tokens)));
        Assert.NotNull(await Send(auth.Program.Client, Post, "api/Account/refreshtoken", Refresh(renewed)));

        // The Admin token comes from Tokens.For, not from a sign-in. Issue-token answers with a
        // token whose UserId is the target user.
        var admin = auth.Program.ClientWithToken(Tokens.For("some-admin", "admin", roles: ["Admin"]));
        Assert.Equal(id, Claims(await Send(admin, Post, $"api/Account/issue-token/{id}"))["UserId"].Single());
        // An ordinary user's token is refused with 403, and no token at all with 401.
        Assert.Equal(403, await Status(auth.As(tokens), Post, $"api/Account/issue-token/{id}"));
        Assert.Equal(401, await Status(auth.Program.Client, Post, $"api/Account/issue-token/{id}"));

        // Old and NewPass carry the current and new passwords. After success only the new one
        // signs in.
        var changed = await Send(auth.As(tokens), Post, "api/Account/change-password", new { Old = "21650000001", NewPass = "n3w-pass" });
        Assert.True((bool)changed["Succeeded"]);
        Assert.Null(await auth.SignIn(name, "21650000001"));
        Assert.NotNull(await auth.SignIn(name, "n3w-pass"));
    }

    [Fact]
    public async Task UsersAreCreatedUpdatedAndListed()
    {
        // A unique first name keeps the generated usernames clear of other tests' users.
        var first = "Amel" + NewCode();
        var a = await auth.NewUser("21650000002", first, "Ben Ali");
        var b = await auth.NewUser("21650000003", first, "Ben Ali");
        string aId = a["Id"].ToString(), bId = b["Id"].ToString();
        // The username is first name and last name, lowercased with the space removed and joined
        // by a dot. A second user with the same names gets ".1". For example, "Amelc1a" with "Ben
        // Ali" gives "amelc1a.benali", then "amelc1a.benali.1".
        Assert.Equal($"{first}.benali".ToLower(), a["Username"].ToString());
        Assert.Equal($"{first}.benali.1".ToLower(), b["Username"].ToString());
        var self = auth.As(await auth.SignIn(a["Username"].ToString(), "21650000002"));

        // A user may update its own record but gets 400 when the route and Id name another user.
        Assert.Equal(200, await Status(self, Put, $"api/Users/{aId}", new { Id = aId, Firstname = first, Lastname = "Ben Ali", PhoneNumber = "21650000002", Address = "Sousse" }));
        Assert.Equal(400, await Status(self, Put, $"api/Users/{bId}", new { Id = bId, Firstname = "X", Lastname = "Y", PhoneNumber = "1" }));
        // The admin route lets Root change phone, occupation and the engineer flag. Userinfo below
        // shows all three through the user's existing token.
        Assert.Equal(200, await Status(auth.Root, Put, $"api/Users/{aId}/admin",
            new { Id = aId, Firstname = first, Lastname = "Ben Ali", PhoneNumber = "21650000009", Username = a["Username"].ToString(), Occupation = "Agronomist", IsEngineer = true }));

        var info = await Send(self, Get, "api/Users/userinfo");
        Assert.Equal((aId, "Agronomist", true, "21650000009"), (info["Id"].ToString(), info["Occupation"].ToString(), (bool)info["IsEngineer"], info["PhoneNumber"].ToString()));
        var other = await Send(self, Get, $"api/Users/{bId}");
        // Fullname puts the last name before the first name.
        Assert.Equal($"Ben Ali {first}", other["Fullname"].ToString());

        // Root's listing leaves Root itself out, while GetUsersList, which a plain user may call,
        // includes it.
        var rootId = (await Send(auth.Root, Get, "api/Users/userinfo"))["Id"].ToString();
        var listed = Ids(await Send(auth.Root, Get, "api/Users"));
        Assert.Contains(aId, listed);
        Assert.DoesNotContain(rootId, listed);
        Assert.Contains(rootId, Ids(await Send(self, Get, "api/Users/GetUsersList")));
        // A plain user may neither list nor create users.
        Assert.Equal(403, await Status(self, Get, "api/Users"));
        Assert.Equal(403, await Status(self, Post, "api/Users", new { Firstname = "A", Lastname = "B", PhoneNumber = "123456" }));
        Assert.Equal(401, await Status(auth.Program.Client, Get, "api/Users/userinfo"));
    }

    [Fact]
    public async Task RolesAreCreatedGrantedExcludedAndRenamed()
    {
        var name = "Role" + NewCode();
        var roleId = await NewRole(name);
        // Both permissions belong to the new role. The second is also denied to the user directly
        // before the role is excluded.
        var permission = (await NewPermission("Agrimap", NewCode(), false, roleId))["Id"].ToString();
        var deniedAlone = (await NewPermission("Agrimap", NewCode(), false, roleId))["Id"].ToString();
        // NewUser's default phone, 21650123456, is the password used to sign in at the end of this
        // test.
        var userId = (await auth.NewUser())["Id"].ToString();

        Assert.Equal(200, await Status(auth.Root, Post, "api/Roles/grant", new { UserId = userId, Role = name }));
        // By-user answers an array of role names as plain strings; this user has only the new
        // role.
        Assert.Equal(name, (await Send(auth.Root, Get, $"api/Roles/by-user/{userId}")).AsArray().Single().ToString());
        // Granting the role makes its permissions show up among the user's permissions.
        Assert.Contains(permission, await PermissionsOf(userId));
        var admin = auth.Program.ClientWithToken(Tokens.For("some-admin", "admin", roles: ["Admin"]));
        // An Admin may not grant the SuperAdmin role.
        Assert.Equal(403, await Status(admin, Post, "api/Roles/grant", new { UserId = userId, Role = "SuperAdmin" }));

        Assert.Equal(200, await Status(auth.Root, Delete, $"api/Users/{userId}/DenyPermission/{deniedAlone}"));
        Assert.Equal(200, await Status(auth.Root, Post, "api/Roles/exclude", new { UserId = userId, Role = name }));
        Assert.Empty((await Send(auth.Root, Get, $"api/Roles/by-user/{userId}")).AsArray());
        // Excluding the role takes its permission away from the user again.
        Assert.DoesNotContain(permission, await PermissionsOf(userId));

        // Renaming a role to an existing name such as "Admin" is not answered with 200.
        Assert.NotEqual(200, await Status(auth.Root, Put, "api/Roles", new { Id = roleId, Name = "Admin" }));
        Assert.Equal(200, await Status(auth.Root, Put, "api/Roles", new { Id = roleId, Name = name + "-renamed" }));
        var names = (await Send(auth.Root, Get, "api/Roles")).AsArray().Select(r => r["Name"].ToString()).ToList();
        Assert.Contains(name + "-renamed", names);
        // The role list never shows SuperAdmin, even to Root.
        Assert.DoesNotContain("SuperAdmin", names);

        var user = auth.As(await auth.SignIn((await Send(auth.Root, Get, $"api/Users/{userId}"))["Username"].ToString(), "21650123456"));
        // The new user, holding no role, gets 403 on the role list.
        Assert.Equal(403, await Status(user, Get, "api/Roles"));
        Assert.Equal(401, await Status(auth.Program.Client, Get, "api/Roles"));
    }

    [Fact]
    public async Task PermissionsAreCreatedGrantedGroupedAndDeleted()
    {
        var userId = (await auth.NewUser())["Id"].ToString();
        // A GrantToAll permission reaches a user with no grant or role at all. The solo permission
        // does not.
        var toAll = (await NewPermission("Notifications", NewCode(), true))["Id"].ToString();
        var solo = (await NewPermission("Notifications", NewCode()))["Id"].ToString();
        Assert.Contains(toAll, await PermissionsOf(userId));
        Assert.DoesNotContain(solo, await PermissionsOf(userId));
        var mine = Ids(await Send(auth.Root, Get, "api/Permissions/my-permissions?group=Notifications"));
        Assert.Contains(solo, mine); // SuperAdmins always get it
        Assert.Contains(toAll, mine);
        // The group filter leaves out both Notifications permissions when Auth is asked for.
        Assert.Empty(Ids(await Send(auth.Root, Get, "api/Permissions/my-permissions?group=Auth")).Intersect([solo, toAll]));

        Assert.Contains(solo, Ids(await Send(auth.Root, Get, "api/Permissions")));
        // With grouped=true the answer is an object keyed by group name, each key holding an
        // array.
        Assert.Contains(solo, Ids((await Send(auth.Root, Get, "api/Permissions?grouped=true"))["Notifications"]));

        // A direct grant adds the permission, a deny removes it, and GrantAllPermissions adds it
        // back with every other permission.
        Assert.Equal(200, await Status(auth.Root, Post, $"api/Users/{userId}/GrantPermission/{solo}"));
        Assert.Contains(solo, await PermissionsOf(userId));
        Assert.Equal(200, await Status(auth.Root, Delete, $"api/Users/{userId}/DenyPermission/{solo}"));
        Assert.DoesNotContain(solo, await PermissionsOf(userId));
        Assert.Equal(200, await Status(auth.Root, Post, $"api/Users/{userId}/GrantAllPermissions"));
        Assert.Contains(solo, await PermissionsOf(userId));

        var roleName = "Role" + NewCode();
        var roleId = await NewRole(roleName);
        async Task<JsonNode> RoleGroups() => await Send(auth.Root, Get, $"api/Roles/{roleId}/permissions");
        Assert.Equal(200, await Status(auth.Root, Post, "api/Roles/grant", new { UserId = userId, Role = roleName }));
        // PermissionId is sent as a number parsed from the string Id; RoleId stays a string.
        Assert.Equal(200, await Status(auth.Root, Post, "api/Roles/AddPermission", new { PermissionId = int.Parse(solo), RoleId = roleId }));
        Assert.Equal([solo], Ids((await RoleGroups())["Notifications"]));
        Assert.Equal(200, await Status(auth.Root, Delete, $"api/Users/{userId}/DenyPermission/{solo}"));
        Assert.Equal(200, await Status(auth.Root, Post, "api/Roles/RemovePermission", new { PermissionId = int.Parse(solo), RoleId = roleId }));
        // Once a role has no permission left in a group, the group key is absent and the node is
        // null.
        Assert.Null((await RoleGroups())["Notifications"]);
        // An unknown group name gives 400. The real group adds every permission in it, both solo
        // and toAll.
        Assert.Equal(400, await Status(auth.Root, Post, $"api/Roles/{roleId}/AddPermissionGroup?groupName=Notifs"));
        Assert.Equal(200, await Status(auth.Root, Post, $"api/Roles/{roleId}/AddPermissionGroup?groupName=Notifications"));
        Assert.Contains(toAll, Ids((await RoleGroups())["Notifications"]));
        Assert.Contains(solo, Ids((await RoleGroups())["Notifications"]));
        // Without groupName the call gives 400 and the role keeps its permissions.
        Assert.Equal(400, await Status(auth.Root, Post, $"api/Roles/{roleId}/RemovePermissionGroup"));
        Assert.Contains(solo, Ids((await RoleGroups())["Notifications"]));
        Assert.Equal(200, await Status(auth.Root, Post, $"api/Roles/{roleId}/RemovePermissionGroup?groupName=Notifications"));
        Assert.Null((await RoleGroups())["Notifications"]);

        // Deleting a permission removes it from the full list.
        Assert.Equal(200, await Status(auth.Root, Delete, $"api/Permissions/{solo}"));
        Assert.DoesNotContain(solo, Ids(await Send(auth.Root, Get, "api/Permissions")));
        // An Admin token is refused with 403 when creating a permission.
        var admin = auth.Program.ClientWithToken(Tokens.For(userId, "admin", roles: ["Admin"]));
        Assert.Equal(403, await Status(admin, Post, "api/Permissions", new { Group = "Auth", Name = "x", Code = "x", Roles = Array.Empty<object>() }));
    }

    [Fact]
    public async Task RegionAccessIsGrantedOnceDeniedAndCarriedInTheToken()
    {
        var user = await auth.NewUser("21650000005");
        var userId = user["Id"].ToString();
        // Region 3 is sent twice, yet the user ends up holding 3 and 5 once each.
        Assert.Equal(200, await Status(auth.Root, Post, "api/Users/GrantRegionAccess", new[]
        {
            new { UserId = userId, RegionId = 3, Region = "Nabeul" },
            new { UserId = userId, RegionId = 3, Region = "Nabeul" },
            new { UserId = userId, RegionId = 5, Region = "Sfax" }
        }));
        // Order() makes the comparison independent of the order the program answers in.
        var regions = (await Send(auth.Root, Get, $"api/Users/{userId}/GetRegions")).AsArray().Select(r => (int)r["RegionId"]).Order();
        Assert.Equal([3, 5], regions);
        IEnumerable<int> RegionsOf(JsonNode u) => u["UserRegions"].AsArray().Select(r => (int)r["RegionId"]).Order();
        Assert.Equal([3, 5], RegionsOf(await Send(auth.Root, Get, $"api/Users/{userId}")));
        // Denying region 5 leaves only region 3.
        Assert.Equal(200, await Status(auth.Root, Delete, $"api/Users/{userId}/DenyRegionAccess/5"));
        Assert.Equal([3], RegionsOf(await Send(auth.Root, Get, $"api/Users/{userId}")));

        var tokens = await auth.SignIn(user["Username"].ToString(), "21650000005");
        // A sign-in after the change carries one RegionId claim per region, here only "3".
        Assert.Equal(["3"], Claims(tokens)["RegionId"]);
        Assert.Equal([3], RegionsOf(await Send(auth.As(tokens), Get, "api/Users/userinfo")));
        var mine = (await Send(auth.As(tokens), Get, "api/Users/GetRegions")).AsArray().Single();
        Assert.Equal((3, "Nabeul"), ((int)mine["RegionId"], mine["Region"].ToString()));
        // A plain user is refused with 403 even for an empty list.
        Assert.Equal(403, await Status(auth.As(tokens), Post, "api/Users/GrantRegionAccess", Array.Empty<object>()));
    }

    [Fact]
    public async Task CheckAnswersOkAndPublishesAdminTaskRequiredEventForAMissingPermission()
    {
        var existing = NewCode();
        await NewPermission("Agrimap", existing);
        // Holds the Permission values, "group-code", that this test waits for. It is locked
        // because the consumer callback runs on the client's threads while the loop below adds
        // codes.
        var asked = new HashSet<string> { "Agrimap-" + existing };
        // Continuations run asynchronously, so the awaiting test code does not run inside the
        // consumer callback.
        var arrived = new TaskCompletionSource<JsonNode>(TaskCreationOptions.RunContinuationsAsynchronously);

        // A consumer of the event's queue for this test only; events it was not asked about go back
        // to the queue for Notifications.
        await using var connection = await new ConnectionFactory { HostName = "localhost" }.CreateConnectionAsync();
        await using var channel = await connection.CreateChannelAsync();
        // Declared non-durable, non-exclusive and not auto-deleted. The broker refuses a
        // declaration whose arguments differ from an existing queue's.
        await channel.QueueDeclareAsync("AdminTaskRequiredEvent", false, false, false);
        var consumer = new AsyncEventingBasicConsumer(channel);
        consumer.ReceivedAsync += async (_, e) =>
        {
            var @event = JsonNode.Parse(Encoding.UTF8.GetString(e.Body.Span));
            bool ours;
            lock (asked) ours = asked.Contains(@event["Permission"]?.ToString());
            // Nack with requeue true hands events of other tests back to the queue.
            if (!ours) { await channel.BasicNackAsync(e.DeliveryTag, false, true); return; }
            await channel.BasicAckAsync(e.DeliveryTag, false);
            arrived.TrySetResult(@event);
        };
        // autoAck is false so that the callback's ack or nack decides each message's fate.
        await channel.BasicConsumeAsync("AdminTaskRequiredEvent", false, consumer);

        // The existing code, sent upper-cased, is answered with 200. The assert after the loop
        // checks that the event received is not for it.
        Assert.Equal(200, await Status(auth.Root, Get, $"api/Permissions/check?group=Agrimap&permission={existing.ToUpper()}&groupName=Agrimap"));
        // Notifications, when running, shares the queue, so the broker may hand it some of the events.
        for (var attempt = 0; attempt < 5 && !arrived.Task.IsCompleted; attempt++)
        {
            // Each attempt asks for a new missing code and waits up to four seconds for its event,
            // with at most five attempts.
            var missing = NewCode();
            lock (asked) asked.Add("Agrimap-" + missing);
            Assert.Equal(200, await Status(auth.Root, Get, $"api/Permissions/check?group=Agrimap&permission={missing}&groupName=Cartes"));
            await Task.WhenAny(arrived.Task, Task.Delay(4000));
        }

        // If no event of ours arrived, WaitAsync throws TimeoutException after one more second and
        // the test fails.
        var received = await arrived.Task.WaitAsync(TimeSpan.FromSeconds(1));
        Assert.NotEqual("Agrimap-" + existing, received["Permission"].ToString());
        // The event's Body names the groupName sent with the check, "Cartes".
        Assert.Contains("Cartes", received["Body"].ToString());
        Assert.False(string.IsNullOrEmpty(received["Title"].ToString()));
        Assert.Equal(401, await Status(auth.Program.Client, Get, "api/Permissions/check?group=Agrimap&permission=x&groupName=x"));
    }

    [Fact]
    public async Task SwaggerPageOpensWithTheXmlComments()
    {
        Assert.Equal(200, await Status(auth.Program.Client, Get, "swagger/index.html"));
        var document = await Send(auth.Program.Client, Get, "api/identity/swagger/v1/swagger.json");
        Assert.Equal(200, (int)document["httpStatus"]);
        Assert.NotNull(document["paths"]["/api/Account/authenticate"]);
        Assert.NotNull(document["paths"]["/api/Users/GrantRegionAccess"]);
        // This text can only appear if the program's XML comments reach the Swagger document.
        Assert.Contains("Old is the current password", document.ToJsonString());
    }
}
