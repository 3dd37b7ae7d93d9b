using System.Text.Json.Nodes;
using CalveFen.Tests.Common;
using Xunit;

namespace CalveFen.Tests.Agrimap;

/// <summary>
/// Both controllers run the NDVI stand-in: Satellite as NDVI/ndvi_free.py under the working
/// directory, where this copies it, and Ndvi from the paths in its settings, pointed at that copy.
/// </summary>
public class NdviTests : IDisposable
{
    private static readonly string Folder = Path.Combine(Directory.GetCurrentDirectory(), "NDVI");
    private readonly RunningProgram _agrimap;

    public NdviTests()
    {
        if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
        Directory.CreateDirectory(Folder);
        foreach (var file in new[] { "ndvi_free.py", "bands.json" })
            File.Copy(Path.Combine(RunningProgram.RepoRoot, "stubs", "NDVI", file), Path.Combine(Folder, file));
        _agrimap = AgrimapApi.Start("Ndvi:Script=" + Path.Combine(Folder, "ndvi_free.py"), "Ndvi:OutputJson=" + Path.Combine(Folder, "Ndvi.json"));
    }

    public void Dispose() => _agrimap.Dispose();

    [Theory]
    [InlineData("Ndvi")]
    [InlineData("Satellite")]
    public async Task StartAnswersTheNdviComputedFromTheBandsAndHealthListsTheImage(string controller)
    {
        var api = _agrimap.As("admin");
        var bands = JsonNode.Parse(File.ReadAllText(Path.Combine(Folder, "bands.json")));
        double red = (double)bands["red"][1][3], nir = (double)bands["nir"][1][3];

        var result = await api.Post($"/api/{controller}/start", new { });
        Assert.Equal(Math.Round((nir - red) / (nir + red), 4), (double)result["ndvi"][1][3]);
        Assert.Null(result["ndvi"][0][0]); // no data where NIR + Red is 0

        var health = await api.Get($"/api/{controller}/health");
        var images = health[controller == "Ndvi" ? "files" : "ndviFiles"].Names();
        Assert.Equal([(string)result["image"]], images);
    }
}
