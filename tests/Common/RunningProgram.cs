/*
 * Builds and starts a program's host in-process from its builder with command-line style
 * arguments, then wraps it with HttpClients. The port is left to the OS through port 0 and read
 * back after Start through IServerAddressesFeature, so the constructor runs only after the host
 * has started. Dispose stops the host, then disposes it and the plain Client. Clients made by
 * ClientWithToken belong to the caller.
 */
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace CalveFen.Tests.Common;

/// <summary>
/// One of the programs, started from its own Program builder as README's start command does, on a
/// free loopback port with its folder's appsettings.json and a database file of its own.
/// </summary>
public sealed class RunningProgram : IDisposable
{
    /// <summary>
    /// Found once, by walking up from the test binaries' folder to the one holding CalveFen.sln.
    /// </summary>
    public static readonly string RepoRoot = FindRepoRoot();

    private readonly IDisposable _host;
    private readonly Func<Task> _stop;

    public IServiceProvider Services { get; }
    public string Url { get; }
    public HttpClient Client { get; }

    private RunningProgram(IDisposable host, IServiceProvider services, Func<Task> stop)
    {
        _host = host;
        _stop = stop;
        Services = services;
        Url = services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        Client = new HttpClient { BaseAddress = new Uri(Url) };
    }

    /// <summary>
    /// Two overloads, one for generic hosts and one for web hosts, build and start the same way.
    /// </summary>
    public static RunningProgram Start(Func<string[], IHostBuilder> builder, string folder, params string[] settings)
    {
        var host = builder(Arguments(folder, settings)).Build();
        host.Start();
        return new RunningProgram(host, host.Services, () => host.StopAsync());
    }

    public static RunningProgram Start(Func<string[], IWebHostBuilder> builder, string folder, params string[] settings)
    {
        var host = builder(Arguments(folder, settings)).Build();
        host.Start();
        return new RunningProgram(host, host.Services, () => host.StopAsync());
    }

    /// <summary>
    /// The program's folder as content root, a fresh SQLite file, and any "key=value" settings.
    /// </summary>
    private static string[] Arguments(string folder, string[] settings)
    {
        // A new file name in the temp folder on each start gives each program an empty database of
        // its own.
        var database = Path.Combine(Path.GetTempPath(), $"calvefen-{folder}-{Guid.NewGuid():N}.db");
        return new[]
        {
            "--contentRoot", Path.Combine(RepoRoot, folder),
            "--environment", "Development",
            "--urls", "http://127.0.0.1:0",
            $"--ConnectionStrings:DBConnection=Data Source={database}"
        }.Concat(settings.Select(s => "--" + s)).ToArray();
    }

    public HttpClient ClientWithToken(string token)
    {
        var client = new HttpClient { BaseAddress = new Uri(Url) };
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        return client;
    }

    private static string FindRepoRoot()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "CalveFen.sln"))) dir = dir.Parent;
        return dir.FullName;
    }

    public void Dispose()
    {
        // Blocks until the host has stopped before disposing it.
        _stop().GetAwaiter().GetResult();
        _host.Dispose();
        Client.Dispose();
    }
}
