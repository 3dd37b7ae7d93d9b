/*
 * Exposes role and permission administration over HTTP to callers in the SuperAdmin or Admin role.
 * Each request is passed to the roles, users or permissions service. Endpoints that name a user
 * look that user up first and answer 400 when it does not exist. Granting a role also checks that
 * only a SuperAdmin can hand out SuperAdmin.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using CalveFen.Auth.API.CreationModels;
using CalveFen.Auth.Application.Interfaces;
using CalveFen.Auth.Domain.Models;

namespace CalveFen.Auth.API.Controllers
{
    /// <summary>
    /// The Roles list is split on commas and trimmed, so a caller in either role is let in. The
    /// route resolves to api/Roles.
    /// </summary>
    [ApiController]
    [Authorize(Roles = "SuperAdmin, Admin")]
    [Route("api/[controller]")]
    public class RolesController : Controller
    {
        private readonly IRolesService _rolesService;
        private readonly IUsersService _usersService;
        private readonly IPermissionsService _permissionsService;

        public RolesController(IUsersService usersService,
                               IPermissionsService permissionsService,
                               IRolesService rolesService)
        {
            _usersService = usersService;
            _permissionsService = permissionsService;
            _rolesService = rolesService;
        }

        [HttpGet]
        public IActionResult GetRoles()
        {
            return Ok(_rolesService.GetRoles());
        }

        /// <summary>
        /// On failure the caller gets 400 with the IdentityResult errors, each with a code and a
        /// description. On success the caller gets an empty 200.
        /// </summary>
        [HttpPost]
        public IActionResult Create([FromBody] RoleParams roleParams)
        {
            IdentityResult roleCreationResult = _rolesService.CreateRole(roleParams.Name);
            if (!roleCreationResult.Succeeded)
            {
                return BadRequest(roleCreationResult.Errors);
            }
            return Ok();
        }

        /// <summary>
        /// An unknown user id gives 400, not 404, the same as in grant and exclude.
        /// </summary>
        [HttpGet("by-user/{userId}")]
        public IActionResult GetUserRoles([FromRoute] string userId)
        {
            var user = _usersService.GetById(userId);
            if (user == null)
            {
                return BadRequest();
            }
            return Ok(_rolesService.GetUserRoles(user));
        }

        /// <summary>
        /// The id goes to the service as given, and nothing here checks that the role exists.
        /// </summary>
        [HttpGet("{id}/permissions")]
        public IActionResult GetRolePermissions([FromRoute] string id)
        {
            return Ok(_permissionsService.GetByRoleGrouped(id));
        }

        [HttpPost("grant")]
        public IActionResult GrantUserRole([FromBody] UserRoleParams userRoleParams)
        {
            // The user is looked up before the SuperAdmin check. So an Admin who grants SuperAdmin
            // to an unknown id gets 400, not 403.
            var user = _usersService.GetById(userRoleParams.UserId);
            if (user == null)
            {
                return BadRequest();
            }
            // Only a SuperAdmin grants SuperAdmin.
            if (string.Equals(userRoleParams.Role, "SuperAdmin", StringComparison.OrdinalIgnoreCase) && !User.IsInRole("SuperAdmin"))
            {
                // The role name is compared ignoring case, so an Admin sending "superadmin" or
                // "SUPERADMIN" is refused too. Forbid answers 403 to a signed-in caller.
                return Forbid();
            }

            // Ok is returned after the call, and whatever the service returns is not inspected.
            _rolesService.AddUserToRole(user, userRoleParams.Role);
            return Ok();
        }

        [HttpPost("exclude")]
        public IActionResult ExcludeUserRole([FromBody] UserRoleParams userRoleParams)
        {
            var user = _usersService.GetById(userRoleParams.UserId);
            if (user == null)
            {
                return BadRequest();
            }

            // No role-specific check is made here, so an Admin can remove any role the service
            // accepts.
            _rolesService.ExcludeUserOfRole(user, userRoleParams.Role);
            return Ok();
        }

        [HttpPost("AddPermission")]
        public IActionResult AddPermission([FromBody] RolePermissionParams rolePermission)
        {
            _permissionsService.AddRolePermission(rolePermission.PermissionId, rolePermission.RoleId);
            return Ok();
        }

        /// <summary>
        /// The role id comes from the route and the group name from the query string, for example
        /// POST api/Roles/{roleId}/AddPermissionGroup?groupName=X.
        /// </summary>
        [HttpPost("{roleId}/AddPermissionGroup")]
        public IActionResult AddPermissionGroup([FromRoute] string roleId, [FromQuery] string groupName)
        {
            // Parsing comes first, so an unknown group name returns 400 with a message and the
            // role is left unchanged.
            if (!PermissionGroup.TryParse(groupName, out PermissionGroup group))
            {
                return BadRequest("Unknown permission group");
            }
            _permissionsService.AddPermissionGroupToRole(roleId, group);
            return Ok();
        }

        [HttpPost("{roleId}/RemovePermissionGroup")]
        public IActionResult RemovePermissionGroup([FromRoute] string roleId, [FromQuery] string groupName)
        {
            if (!PermissionGroup.TryParse(groupName, out PermissionGroup group))
            {
                return BadRequest("Unknown permission group");
            }
            _permissionsService.RemovePermissionGroupToRole(roleId, group);
            return Ok();
        }

        [HttpPost("RemovePermission")]
        public IActionResult RemovePermission([FromBody] RolePermissionParams rolePermission)
        {
            _permissionsService.RemoveRolePermission(rolePermission.PermissionId, rolePermission.RoleId);
            return Ok();
        }

        /// <summary>
        /// The body binds straight onto the Identity role type, so its fields map onto the
        /// IdentityRole properties.
        /// </summary>
        [HttpPut]
        public async Task<IActionResult> UpdateRole([FromBody] IdentityRole role)
        {
            await _rolesService.UpdateRole( role);
            return Ok();
        }
    }
}
