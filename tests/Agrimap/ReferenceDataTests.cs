/*
 * Starts Agrimap for each test and checks the reference-data endpoints. The same list, get,
 * create, update and delete cycle runs on each simple lookup controller. It also checks nested
 * governorate creation, the duplicate rule and soft delete on collection centers and cultures, and
 * the variety lookups by culture and code with the variety code check.
 */
using CalveFen.Agrimap.Data.Contexts;
using CalveFen.Tests.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace CalveFen.Tests.Agrimap;

public class ReferenceDataTests : IDisposable
{
    private readonly RunningProgram _agrimap = AgrimapApi.Start();

    public void Dispose() => _agrimap.Dispose();

    [Theory]
    [InlineData("Governorate")]
    [InlineData("Region")]
    [InlineData("LandingSite")]
    [InlineData("Nursery")]
    [InlineData("CollectionCenter")]
    [InlineData("Culture")]
    public async Task ListsGetsCreatesUpdatesAndDeletes(string controller)
    {
        var api = _agrimap.As("admin");
        var url = "/api/" + controller;
        // Every controller here takes the same name and code body, which lets one theory cover all
        // of them.
        var id = await api.Create(url, new { name = "First", code = "F1" });
        await api.Create(url, new { name = "Second", code = "S2" });

        Assert.Equal("F1", (string)(await api.Get($"{url}/{id}"))["code"]);
        await api.Put($"{url}/{id}", new { id, name = "First renamed", code = "F1" });
        // The names are sorted before comparing, so the order the list answers in is not what is
        // checked.
        Assert.Equal(["First renamed", "Second"], (await api.Get(url)).Names().Order());

        await api.Delete($"{url}/{id}");
        Assert.Equal(["Second"], (await api.Get(url)).Names());
        // The deleted id's lookup answers 204, while the list already showed only Second.
        await api.Missing($"{url}/{id}");
    }

    [Fact]
    public async Task GovernoratesListTheirDelegationsAndImadas()
    {
        var api = _agrimap.As("admin");
        // Delegations and their imadas are created in the same POST as the governorate.
        await api.Post("/api/Governorate", new
        {
            name = "Bizerte", code = "23",
            delegations = new[] { new { name = "Mateur", code = "2301", imadas = new[] { new { name = "Sidi Nsir", code = "230101" } } } }
        });

        // The list answers a bare array, and each governorate carries its delegations, each
        // delegation its imadas.
        var delegation = (await api.Get("/api/Governorate"))[0]["delegations"][0];
        Assert.Equal("Mateur", (string)delegation["name"]);
        Assert.Equal("Sidi Nsir", (string)delegation["imadas"][0]["name"]);
    }

    [Theory]
    [InlineData("CollectionCenter")]
    [InlineData("Culture")]
    public async Task DuplicatesByNameAndCodeAreRefusedAndDeleteIsSoft(string controller)
    {
        var api = _agrimap.As("admin");
        var url = "/api/" + controller;
        var id = await api.Create(url, new { name = "Centre", code = "C1" });
        // A pair is refused only when both name and code match; the same name with C2 passes just
        // below.
        await api.Refused(url, new { name = "Centre", code = "C1" }, "DuplicateItem");
        await api.Create(url, new { name = "Centre", code = "C2" });

        await api.Delete($"{url}/{id}");
        Assert.Equal(["C2"], (await api.Get(url)).Names("code"));
        // A scope of its own gives a context to read the database directly, disposed once the
        // check is done.
        using (var scope = _agrimap.Services.CreateScope())
        {
            var context = scope.ServiceProvider.GetRequiredService<GeolocContext>();
            // IgnoreQueryFilters lifts the filter that hides deleted rows, so the deleted row
            // shows up with DeletedAt set.
            var kept = controller == "Culture"
                ? context.Cultures.IgnoreQueryFilters().Where(c => c.DeletedAt != null).Select(c => c.Id).ToList()
                : context.CollectionCenters.IgnoreQueryFilters().Where(c => c.DeletedAt != null).Select(c => c.Id).ToList();
            // Exactly the deleted row is kept, and no other has DeletedAt set.
            Assert.Equal([id], kept);
        }
        // Out of the lookups, so the pair is free again.
        await api.Create(url, new { name = "Centre", code = "C1" });
    }

    [Fact]
    public async Task VarietiesByCultureIdCultureCodeAndCodeAndCodeCheck()
    {
        var api = _agrimap.As("admin");
        var tomato = await api.Create("/api/Culture", new { name = "Tomato", code = "TOM" });
        var pepper = await api.Create("/api/Culture", new { name = "Pepper", code = "PEP" });
        var rio = await api.Create("/api/Variety", new { name = "Rio Grande", code = "RIO", cultureId = tomato });
        await api.Create("/api/Variety", new { name = "Marmande", code = "MAR", cultureId = tomato });
        var sweet = await api.Create("/api/Variety", new { name = "Sweet", code = "SWE", cultureId = pepper });

        Assert.Equal(["Marmande", "Rio Grande"], (await api.Get($"/api/Variety/GetByCulture/{tomato}")).Names().Order());
        Assert.Equal(["Sweet"], (await api.Get("/api/Variety/GetByCultureCode/PEP")).Names());
        Assert.Equal(["Rio Grande"], (await api.Get("/api/Variety/GetByVarietyCode/RIO")).Names());
        Assert.Equal("Tomato", (string)(await api.Get($"/api/Variety/{rio}"))["culture"]["name"]);

        // Here true means another variety already holds the code. With rio's own id it answers
        // false, as for an unused code.
        Assert.True((bool)await api.Get("/api/Variety/VerifyExistingCode/RIO"));
        Assert.False((bool)await api.Get($"/api/Variety/VerifyExistingCode/RIO?id={rio}"));
        Assert.False((bool)await api.Get("/api/Variety/VerifyExistingCode/NEW"));

        await api.Put($"/api/Variety/{sweet}", new { id = sweet, name = "Sweet Red", code = "SWR", cultureId = pepper });
        // Deleting a variety answers true in its body.
        Assert.True((bool)await api.Delete($"/api/Variety/{rio}"));
        Assert.Equal(["Marmande", "Sweet Red"], (await api.Get("/api/Variety")).Names().Order());
    }
}
