using System.Buffers.Binary;
using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using CalveFen.Tests.Common;
using Xunit;

namespace CalveFen.Tests.Agrimap;

/// <summary>
/// Agrimap pointed at the Sentinel Hub stand-in, started on a free port and expecting one token.
/// </summary>
public class SentinelHubTests : IDisposable
{
    private const string Token = "sentinel-hub-token";
    private readonly Process _sentinelHub;
    private readonly RunningProgram _agrimap;

    public SentinelHubTests()
    {
        var start = new ProcessStartInfo("python3") { RedirectStandardOutput = true };
        foreach (var argument in new[] { Path.Combine(RunningProgram.RepoRoot, "stubs", "sentinelhub_stub.py"), "0", Token })
            start.ArgumentList.Add(argument);
        _sentinelHub = Process.Start(start);
        var url = _sentinelHub.StandardOutput.ReadLine().Split(' ').Last();
        _agrimap = AgrimapApi.Start("SentinelHub:BaseUrl=" + url);
    }

    public void Dispose()
    {
        _agrimap.Dispose();
        _sentinelHub.Kill();
        _sentinelHub.Dispose();
    }

    /// <summary>
    /// The imagery token goes in X-Auth-Token, apart from the user token that As puts on the
    /// client; null leaves the header off.
    /// </summary>
    private HttpClient Caller(string shToken)
    {
        var client = _agrimap.As("admin");
        if (shToken != null) client.DefaultRequestHeaders.Add("X-Auth-Token", shToken);
        return client;
    }

    private static readonly double[] Bbox = [10.10, 36.70, 10.12, 36.72];

    [Fact]
    public async Task CatalogRenderAndStatsReachTheImageryServiceWithTheCallersToken()
    {
        var api = Caller(Token);
        var catalog = await api.Post("/api/SentinelHub/catalog", new
        {
            bbox = Bbox, datetime = "2024-03-01T00:00:00Z/2024-03-31T23:59:59Z", collections = new[] { "sentinel-2-l2a" },
            filter = "eo:cloud_cover < 50", limit = 10
        });
        var scenes = catalog["features"].AsArray();
        Assert.NotEmpty(scenes);
        // Every scene returned meets the cloud-cover filter and falls within the March range.
        Assert.All(scenes, s => Assert.True((double)s["properties"]["eo:cloud_cover"] < 50));
        Assert.All(scenes, s => Assert.StartsWith("2024-03-", (string)s["properties"]["datetime"]));

        using var render = await api.PostAsJsonAsync("/api/SentinelHub/render", new
        {
            input = new { bounds = new { bbox = Bbox }, data = new[] { new { type = "sentinel-2-l2a" } } },
            output = new { width = 32, height = 16 }
        });
        Assert.Equal("image/png", render.Content.Headers.ContentType.MediaType);
        var image = await render.Content.ReadAsByteArrayAsync();
        // These eight bytes are the standard PNG signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A }, image[..8]);
        // Width and height sit big-endian at bytes 16 and 20 of a PNG's header chunk and must be
        // the 32 by 16 asked.
        Assert.Equal((32, 16), (BinaryPrimitives.ReadInt32BigEndian(image.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(image.AsSpan(20))));

        var stats = await api.Post("/api/SentinelHub/stats", new
        {
            input = new { bounds = new { bbox = Bbox } },
            aggregation = new
            {
                timeRange = new { from = "2024-03-01T00:00:00Z", to = "2024-03-21T00:00:00Z" },
                aggregationInterval = new { of = "P10D" }, width = 4, height = 4
            }
        });
        var intervals = stats["data"].AsArray();
        // Twenty days cut every ten days give two intervals, and the 4 by 4 grid gives 16 samples
        // in each.
        Assert.Equal(2, intervals.Count);
        Assert.Equal(16, (int)intervals[0]["outputs"]["default"]["bands"]["B0"]["stats"]["sampleCount"]);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("someone-elses-token")]
    public async Task WithoutTheCallersTokenTheImageryServiceAnswers401(string shToken)
    {
        await Caller(shToken).Call(HttpMethod.Post, "/api/SentinelHub/catalog",
            new { bbox = Bbox, datetime = "2024-03-01T00:00:00Z/2024-03-31T23:59:59Z" }, HttpStatusCode.Unauthorized);
    }
}
