using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace CalveFen.Infra
{
    /// <summary>
    /// Lookups the controllers make on HttpContext.RequestServices.
    /// </summary>
    public static class ServiceProviderExtensions
    {
        /// <summary>
        /// The service of type T; when required, a missing registration throws instead of giving null.
        /// </summary>
        public static T Get<T>(this IServiceProvider services, bool required = true)
        {
            return required ? services.GetRequiredService<T>() : services.GetService<T>();
        }

        /// <summary>
        /// The signed-in user's id, from the token's "UserId" claim.
        /// </summary>
        public static string GetUserId(this IServiceProvider services)
        {
            return services.GetRequiredService<IHttpContextAccessor>().HttpContext?.User.FindFirst("UserId")?.Value;
        }
    }
}
