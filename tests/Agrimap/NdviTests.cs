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
    [InlineData("Ndvi", 0)]
    [InlineData("Satellite", 0)]
    [InlineData("Ndvi", 200_000)]
    [InlineData("Satellite", 200_000)]
    public async Task StartAnswersTheNdviComputedFromTheBandsAndHealthListsTheImage(string controller, int warnings)
    {
        // A script that writes more warnings to standard error than a pipe holds, before its answer.
        if (warnings > 0)
        {
            File.Move(Path.Combine(Folder, "ndvi_free.py"), Path.Combine(Folder, "ndvi_stand_in.py"));
            File.WriteAllText(Path.Combine(Folder, "ndvi_free.py"),
                $"import runpy, sys\nsys.stderr.write('w' * {warnings})\nrunpy.run_path('ndvi_stand_in.py', run_name='__main__')\n");
        }
        var api = _agrimap.As("admin");
        api.Timeout = TimeSpan.FromSeconds(30);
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
