/*
 * Starts Agrimap for each test and checks the Farmer endpoints end to end. It covers the CIN
 * uniqueness rule and the scoping of lists and counts by assigned engineer or region. It then
 * checks filters by name and status, sorting and paging, the CIN check, an update, and a soft
 * delete that frees the CIN again.
 */
using CalveFen.Tests.Common;
using Xunit;

namespace CalveFen.Tests.Agrimap;

public class FarmerTests : IDisposable
{
    private readonly RunningProgram _agrimap = AgrimapApi.Start();

    public void Dispose() => _agrimap.Dispose();

    [Fact]
    public async Task FarmersWithinTheScopeFilteredPagedCountedCheckedCreatedUpdatedAndSoftDeleted()
    {
        var admin = _agrimap.As("admin");
        var north = await admin.Create("/api/Region", new { name = "North", code = "N" });
        var south = await admin.Create("/api/Region", new { name = "South", code = "S" });
        var ali = await admin.Create("/api/Farmer", new { firstName = "Ali", lastName = "Ben Salah", cin = "0801", regionId = north, assignedEngineerId = "eng-1", status = 1 });
        var amel = await admin.Create("/api/Farmer", new { firstName = "Amel", lastName = "Trabelsi", cin = "0802", regionId = north, assignedEngineerId = "eng-2", status = 2 });
        await admin.Create("/api/Farmer", new { firstName = "Sami", lastName = "Gharbi", cin = "0803", regionId = south, assignedEngineerId = "eng-1", status = 1 });
        // A CIN already held by ali is refused, even on a farmer with no region or engineer.
        await admin.Refused("/api/Farmer", new { firstName = "Copy", lastName = "Cat", cin = "0801" }, "FarmerCINAlreadyExist");

        // An engineer sees the farmers assigned to him, a regional user those of his regions,
        // within which the filter and paging apply; TotalItems counts before paging.
        var engineer = _agrimap.As("eng-1", isEngineer: true);
        // eng-1 is assigned to ali in north and sami in south, so he sees both whatever their
        // region.
        Assert.Equal(["Ali", "Sami"], (await engineer.Get("/api/Farmer?SortColumn=firstName"))["items"].Names("firstName"));
        // The lower-case sortColumn key is accepted too, and sorting by full name descending puts
        // Sami before Ali.
        Assert.Equal(["Sami", "Ali"], (await engineer.Get("/api/Farmer?sortColumn=fullName&SortDirection=desc"))["items"].Names("firstName"));
        Assert.Equal(2, (int)await engineer.Get("/api/Farmer/FarmerCount"));
        var regional = _agrimap.As("boss", isEngineer: false, north);
        // The north user counts ali and amel, whoever their engineer.
        Assert.Equal(2, (int)await regional.Get("/api/Farmer/FarmerCount"));
        // Among north's Ben Salah and Trabelsi, descending last name puts Trabelsi first, so page
        // 0 of size 1 holds amel alone while totalItems stays 2.
        var page = await regional.Get("/api/Farmer?WithPagination=1&Page=0&PageSize=1&SortColumn=lastName&SortDirection=desc");
        Assert.Equal(2, (int)page["totalItems"]);
        Assert.Equal(["Amel"], page["items"].Names("firstName"));
        Assert.Equal("North", (string)page["items"][0]["region"]["name"]);
        // The name filter ignores case and finds 'ben s' within ali's name.
        Assert.Equal(["Ali"], (await regional.Get("/api/Farmer?Name=ben s"))["items"].Names("firstName"));
        Assert.Equal(["Amel"], (await admin.Get("/api/Farmer?Status=2"))["items"].Names("firstName"));
        // The admin's token carries no engineer flag or region, and the admin sees all three
        // farmers.
        Assert.Equal(3, (int)await admin.Get("/api/Farmer/FarmerCount"));
        Assert.Equal(3, (await admin.Get("/api/Farmer/GetAllFarmers")).AsArray().Count);

        // The check answers whether the CIN is free for the farmer being edited.
        Assert.False((bool)await admin.Get("/api/Farmer/VerifyExistingCin/0801"));
        // With ali's own id his own CIN counts as free, so true means free.
        Assert.True((bool)await admin.Get($"/api/Farmer/VerifyExistingCin/0801?id={ali}"));
        Assert.True((bool)await admin.Get("/api/Farmer/VerifyExistingCin/0999"));

        await admin.Put($"/api/Farmer/{amel}", new { id = amel, firstName = "Amel", lastName = "Jendoubi", cin = "0802", regionId = north });
        Assert.Equal("Jendoubi", (string)(await admin.Get($"/api/Farmer/{amel}"))["lastName"]);

        // The soft-deleted ali leaves the engineer's list and the lookups, and his CIN counts as
        // free again.
        await admin.Delete($"/api/Farmer/{ali}");
        await admin.Missing($"/api/Farmer/{ali}");
        Assert.Equal(["Sami"], (await engineer.Get("/api/Farmer"))["items"].Names("firstName"));
        Assert.True((bool)await admin.Get("/api/Farmer/VerifyExistingCin/0801"));
    }
}
