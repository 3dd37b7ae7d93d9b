using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using CalveFen.Tests.Common;
using Xunit;

namespace CalveFen.Tests.Agrimap;

/// <summary>
/// Agrimap started from its own Program, and JSON calls on it that check the status they get.
/// </summary>
internal static class AgrimapApi
{
    public static RunningProgram Start(params string[] settings) =>
        RunningProgram.Start(CalveFen.Agrimap.API.Program.CreateHostBuilder, "CalveFen.Agrimap.API", settings);

    /// <summary>
    /// A client whose token carries the user's id, IsEngineer and RegionId claims.
    /// </summary>
    public static HttpClient As(this RunningProgram program, string userId, bool isEngineer = false, params int[] regions) =>
        program.ClientWithToken(Tokens.For(userId, "user-" + userId, isEngineer, ["Admin"], regions));

    public static async Task<(HttpStatusCode Status, string Text)> Send(this HttpClient client, HttpMethod method, string url, object body = null)
    {
        using var request = new HttpRequestMessage(method, url) { Content = body == null ? null : JsonContent.Create(body) };
        using var response = await client.SendAsync(request);
        return (response.StatusCode, await response.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// The parsed answer, after checking its status (200 unless told); null for an empty body.
    /// </summary>
    public static async Task<JsonNode> Call(this HttpClient client, HttpMethod method, string url, object body = null, HttpStatusCode expected = HttpStatusCode.OK)
    {
        var (status, text) = await client.Send(method, url, body);
        Assert.True(status == expected, $"{method} {url}: {(int)status} {text}");
        return text.Length == 0 ? null : JsonNode.Parse(text);
    }

    public static Task<JsonNode> Get(this HttpClient client, string url) => client.Call(HttpMethod.Get, url);
    public static Task<JsonNode> Post(this HttpClient client, string url, object body) => client.Call(HttpMethod.Post, url, body);
    public static Task<JsonNode> Put(this HttpClient client, string url, object body) => client.Call(HttpMethod.Put, url, body);
    public static Task<JsonNode> Delete(this HttpClient client, string url) => client.Call(HttpMethod.Delete, url);

    /// <summary>
    /// A lookup that finds nothing answers 204, the controllers' Ok(null).
    /// </summary>
    public static Task<JsonNode> Missing(this HttpClient client, string url) => client.Call(HttpMethod.Get, url, null, HttpStatusCode.NoContent);

    /// <summary>
    /// The id of what a POST created.
    /// </summary>
    public static async Task<int> Create(this HttpClient client, string url, object body) => (int)(await client.Post(url, body))["id"];

    /// <summary>
    /// A refused request: the rules' TechnicalException with its code.
    /// </summary>
    public static async Task Refused(this HttpClient client, string url, object body, string code)
    {
        var (status, text) = await client.Send(HttpMethod.Post, url, body);
        Assert.Equal(HttpStatusCode.InternalServerError, status);
        Assert.Contains(code, text);
    }

    public static IEnumerable<string> Names(this JsonNode list, string property = "name") =>
        list.AsArray().Select(item => (string)item[property]);
}
