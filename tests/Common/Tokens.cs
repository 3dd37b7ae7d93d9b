/*
 * Mints a signed JWT for any user id and name without Auth running. Each call rereads the Jwt
 * section of Auth's appsettings.json for key, issuer and audience. It signs the token with
 * HMAC-SHA256 and sets it to expire one hour ahead.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;

namespace CalveFen.Tests.Common;

/// <summary>
/// Mints access tokens with the shared Jwt settings and the claims that Auth puts in them, for
/// programs tested without Auth running.
/// </summary>
public static class Tokens
{
    public static string For(string userId, string userName, bool isEngineer = false, string[] roles = null, int[] regions = null)
    {
        var jwt = new ConfigurationBuilder()
            .AddJsonFile(Path.Combine(RunningProgram.RepoRoot, "CalveFen.Auth.API", "appsettings.json"))
            .Build().GetSection("Jwt");
        var claims = new List<Claim>
        {
            new("UserId", userId),
            new("Username", userName),
            new(ClaimTypes.Name, userName),
            new("IsEngineer", isEngineer.ToString())
        };
        // Each role and each region becomes a claim of its own; null arrays add none.
        claims.AddRange((roles ?? []).Select(r => new Claim(ClaimTypes.Role, r)));
        claims.AddRange((regions ?? []).Select(r => new Claim("RegionId", r.ToString())));
        var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(jwt["Key"]));
        var token = new JwtSecurityToken(jwt["Issuer"], jwt["Audience"], claims, expires: DateTime.UtcNow.AddHours(1),
            signingCredentials: new SigningCredentials(key, SecurityAlgorithms.HmacSha256));
        return new JwtSecurityTokenHandler().WriteToken(token);
    }
}
