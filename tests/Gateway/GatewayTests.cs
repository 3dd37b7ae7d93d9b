/*
 * Runs Auth, Agrimap and Notifications next to a gateway whose reverse-proxy destinations are set
 * to the ports those programs got. Through the gateway it checks that answers match direct calls
 * and that a missing permission becomes an admin task in Notifications. It also checks that only
 * authenticated changes are logged, once each. BackEnd is a class fixture shared by both tests.
 * The gateway is started last because its settings need the other URLs, and disposal runs in
 * reverse order.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using CalveFen.Gateway;
using CalveFen.Tests.Agrimap;
using CalveFen.Tests.Auth;
using CalveFen.Tests.Common;
using CalveFen.Tests.Notifications;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace CalveFen.Tests.Gateway;

/// <summary>
/// The four programs running side by side, the gateway in front of the other three.
/// </summary>
public sealed class BackEnd : IDisposable
{
    public AuthProgram Auth { get; } = new();
    public RunningProgram Agrimap { get; } = AgrimapApi.Start();
    public NotificationsProgram Notifications { get; } = new();
    public RunningProgram Gateway { get; }

    public BackEnd()
    {
        // Each setting overrides one cluster destination's Address in the gateway's ReverseProxy
        // configuration.
        Gateway = RunningProgram.Start(CalveFen.Gateway.Program.CreateHostBuilder, "CalveFen.Gateway",
            $"ReverseProxy:Clusters:auth:Destinations:auth:Address={Auth.Program.Url}",
            $"ReverseProxy:Clusters:agrimap:Destinations:agrimap:Address={Agrimap.Url}",
            $"ReverseProxy:Clusters:notifications:Destinations:notifications:Address={Notifications.Program.Url}");
    }

    /// <summary>
    /// Reads the log table straight from the gateway's DbContext in a fresh scope. No tracking
    /// keeps each call reading rows as they are.
    /// </summary>
    public List<RequestLog> Logs()
    {
        using var scope = Gateway.Services.CreateScope();
        return scope.ServiceProvider.GetRequiredService<GatewayContext>().RequestLogs.AsNoTracking().ToList();
    }

    public void Dispose()
    {
        Gateway.Dispose();
        Notifications.Dispose();
        Agrimap.Dispose();
        Auth.Dispose();
    }
}

public class GatewayTests(BackEnd backEnd) : IClassFixture<BackEnd>
{
    /// <summary>
    /// Signs in as Root under the "/auth" prefix and returns only the access token.
    /// </summary>
    private async Task<string> SignInThroughTheGateway()
    {
        var response = await backEnd.Gateway.Client.PostAsJsonAsync("/auth/api/Account/authenticate",
            new { Username = AuthProgram.RootName, Password = AuthProgram.RootPassword });
        return (string)JsonNode.Parse(await response.Content.ReadAsStringAsync())["AccessToken"];
    }

    [Fact]
    public async Task EachProgramAnswersThroughTheGatewayAsItDoesDirectly()
    {
        var token = await SignInThroughTheGateway();
        var gateway = backEnd.Gateway.ClientWithToken(token);

        // The status is not checked; the comparison below only needs both reads to see the same
        // data.
        await gateway.PostAsJsonAsync("/agrimap/api/Region", new { name = "North", code = "N1" });
        Assert.Equal(await backEnd.Agrimap.ClientWithToken(token).GetStringAsync("/api/Region"),
            await gateway.GetStringAsync("/agrimap/api/Region"));
        Assert.Equal(await backEnd.Notifications.Program.ClientWithToken(token).GetStringAsync("/api/Subjects"),
            await gateway.GetStringAsync("/notifications/api/Subjects"));

        // A permission that Auth lacks becomes, through the broker, an admin task for the SuperAdmin.
        var code = "gw-" + Guid.NewGuid().ToString("N")[..8];
        var check = await gateway.GetAsync($"/auth/api/Permissions/check?group=Agrimap&permission={code}&groupName=Agrimap");
        Assert.Equal(HttpStatusCode.OK, check.StatusCode);
        // Polls through the gateway until Notifications lists the admin task for this code.
        var tasks = await NotificationsProgram.Eventually(
            () => NotificationsProgram.Get(gateway, "/notifications/api/AdminTasks?limit=100"),
            answer => answer["data"].AsArray().Any(t => (string)t["permission"] == "Agrimap-" + code));
        Assert.Contains(tasks["data"].AsArray(), t => (string)t["permission"] == "Agrimap-" + code);
    }

    [Fact]
    public async Task AuthenticatedChangesAreLoggedAndReadsOrAnonymousCallsAreNot()
    {
        var token = await SignInThroughTheGateway();
        var gateway = backEnd.Gateway.ClientWithToken(token);
        var name = "Logged " + Guid.NewGuid().ToString("N")[..8];
        // One second of slack before the requests, for the range check on the log's date.
        var before = DateTime.Now.AddSeconds(-1);

        // Only this authenticated POST should be logged. The GET, the anonymous POST and the
        // forged POST carry the same name but must leave no row.
        Assert.Equal(HttpStatusCode.OK, (await gateway.PostAsJsonAsync("/agrimap/api/Nursery?source=gateway", new { name, code = "L1" })).StatusCode);
        await gateway.GetAsync("/agrimap/api/Nursery?read=" + name);
        await backEnd.Gateway.Client.PostAsJsonAsync("/agrimap/api/Nursery", new { name = name + " anonymous", code = "L2" });
        var forged = backEnd.Gateway.ClientWithToken(token[..^4] + "AAAA");
        Assert.Equal(HttpStatusCode.Unauthorized, (await forged.PostAsJsonAsync("/agrimap/api/Nursery", new { name = name + " forged", code = "L4" })).StatusCode);

        // Filtering on the unique name in Data or Params ignores rows from other requests.
        var logs = backEnd.Logs().Where(l => (l.Data ?? "").Contains(name) || l.Params.Contains(name)).ToList();
        var log = Assert.Single(logs);
        var root = (await backEnd.Auth.SignIn(AuthProgram.RootName, AuthProgram.RootPassword));
        Assert.Equal(AuthProgram.Claims(root)["UserId"].Single(), log.UserId);
        Assert.Equal(AuthProgram.RootName, log.User);
        Assert.Equal("Agrimap", log.Microservice);
        Assert.Equal("/agrimap/api/Nursery", log.Path);
        Assert.Equal("POST", log.Method);
        Assert.Contains("gateway", log.Params);
        Assert.InRange(log.Date, before, DateTime.Now);

        // Changes sent at once are each logged, round after round.
        bool Logged(List<RequestLog> logs, string n) => logs.Count(l => (l.Data ?? "").Contains($"\"{n}\"")) == 1;
        for (var round = 0; round < 4; round++)
        {
            var names = Enumerable.Range(0, 8).Select(i => $"{name} round {round} at once {i}").ToList();
            // Eight POSTs go at once in each of four rounds, and every one must be logged exactly
            // once.
            await Task.WhenAll(names.Select(n => gateway.PostAsJsonAsync("/agrimap/api/Nursery", new { name = n, code = "L3" })));
            var logged = await NotificationsProgram.Eventually(() => Task.FromResult(backEnd.Logs()), logs => names.All(n => Logged(logs, n)));
            Assert.All(names, n => Assert.True(Logged(logged, n), n));
        }
    }
}
