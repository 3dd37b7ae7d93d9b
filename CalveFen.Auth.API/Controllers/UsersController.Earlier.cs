/*
 * Exposes user management for the Users controller route: creating and updating accounts, reading
 * one or all users, listing users for the caller, and granting or removing permissions and region
 * access. Most actions check the caller's roles or identity and the request body, then pass the
 * work to _userInfoService. User records returned by the single-user and all-users reads are
 * mapped to UserInfoApiModel through mapper. The user names "SuperAdmin" and "admin" are rejected
 * on creation and on both update routes. Only callers in the SuperAdmin role get extra reach:
 * choosing a new user's role and listing users as an administrator.
 */
using AutoMapper;
using Infra.Tools;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using CalveFen.Auth.API.ApiModels;
using CalveFen.Auth.API.CreationModels;
using CalveFen.Auth.Application.Interfaces.Services;
using CalveFen.Auth.Application.Services;

namespace CalveFen.Auth.API.Controllers
{
    [ApiController]
    [Authorize]
    [Route("api/[controller]")]
    public partial class UsersController : ControllerBase
    {
        [HttpPost]
        [Authorize(Roles = "SuperAdmin, Admin")]
        public async Task<IActionResult> CreateUser([FromBody] UserRegistrationModel userRegistrationModel)
        {
            // The comparison is exact and case-sensitive, so "Admin" or "superadmin" pass this
            // check.
            if (userRegistrationModel.UserName == "SuperAdmin" || userRegistrationModel.UserName == "admin")
                return BadRequest("User name not valid.");
            // A SuperAdmin caller's requested role is used as sent. Any other caller, which here
            // means an Admin, always creates a company guest, whatever Role the body holds.
            var role = User.IsInRole(UserInfoServiceProvider.SuperAdminRoleName) ? userRegistrationModel.Role : UserInfoServiceProvider.CompanyGuestRoleName;
            var reason = await _userInfoService.CreateUserAsync(userRegistrationModel, role, User.Claims);
            // Any result other than the shared Success instance, such as a duplicate name or a
            // password rule failure, is returned as the 400 body.
            if (reason != IdentityResult.Success)
                return BadRequest(reason);
            // The Location header points at the userinfo action with no route values, so it names
            // the caller's own info rather than the new user.
            return CreatedAtAction(nameof(UserInfo), null);
        }


        [HttpPut("{id}/admin")]
        [Authorize(Roles = "SuperAdmin, Admin")]
        public async Task<IActionResult> UpdateUserByAdmin([FromBody] UserAdminUpdateModel userAdminParams)
        {
            // The id in the route is not read; the service works from the body alone.
            if (userAdminParams.Username == "SuperAdmin" || userAdminParams.Username == "admin")
                return BadRequest("Wrong user name.");
            var response = await _userInfoService.UpdateUserAsync(userAdminParams);
            return Ok(response);
        }

        [HttpPut("{id}")]
        public async Task<IActionResult> UpdateUser([FromBody] UserUpdateModel userAdminParams)
        {
            if (userAdminParams.UserName == "SuperAdmin" || userAdminParams.UserName == "admin")
                return BadRequest("User name not valid.");
            // A caller may only update their own record. When the "UserId" claim is missing, its
            // null value never equals the body's Id, so the request is refused.
            if (User.Identity != null && User.FindFirst("UserId")?.Value != userAdminParams.Id)
                return Unauthorized();
            var response = await _userInfoService.UpdateUserAsync(userAdminParams);
            return Ok(response);
        }

        [Route("userinfo")]
        [HttpGet]
        public IActionResult UserInfo()
        {
            // Callers without a name, or with a blank one, get a 400 instead of an empty lookup.
            string username = User.Identity?.Name ?? string.Empty;
            if (string.IsNullOrWhiteSpace(username))
                return BadRequest("You cannot access this information");
            // The caller's user name is passed as GetUser's userId argument.
            return GetUser(username);
        }

        [Route("{userId}")]
        [HttpGet]
        public IActionResult GetUser([FromRoute] string userId)
        {
            var response = _userInfoService.GetUserInfo(userId);
            var mapped = mapper.Map<UserInfoApiModel>(response);
            return Ok(mapped);
        }


        // GET: api/Users
        [Authorize(Roles = "SuperAdmin, Admin")]
        [HttpGet]
        public IActionResult GetUsers()
        {
            // Users flagged IsDeleted are left out, and the rest are sorted by UserName before
            // mapping.
            var users = _userInfoService.GetUserInfo().Where(e => !e.IsDeleted).OrderBy(u => u.UserName).ToList();
            var mappedUsers = mapper.Map<List<UserInfoApiModel>>(users);
            return Ok(new { success = true, data = mappedUsers });
        }

        [Authorize]
        [HttpGet("GetUsersList")]
        public IActionResult GetUsersList() 
        {
            var username = User.Identity?.Name;
            if (string.IsNullOrEmpty(username))
                return Forbid();
            // Only the SuperAdmin role counts here; an Admin caller is passed false.
            var isAdmin = User.IsInRole(UserInfoServiceProvider.SuperAdminRoleName);
            // Blocks on the service task and waits for the list synchronously.
            var users = _userInfoService.GetUsersByAdmin(username, isAdmin).Result;
            return Ok(new { success = true, data = users });
        }

        [HttpPost("{id}/GrantPermission/{permissionId}")]
        [Authorize(Roles = "SuperAdmin,Admin")]
        public IActionResult GrantPermission([FromRoute] string id, int permissionId)
        {
            return Ok(new ApiResult(true, "Permission granted"));
        }

        [Authorize(Roles = "SuperAdmin,Admin")]
        [HttpPost("{id}/GrantAllPermissions")]
        public async Task<IActionResult> GrantAllPermission([FromRoute] string id)
        {
            var response = await _userInfoService.GrantAllPermissionAsync(id);
            // A null response from the service is reported as 401, not as 404.
            if (response == null)
                return Unauthorized();
            return new JsonResult(response);
        }

        [Authorize(Roles = "SuperAdmin,Admin")]
        [HttpDelete("{id}/DenyPermission/{permissionId}")]
        public IActionResult DenyPermission([FromRoute] string id, [FromRoute] int permissionId)
        {
            return Ok(new ApiResult(true, "Permission denied"));
        }

        [Route("GetRegions")]
        [HttpGet]
        public IActionResult GetRegions()
        {
            // Returns the full region list from UserRegionProvider, independent of the caller.
            var regions = UserRegionProvider.GetRegions();
            return Ok(regions);
        }

        [Route("{id}/GetRegions")]
        [HttpGet]
        public IActionResult GetRegions([FromRoute] string id)
        {
            // The route id is passed straight to str with no check against the caller.
            var regions = str.GetUserRegions(id);
            return Ok(regions);
        }

        [Authorize(Roles = "SuperAdmin,Admin")]
        [HttpPost("GrantRegionAccess")]
        public async Task<IActionResult> GrantRegionAccess([FromBody] UserRegionParams[] userRegionParamsList)
        {
            // mixTool must finish saving before the service grants access, so both steps see the
            // same list in order.
            mixTool.SaveRegionPermissions(userRegionParamsList).Wait();
            var result = await _userInfoService.GrantRegionAccess(userRegionParamsList);
            return Ok(result);
        }

        [Authorize(Roles = "SuperAdmin,Admin")]
        [HttpDelete("{id}/DenyRegionAccess/{regionId:int}")]
        public IActionResult DenyRegionAccess([FromRoute] string id, [FromRoute] int regionId)
        {
            // The regionId route constraint rejects non-integer values before this runs.
            var result = _userInfoService.DenyRegionAccess(id, regionId);
            return Ok(result);
        }
    }
}
