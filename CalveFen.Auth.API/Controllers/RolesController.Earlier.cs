/*
 * Manages roles, user–role links and role–permission links under api/Roles, delegating to
 * _service, _roleService and _rolePermissionService. The class-level attribute admits SuperAdmin
 * or Admin to every action; ASP.NET Core trims the space after the comma in the role list. Each
 * action returns 200, with a body only where the service returns one.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using CalveFen.Auth.API.CreationModels;
using CalveFen.Auth.Application.Interfaces;
namespace CalveFen.Auth.API.Controllers
{
    [ApiController]
    [Authorize(Roles = "SuperAdmin, Admin")]
    [Route("api/[controller]")]
    public partial class RolesController : Controller
    {
        [HttpGet]
        public IActionResult GetRoles()
        {
            var model = _service.GetRoles();

            return Ok(model);
        }

        [HttpPost]
        public IActionResult Create([FromBody] RoleParams roleParams)
        {
            var model = _roleService.CreateRole(roleParams.Name);

            return Ok(model);
        }

        /// <summary>
        /// Reads the user id from the path, e.g. GET api/Roles/by-user/42.
        /// </summary>
        [HttpGet("by-user/{userId}")]
        public IActionResult GetUserRoles([FromRoute] string userId)
        {
            var model = _roleService.GetRolesByUser(userId);

            return Ok(model);
        }

        [HttpGet("{id}/permissions")]
        public IActionResult GetRolePermissions([FromRoute] string id)
        {
            var model = _service.GetRoles(id);

            return Ok(model);
        }
                
        /// <summary>
        /// The role-name check ignores case, so an Admin sending superadmin or SUPERADMIN still
        /// gets Forbid and nothing is granted.
        /// </summary>
        [HttpPost("grant")]
        public IActionResult GrantUserRole([FromBody] UserRoleParams userRoleParams)
        {
            // Grants by role name, with no result passed back; only a SuperAdmin grants SuperAdmin.
            if (string.Equals(userRoleParams.Role, "SuperAdmin", StringComparison.OrdinalIgnoreCase) && !User.IsInRole("SuperAdmin"))
                return Forbid();
            _service.Grant(userRoleParams.UserId,userRoleParams.Role);

            return Ok();
        }

        [HttpPost("exclude")]
        public IActionResult ExcludeUserRole([FromBody] UserRoleParams userRoleParams)
        {
            _service.Exclude(userRoleParams.UserId, userRoleParams.Role);

            return Ok();
        }
        
        /// <summary>
        /// Role–permission links use a role id and a numeric permission id, unlike grant and
        /// exclude, which take a role name.
        /// </summary>
        [HttpPost("AddPermission")]
        public IActionResult AddPermission([FromBody] RolePermissionParams rolePermission)
        {
            _rolePermissionService.Grant(rolePermission.RoleId, rolePermission.PermissionId);

            return Ok();
        }

        /// <summary>
        /// Grants a whole permission group to a role: role id from the path, group name from the
        /// query, e.g. POST api/Roles/5/AddPermissionGroup?groupName=Reports.
        /// </summary>
        [HttpPost("{roleId}/AddPermissionGroup")]
        public IActionResult AddPermissionGroup([FromRoute] string roleId, [FromQuery]string groupName)
        {
            _rolePermissionService.GrantGroup(roleId,groupName);

            return Ok();
        }

        [HttpPost("{roleId}/RemovePermissionGroup")]
        public IActionResult RemovePermissionGroup([FromRoute] string roleId, [FromQuery] string groupName)
        {
            _rolePermissionService.RemoveGroup(roleId, groupName);

            return Ok();
        }

        [HttpPost("RemovePermission")]
        public IActionResult RemovePermission([FromBody] RolePermissionParams rolePermission)
        {
            _rolePermissionService.Exclude(rolePermission.RoleId, rolePermission.PermissionId);

            return Ok();
        }

        /// <summary>
        /// Binds a full IdentityRole from the body and returns what the service gives back.
        /// </summary>
        [HttpPut]
        public async Task<IActionResult> UpdateRole([FromBody] IdentityRole role)
        {
            var model = await _service.UpdateRole(role);

            return Ok(model);
        }
    }
}
