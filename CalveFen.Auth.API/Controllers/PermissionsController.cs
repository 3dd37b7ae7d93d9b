/*
 * Exposes permission listing, lookup, checking, creation and deletion over HTTP, passing each
 * request to IPermissionsService. The controller keeps no state beyond the injected service and
 * mapper. Routes about the caller read the user id from the token's "UserId" claim, while admin
 * routes take it from the query string. Creation maps the request body to a Permission before the
 * service stores it with the grant options.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using CalveFen.Auth.API.CreationModels;
using CalveFen.Auth.Application.Interfaces;
using CalveFen.Auth.Domain.Models;
using System.Security.Claims;

namespace CalveFen.Auth.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class PermissionsController : Controller
    {
        private readonly IPermissionsService _permissionsService;
        private readonly IMapper _mapper;

        public PermissionsController(IPermissionsService permissionsService, IMapper mapper)
        {
            _permissionsService = permissionsService;
            _mapper = mapper;
        }

        [HttpGet]
        [Authorize(Roles = "SuperAdmin,Admin")]
        public IActionResult GetPermissions([FromQuery] bool grouped = false)
        {
            // The grouped query flag picks which service listing is returned; it defaults to
            // false, so a bare GET returns the ungrouped list.
            return grouped ? Ok(_permissionsService.GetAllGrouped()) : Ok(_permissionsService.GetAll());
        }

        [Authorize(Roles = "Admin,SuperAdmin")]
        [HttpGet("by-user")]
        public IActionResult GetUserPermissions([FromQuery] string userId)
        {
            return Ok(_permissionsService.GetForUser(userId));
        }

        /// <summary>
        /// Three actions share the name GetUserPermissions; routing tells them apart by path
        /// ("by-user", "my-permissions", "check"), not by name.
        /// </summary>
        [Authorize]
        [HttpGet("my-permissions")]
        public async Task<IActionResult> GetUserPermissions(
            [FromQuery] PermissionGroup group)
        {
            // First throws InvalidOperationException when the token carries no "UserId" claim, so
            // this route needs tokens that carry it.
            var userId = User.Claims.First(c => c.Type == "UserId").Value;
            return Ok(_permissionsService.GetForUser(userId, group));
        }

        [Authorize]
        [HttpGet("check")]
        public async Task<IActionResult> GetUserPermissions(
            [FromQuery] PermissionGroup group,
            [FromQuery] string permission,
            [FromQuery] string groupName)
        {
            // The response has no body; the request succeeds with 200 whenever CheckPermission
            // returns without throwing.
            _permissionsService.CheckPermission(group, permission, groupName);
            return Ok();
        }

        [Authorize(Roles = "SuperAdmin")]
        [HttpPost]
        public async Task<IActionResult> CreatePermission(PermissionCM permissionParams)
        {
            // The mapper copies the matching fields onto a new Permission, while GrantToAll and
            // Roles go to Create as separate arguments.
            var _permission = _mapper.Map<Permission>(permissionParams);
            var permission = await _permissionsService
                .Create(_permission, permissionParams.GrantToAll, permissionParams.Roles);
            return Ok(permission);
        }

        [Authorize(Roles = "SuperAdmin")]
        [HttpDelete("{permissionId}")]
        public IActionResult DeletePermission([FromRoute] int permissionId)
        {
            // Whatever Delete returns is sent back as the response body.
            return Ok(_permissionsService.Delete(permissionId));
        }
    }
}
