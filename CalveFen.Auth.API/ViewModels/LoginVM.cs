/*
 * Login body for authenticate; the whole model goes to the service.
 */
using Microsoft.AspNetCore.Mvc;

namespace CalveFen.Auth.API.ViewModels
{
    public class LoginVM
    {
        public string Username { get; set; }
        public string Password { get; set; }

        public string ConnectionId { get; set; }
    }
}
