using System.Security.Claims;

namespace CalveFen.Agrimap.API.Controllers
{
    /// <summary>
    /// The signed-in user's scope for the farmer, farm and plot services, from the token's claims.
    /// </summary>
    internal static class UserScope
    {
        /// <summary>
        /// The user's "UserId" when the token says "IsEngineer", else null (no engineer restriction).
        /// </summary>
        public static string EngineerId(this ClaimsPrincipal user)
        {
            return bool.TryParse(user.FindFirst("IsEngineer")?.Value, out var isEngineer) && isEngineer
                ? user.FindFirst("UserId")?.Value
                : null;
        }

        /// <summary>
        /// The token's "RegionId" values; an empty list restricts nothing.
        /// </summary>
        public static List<int> RegionsIds(this ClaimsPrincipal user)
        {
            return user.FindAll("RegionId").Select(c => int.Parse(c.Value)).ToList();
        }
    }
}
