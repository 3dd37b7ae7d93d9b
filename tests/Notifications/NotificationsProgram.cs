/*
 * Starts a Python SMTP sink on a free loopback port, then the Notifications program set to mail
 * through that port, and builds a separate event bus to publish events the way another program
 * would. Tests share it through the Notifications collection fixture. They call the API with a
 * token for a chosen user and roles, and read what the sink wrote to a mail file unique to this
 * fixture. Because bus delivery is asynchronous, Eventually polls until an answer passes.
 */
using System.Diagnostics;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using CalveFen.Core.Bus;
using CalveFen.Core.Events;
using CalveFen.Infra;
using CalveFen.Tests.Common;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace CalveFen.Tests.Notifications;

[CollectionDefinition("Notifications")]
public class NotificationsCollection : ICollectionFixture<NotificationsProgram>;

/// <summary>
/// One running Notifications program, mailing through the SMTP stand-in, for every test that needs
/// it: the broker hands each event to one consumer of its queue, so one program consumes them.
/// </summary>
public sealed class NotificationsProgram : IDisposable
{
    private readonly Process _smtp;
    private readonly IEventBus _publisher;

    public RunningProgram Program { get; }
    public string MailFile { get; } = Path.Combine(Path.GetTempPath(), $"calvefen-mails-{Guid.NewGuid():N}.jsonl");

    public NotificationsProgram()
    {
        // Port 0 lets the system choose a free port. The listener is stopped right away so the
        // sink can bind that port.
        var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        _smtp = Process.Start(new ProcessStartInfo("python3", $"stubs/smtp_sink.py --port {port} --out {MailFile}")
        {
            WorkingDirectory = RunningProgram.RepoRoot,
            RedirectStandardOutput = true
        });
        // This read blocks until the line arrives, so the program never starts before the sink
        // accepts connections.
        _smtp.StandardOutput.ReadLine(); // printed once the sink listens

        Program = RunningProgram.Start(CalveFen.Notifications.API.Program.CreateHostBuilder,
            "CalveFen.Notifications.API", $"App:Notifications:Smtp:Port={port}");

        // Another program's bus, as BaseStartup builds one.
        var services = new ServiceCollection();
        DependencyContainer.RegisterServices(services, new ConfigurationBuilder().Build());
        _publisher = services.BuildServiceProvider().GetRequiredService<IEventBus>();
    }

    public void Publish<T>(T @event) where T : Event => _publisher.Publish(@event);

    public HttpClient As(string userId, params string[] roles) =>
        Program.ClientWithToken(Tokens.For(userId, "user-" + userId, roles: roles));

    /// <summary>
    /// Returns an empty array while the sink has not created the file; otherwise returns one string
    /// per line of the JSONL file.
    /// </summary>
    public string[] Mails() => File.Exists(MailFile) ? File.ReadAllLines(MailFile) : [];

    public static async Task<JsonNode> Send(HttpClient client, HttpMethod method, string url, object body = null)
    {
        var request = new HttpRequestMessage(method, url) { Content = body == null ? null : JsonContent.Create(body) };
        var response = await client.SendAsync(request);
        // Expects every answer body to be a JSON object. The status is stored on it as httpStatus.
        var json = JsonNode.Parse(await response.Content.ReadAsStringAsync());
        json["httpStatus"] = (int)response.StatusCode;
        return json;
    }

    public static Task<JsonNode> Get(HttpClient client, string url) => Send(client, HttpMethod.Get, url);

    /// <summary>
    /// Asks again until the answer passes, for what the bus delivers in its own time.
    /// </summary>
    public static async Task<T> Eventually<T>(Func<Task<T>> ask, Func<T, bool> passes)
    {
        var deadline = DateTime.UtcNow.AddSeconds(20);
        while (true)
        {
            var answer = await ask();
            // On timeout the last failing answer is returned, so the caller's assertion shows it.
            // With 200 ms pauses that allows roughly 100 tries.
            if (passes(answer) || DateTime.UtcNow > deadline) return answer;
            await Task.Delay(200);
        }
    }

    public void Dispose()
    {
        // The program stops before the sink it mails through is killed.
        Program.Dispose();
        _smtp.Kill();
        _smtp.Dispose();
        File.Delete(MailFile);
    }
}
