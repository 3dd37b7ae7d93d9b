/*
 * Exposes account endpoints under api/Account that hand each request body or route value straight
 * to _service and return its result as 200 JSON, with no checks or shaping of their own. Login and
 * token refresh need no bearer token, password change needs any signed-in user, and issuing a
 * token for another user needs the Admin role.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;
using CalveFen.Auth.API.ViewModels;
using CalveFen.Auth.API.CreationModels;
using CalveFen.Auth.Application.Interfaces;

namespace CalveFen.Auth.API.Controllers
{
    [Produces("application/json")]
    [Route("api/[controller]")]
    [ApiController]
    public partial class AccountController : ControllerBase
    {
        [HttpPost]
        [Route("authenticate")]
        [AllowAnonymous]
        public async Task<IActionResult> CreateToken([FromBody] LoginVM loginModel)
        {
            var result = await _service.Authenticate(loginModel);
            return Ok(result);
        }

        /// <summary>
        /// Takes the user id from the route, e.g. POST api/Account/issue-token/42, so an Admin can
        /// get a token for any user id.
        /// </summary>
        [HttpPost]
        [Route("issue-token/{userId}")]
        [Authorize(Roles = "Admin")]
        public IActionResult IssueTokenForUser(string userId, [FromBody] RefreshTokenVM model = null)
        {
            var result = _service.GenerateToken(userId);
            return Ok(result);
        }

        [HttpPost]
        [Route("change-password")]
        [Authorize]
        public async Task<IActionResult> ChangePassword([FromBody] ChangePasswordParams changePasswordParams)
        {
            var result = await _service
                .ChangePassword(changePasswordParams.Old, changePasswordParams.NewPass);
            return Ok(result);
        }

        [HttpPost]
        [Route("refreshtoken")]
        [AllowAnonymous]
        public IActionResult RefreshToken([FromBody] RefreshTokenVM oldRefreshTokenDto)
        {
            var result = _service.RefreshToken(oldRefreshTokenDto);
            return Ok(result);
        }
    }
}
