using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using CalveFen.Tests.Common;
using Xunit;

namespace CalveFen.Tests.Auth;

[CollectionDefinition("Auth")]
public class AuthCollection : ICollectionFixture<AuthProgram>;

/// <summary>
/// One running Auth program, its first SuperAdmin named by the settings given here, for every test.
/// </summary>
public sealed class AuthProgram : IDisposable
{
    public const string RootName = "root", RootPassword = "rootpass1";

    public RunningProgram Program { get; } = RunningProgram.Start(CalveFen.Auth.API.Program.CreateWebHostBuilder,
        "CalveFen.Auth.API", $"SuperAdmin:UserName={RootName}", $"SuperAdmin:Password={RootPassword}");

    /// <summary>The first SuperAdmin, signed in through authenticate.</summary>
    public HttpClient Root { get; }

    public AuthProgram()
    {
        Root = Program.ClientWithToken(SignIn(RootName, RootPassword).Result["AccessToken"].ToString());
    }

    /// <summary>The tokens, or null when the answer has no body.</summary>
    public async Task<JsonNode> SignIn(string userName, string password, string connectionId = null) =>
        await Send(Program.Client, HttpMethod.Post, "api/Account/authenticate",
            new { Username = userName, Password = password, ConnectionId = connectionId });

    public HttpClient As(JsonNode tokens) => Program.ClientWithToken(tokens["AccessToken"].ToString());

    /// <summary>A new user created by the SuperAdmin, with a name of its own; its password is the phone.</summary>
    public async Task<JsonNode> NewUser(string phone = "21650123456", string first = null, string last = "Test")
    {
        first ??= "U" + Guid.NewGuid().ToString("N")[..8];
        var user = await Send(Root, HttpMethod.Post, "api/Users", new { Firstname = first, Lastname = last, PhoneNumber = phone });
        Assert.Equal(200, (int)user["httpStatus"]);
        return user;
    }

    public static Dictionary<string, string[]> Claims(JsonNode tokens) =>
        new JwtSecurityTokenHandler().ReadJwtToken(tokens["AccessToken"].ToString()).Claims
            .GroupBy(c => c.Type).ToDictionary(g => g.Key, g => g.Select(c => c.Value).ToArray());

    /// <summary>The answer's JSON (null when empty) with its status as httpStatus when it is an object.</summary>
    public static async Task<JsonNode> Send(HttpClient client, HttpMethod method, string url, object body = null)
    {
        var response = await client.SendAsync(new HttpRequestMessage(method, url) { Content = body == null ? null : JsonContent.Create(body) });
        var text = await response.Content.ReadAsStringAsync();
        if (response.StatusCode == HttpStatusCode.NoContent) return null;
        var json = text.Length > 0 && (text[0] == '{' || text[0] == '[') ? JsonNode.Parse(text) : new JsonObject { ["text"] = text };
        if (json is JsonObject o) o["httpStatus"] = (int)response.StatusCode;
        return json;
    }

    public static async Task<int> Status(HttpClient client, HttpMethod method, string url, object body = null) =>
        (int)(await client.SendAsync(new HttpRequestMessage(method, url) { Content = body == null ? null : JsonContent.Create(body) })).StatusCode;

    public void Dispose()
    {
        Root.Dispose();
        Program.Dispose();
    }
}
