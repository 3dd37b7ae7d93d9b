/*
 * Refresh body holding the access token, the refresh token and a connection id.
 */
using Microsoft.AspNetCore.Mvc;

namespace CalveFen.Auth.API.ViewModels
{
    public class RefreshTokenVM
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }

        public string ConnectionId { get; set; }
    }
}
