/*
 * Starts Agrimap for each test and checks the Plot endpoints end to end. It covers filtering by
 * farm, variety and culture, sorting and paging, and the planted-area sum and plot count, both
 * scoped for an engineer. It then checks an update, a delete, and soil data attached to a plot and
 * read back in its detail.
 */
using CalveFen.Tests.Common;
using Xunit;

namespace CalveFen.Tests.Agrimap;

public class PlotTests : IDisposable
{
    /// <summary>
    /// Each test gets its own running program, disposed after it.
    /// </summary>
    private readonly RunningProgram _agrimap = AgrimapApi.Start();

    public void Dispose() => _agrimap.Dispose();

    [Fact]
    public async Task PlotsFilteredSortedPagedSummedCountedCreatedUpdatedDeletedWithSoilData()
    {
        var admin = _agrimap.As("admin");
        var ali = await admin.Create("/api/Farmer", new { firstName = "Ali", lastName = "B", cin = "1", assignedEngineerId = "eng-1" });
        var sami = await admin.Create("/api/Farmer", new { firstName = "Sami", lastName = "G", cin = "2" });
        var north = await admin.Create("/api/Farm", new { name = "North", farmerId = ali });
        var south = await admin.Create("/api/Farm", new { name = "South", farmerId = sami });
        var tomato = await admin.Create("/api/Culture", new { name = "Tomato", code = "TOM" });
        var rio = await admin.Create("/api/Variety", new { name = "Rio", code = "RIO", cultureId = tomato });
        // Planted areas are A 2.5, B 4 and C 1, and these numbers drive the sums below.
        var a = await admin.Create("/api/Plot", new { name = "A", farmId = north, cultureId = tomato, plantedVarietyId = rio, plantedArea = 2.5 });
        var b = await admin.Create("/api/Plot", new { name = "B", farmId = north, plantedArea = 4 });
        var c = await admin.Create("/api/Plot", new { name = "C", farmId = south, cultureId = tomato, plantedArea = 1 });

        // Of north's A (2.5) and B (4), descending planted area with one per page puts B on page
        // 0. The lower-case column name is accepted.
        var page = await admin.Get($"/api/Plot?FarmId={north}&SortColumn=plantedarea&SortDirection=desc&WithPagination=1&Page=0&PageSize=1");
        Assert.Equal(2, (int)page["totalItems"]);
        Assert.Equal(["B"], page["items"].Names());
        Assert.Equal("North", (string)page["items"][0]["farm"]["name"]);
        // A column Plot lacks falls back on the default order.
        Assert.Equal(["A", "B", "C"], (await admin.Get("/api/Plot?SortColumn=UpdatedAt"))["items"].Names());
        Assert.Equal(["A"], (await admin.Get($"/api/Plot?VarietyId={rio}"))["items"].Names());
        // Plot B has no culture, so the tomato filter keeps only A and C.
        Assert.Equal(["A", "C"], (await admin.Get($"/api/Plot?CultureId={tomato}"))["items"].Names());
        Assert.Equal(3, (await admin.Get("/api/Plot/GetAllPlots")).AsArray().Count);

        // All planted areas summed: 2.5 + 4 + 1 = 7.5.
        Assert.Equal(7.5, (double)await admin.Get("/api/Plot/PlantedArea"));
        // Tomato plots A and C: 2.5 + 1 = 3.5.
        Assert.Equal(3.5, (double)await admin.Get($"/api/Plot/PlantedArea?CultureId={tomato}"));
        Assert.Equal(3, (int)await admin.Get("/api/Plot/PlotsCount"));
        var engineer = _agrimap.As("eng-1", isEngineer: true);
        // eng-1 is assigned to ali, whose farm north holds A and B: 2.5 + 4 = 6.5.
        Assert.Equal(6.5, (double)await engineer.Get("/api/Plot/PlantedArea"));
        Assert.Equal(2, (int)await engineer.Get("/api/Plot/PlotsCount"));
        Assert.Equal(["A", "B"], (await engineer.Get("/api/Plot"))["items"].Names());

        await admin.Put($"/api/Plot/{b}", new { id = b, name = "B2", farmId = north, plantedArea = 5 });
        await admin.Delete($"/api/Plot/{c}");
        // GetAllPlots answers a bare array; C is gone and B carries its new name.
        Assert.Equal(["A", "B2"], (await admin.Get("/api/Plot/GetAllPlots")).Names());

        // Soil data travels as a JSON string and comes back unchanged in the plot's detail,
        // alongside its variety and culture.
        await admin.Post("/api/Plot/AddSoilData", new { plotId = a, latitude = 36.8, longitude = 10.2, fetchedAt = "2024-05-01T10:00:00", soilData = "{\"ph\":7.1}" });
        var plot = await admin.Get($"/api/Plot/{a}");
        Assert.Equal("{\"ph\":7.1}", (string)plot["plotSoilDatas"][0]["soilData"]);
        Assert.Equal("Rio", (string)plot["plantedVariety"]["name"]);
        Assert.Equal("Tomato", (string)plot["culture"]["name"]);
    }
}
