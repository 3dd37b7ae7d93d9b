/*
 * Starts an Agrimap program for each test and checks two things. The Swagger page opens and the
 * served document lists two known routes. Four API routes answer 401 to the client that sends no
 * token.
 */
using System.Net;
using CalveFen.Tests.Common;
using Xunit;

namespace CalveFen.Tests.Agrimap;

public class SwaggerAndAccessTests : IDisposable
{
    private readonly RunningProgram _agrimap = AgrimapApi.Start();

    /// <summary>
    /// xUnit disposes the class after each test, so each test's program is stopped here.
    /// </summary>
    public void Dispose() => _agrimap.Dispose();

    [Fact]
    public async Task SwaggerPageDescribesTheApiAndAnonymousCallsGet401()
    {
        var page = await _agrimap.Client.GetAsync("/swagger/index.html");
        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        var document = await _agrimap.Client.GetStringAsync("/api/identity/swagger/v1/swagger.json");
        Assert.Contains("\"/api/Farmer/VerifyExistingCin/{cin}\"", document);
        Assert.Contains("\"/api/SentinelHub/stats\"", document);

        foreach (var url in new[] { "/api/Farmer", "/api/Plot/PlotsCount", "/api/Region", "/api/Ndvi/health" })
            Assert.Equal(HttpStatusCode.Unauthorized, (await _agrimap.Client.GetAsync(url)).StatusCode);
    }
}
