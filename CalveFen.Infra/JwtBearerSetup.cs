/*
 * Adds a JWT bearer scheme to an authentication builder, reading issuer, audience and symmetric
 * signing key from the Jwt configuration section.
 */
using System.Text;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.Tokens;

namespace CalveFen.Infra;

/// <summary>
/// Validates the tokens that Auth issues, with the shared Jwt:Key, Jwt:Issuer and Jwt:Audience
/// settings.
/// </summary>
public static class JwtBearerSetup
{
    public static AuthenticationBuilder AddJwtBearerFromSettings(this AuthenticationBuilder builder, IConfiguration configuration)
    {
        // Only issuer, audience and key are set here, so every other check keeps its
        // TokenValidationParameters default; a missing Jwt:Key makes GetBytes throw when the
        // options are first built.
        return builder.AddJwtBearer(options => options.TokenValidationParameters = new TokenValidationParameters
        {
            ValidIssuer = configuration["Jwt:Issuer"],
            ValidAudience = configuration["Jwt:Audience"],
            IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(configuration["Jwt:Key"]))
        });
    }
}
