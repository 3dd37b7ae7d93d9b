/*
 * Starts Agrimap for each test and checks the Farm endpoints end to end. It covers creation with a
 * duplicate refused, the farms an engineer or a regional user sees, and filtering, sorting and
 * paging. It then checks the detail with its farmer, an update, and a soft delete that removes the
 * farm from both lookups and lists.
 */
using CalveFen.Tests.Common;
using Xunit;

namespace CalveFen.Tests.Agrimap;

public class FarmTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own running program and
    /// data, disposed after it.
    /// </summary>
    private readonly RunningProgram _agrimap = AgrimapApi.Start();

    public void Dispose() => _agrimap.Dispose();

    [Fact]
    public async Task FarmsWithinTheScopeFilteredPagedCreatedUpdatedAndSoftDeleted()
    {
        var admin = _agrimap.As("admin");
        var north = await admin.Create("/api/Region", new { name = "North", code = "N" });
        var south = await admin.Create("/api/Region", new { name = "South", code = "S" });
        var ali = await admin.Create("/api/Farmer", new { firstName = "Ali", lastName = "B", cin = "1", regionId = north, assignedEngineerId = "eng-1" });
        var sami = await admin.Create("/api/Farmer", new { firstName = "Sami", lastName = "G", cin = "2", regionId = south });
        var olive = await admin.Create("/api/Farm", new { name = "Olive grove", farmerId = ali, landOwnership = 1 });
        var orchard = await admin.Create("/api/Farm", new { name = "Orchard", farmerId = ali, landOwnership = 2 });
        await admin.Create("/api/Farm", new { name = "Olive grove", farmerId = sami, landOwnership = 1 });
        // The same name under the same farmer is refused, while the same name under sami, just
        // above, was accepted.
        await admin.Refused("/api/Farm", new { name = "Olive grove", farmerId = ali }, "DuplicateItem");
        Assert.True((bool)(await admin.Get($"/api/Farm/{olive}"))["active"]);

        // Region and engineer are the farmer's; culture that of one of the farm's plots.
        var engineer = _agrimap.As("eng-1", isEngineer: true);
        // eng-1 is assigned only to ali, so he sees ali's two farms and not sami's, here ordered
        // by name.
        Assert.Equal(["Olive grove", "Orchard"], (await engineer.Get("/api/Farm?SortColumn=name"))["items"].Names());
        var regional = _agrimap.As("boss", isEngineer: false, south);
        // Limited to south, the regional user sees only sami's farm, since sami is the one farmer
        // in that region.
        Assert.Equal([sami], (await regional.Get("/api/Farm"))["items"].AsArray().Select(farm => (int)farm["farmerId"]));
        var tomato = await admin.Create("/api/Culture", new { name = "Tomato", code = "TOM" });
        await admin.Create("/api/Plot", new { name = "Rows", farmId = orchard, cultureId = tomato });
        // Only orchard has a plot growing tomato.
        Assert.Equal(["Orchard"], (await admin.Get($"/api/Farm?CultureId={tomato}"))["items"].Names());
        // Both of ali's farms lie in north, and landOwnership 2 keeps orchard alone.
        Assert.Equal(["Orchard"], (await admin.Get($"/api/Farm?RegionId={north}&LandOwnership=2"))["items"].Names());
        // There are three farms and two per page, so page 1 holds just the third by id. Pages
        // count from 0, while totalItems still counts all three.
        var page = await admin.Get("/api/Farm?WithPagination=1&Page=1&PageSize=2&SortColumn=id");
        Assert.Equal(3, (int)page["totalItems"]);
        Assert.Single(page["items"].AsArray());
        // GetAllFarms answers a bare array with no paging.
        Assert.Equal(3, (await admin.Get("/api/Farm/GetAllFarms")).AsArray().Count);
        Assert.Equal("Ali", (string)(await admin.Get($"/api/Farm/{orchard}"))["farmer"]["firstName"]);

        await admin.Put($"/api/Farm/{orchard}", new { id = orchard, name = "Apple orchard", farmerId = ali });
        Assert.Equal("Apple orchard", (string)(await admin.Get($"/api/Farm/{orchard}"))["name"]);

        // After the soft delete the lookup answers 204, and the engineer's list no longer holds
        // the farm.
        await admin.Delete($"/api/Farm/{olive}");
        await admin.Missing($"/api/Farm/{olive}");
        Assert.Equal(["Apple orchard"], (await engineer.Get("/api/Farm"))["items"].Names());
    }
}
