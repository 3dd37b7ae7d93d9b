using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;
using CalveFen.Auth.Domain.Models;

namespace CalveFen.Infra.Services
{
    /// <summary>
    /// Builds and reads the tokens Auth issues, with the shared Jwt:Key, Jwt:Issuer and Jwt:Audience
    /// settings; Tokens:AccessTokenMinutes sets how long an access token lasts.
    /// </summary>
    public class AuthenticationService
    {
        private readonly IConfiguration _configuration;

        public AuthenticationService(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        private SymmetricSecurityKey Key => new SymmetricSecurityKey(Encoding.UTF8.GetBytes(_configuration["Jwt:Key"]));

        public string GenerateAccessToken(User user, IEnumerable<string> roles, IEnumerable<UserRegion> regions)
        {
            var claims = new List<Claim>
            {
                new Claim("UserId", user.Id),
                new Claim("Username", user.UserName),
                new Claim(ClaimTypes.Name, user.UserName),
                new Claim("IsEngineer", user.IsEngineer.ToString())
            };
            claims.AddRange(roles.Select(role => new Claim(ClaimTypes.Role, role)));
            claims.AddRange(regions.Select(region => new Claim("RegionId", region.RegionId.ToString())));

            var token = new JwtSecurityToken(_configuration["Jwt:Issuer"], _configuration["Jwt:Audience"], claims,
                expires: DateTime.UtcNow.AddMinutes(_configuration.GetValue("Tokens:AccessTokenMinutes", 60)),
                signingCredentials: new SigningCredentials(Key, SecurityAlgorithms.HmacSha256));
            return new JwtSecurityTokenHandler().WriteToken(token);
        }

        public string GenerateRefreshToken()
        {
            return Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
        }

        /// <summary>
        /// Checks the signature, issuer and audience of an access token that may have expired, and
        /// returns its claims; throws when the token is not one of ours.
        /// </summary>
        public ClaimsPrincipal GetPrincipalFromExpiredToken(string accessToken)
        {
            var parameters = new TokenValidationParameters
            {
                ValidIssuer = _configuration["Jwt:Issuer"],
                ValidAudience = _configuration["Jwt:Audience"],
                IssuerSigningKey = Key,
                ValidateLifetime = false
            };
            return new JwtSecurityTokenHandler().ValidateToken(accessToken, parameters, out _);
        }
    }
}
