/*
 * Serves permission lookups and admin changes under api/Permissions, each action a thin
 * pass-through to _service that returns 200. Three actions share the name GetUserPermissions but
 * differ by route: by-user lets an admin ask about any user, while my-permissions and check answer
 * for the signed-in caller. Creating and deleting permissions needs SuperAdmin.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using CalveFen.Auth.API.CreationModels;
using CalveFen.Auth.Application.Interfaces;
using CalveFen.Auth.Application.Services;
using CalveFen.Auth.Domain.Models;
using CalveFen.Auth.Data.Extensions;

namespace CalveFen.Auth.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public partial class PermissionsController : Controller
    {
        [HttpGet]
        [Authorize(Roles = "SuperAdmin,Admin")]
        public IActionResult GetPermissions([FromQuery] bool grouped = false)
        {
            var model = _service.Get();
            return Ok(model);
        }

        [Authorize(Roles = "Admin,SuperAdmin")]
        [HttpGet("by-user")]
        public IActionResult GetUserPermissions([FromQuery] string userId)
        {
            var model = _service.GetByUser(userId);
            return Ok(model);

        }

        /// <summary>
        /// Binds group from the query string, e.g. my-permissions?group=, and returns what the
        /// current user holds in that group.
        /// </summary>
        [Authorize]
        [HttpGet("my-permissions")]
        public async Task<IActionResult> GetUserPermissions([FromQuery] PermissionGroup group)
        {
            var model = await _service.GetCurrentUserPermissions(group);

            return Ok(model);
        }

        //controlla se l'utente loggato ha i permessi
        [Authorize]
        [HttpGet("check")]
        public async Task<IActionResult> GetUserPermissions([FromQuery] PermissionGroup group, [FromQuery] string permission, [FromQuery] string groupName)
        {
            var model = await _service.CheckUserPermission(group, permission, groupName);

            return Ok(model);
        }



        /// <summary>
        /// PermissionCM has no binding attribute, but [ApiController] binds a complex parameter
        /// like this from the body.
        /// </summary>
        [Authorize(Roles = "SuperAdmin")]
        [HttpPost]
        public async Task<IActionResult> CreatePermission(PermissionCM permissionParams)
        {
            await _service.CreatePermission(permissionParams);

            return Ok();
        }

        /// <summary>
        /// Deletes by numeric route id and returns 200 whatever the service call does without
        /// throwing.
        /// </summary>
        [Authorize(Roles = "SuperAdmin")]
        [HttpDelete("{permissionId}")]
        public IActionResult DeletePermission([FromRoute] int permissionId)
        {
            _service.DeletePermissionById(permissionId);

            return Ok();
        }
    }
}
