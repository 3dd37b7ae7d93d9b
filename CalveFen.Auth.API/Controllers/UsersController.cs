/*
 * Serves user accounts over HTTP: creating and updating users, reading profiles and lists, and
 * granting or removing permissions and region access. Each operation is passed to IUsersService,
 * and IRolesService adds role names to profile views. The class-level Authorize makes every route
 * need a signed-in caller, and admin routes add role checks. The caller's identity comes from the
 * "UserId" claim. AutoMapper turns request models into User and turns User into UserVM.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using CalveFen.Auth.API.CreationModels;
using CalveFen.Auth.API.ViewModels;
using CalveFen.Auth.Application.Interfaces;
using CalveFen.Auth.Domain.Models;
using System.Security.Claims;

namespace CalveFen.Auth.API.Controllers
{
    [ApiController]
    [Authorize]
    [Route("api/[controller]")]
    public class UsersController : ControllerBase
    {
        private readonly IRolesService _rolesService;
        private readonly IUsersService _usersService;
        private readonly IMapper _mapper;

        public UsersController(
            IUsersService usersService,
            IMapper mapper,
            IRolesService rolesService)
        {
            _usersService = usersService;
            _mapper = mapper;
            _rolesService = rolesService;
        }

        [HttpPost]
        [Authorize(Roles = "SuperAdmin, Admin")]
        public async Task<IActionResult> CreateUser([FromBody] UserRegistrationModel userRegistrationModel)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest("Invalid data");
            }

            var user = _mapper.Map<User>(userRegistrationModel);
            IdentityResult userCreationResult = await _usersService.Create(user);

            if (userCreationResult.Succeeded)
                return Ok(_mapper.Map<UserVM>(_usersService.GetByUsername(user.UserName)));

            // On failure the body is the list of IdentityError entries from the create attempt.
            return BadRequest(userCreationResult.Errors);
        }

        [Authorize(Roles = "SuperAdmin, Admin")]
        [HttpPut("{id}/admin")]
        public async Task<IActionResult> UpdateUserByAdmin([FromBody] UserAdminUpdateModel userAdminParams)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest("Invalid data");
            }

            // The {id} route segment is not bound; the target user is the body's Id, and the
            // caller is compared against it.
            var userId = User.Claims.First(c => c.Type == "UserId").Value;
            var isAdmin = User.Claims.Any(c => c.Type == ClaimTypes.Role && (c.Value == "SuperAdmin" || c.Value == "Admin"));
            var user = _usersService.GetById(userAdminParams.Id);
            // Fails when the target does not exist, or when a non-admin targets someone else;
            // caller "a" updating Id "b" without an admin role gets 400 "Unauthorized".
            if (user == null || !isAdmin && userId != userAdminParams.Id)
                return BadRequest("Unauthorized");

            // The password goes to Update separately from the mapped user fields.
            IdentityResult userCreationResult = await _usersService.Update(userAdminParams.Id, _mapper.Map<User>(userAdminParams), userAdminParams.Password);
            if (userCreationResult.Succeeded)
                return Ok(userCreationResult);
            return BadRequest(userCreationResult.Errors);
        }

        [HttpPut("{id}")]
        public async Task<IActionResult> UpdateUser([FromBody] UserUpdateModel userAdminParams)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest("Invalid data");
            }

            var userId = User.Claims.First(c => c.Type == "UserId").Value;
            var isAdmin = User.Claims.Any(c => c.Type == ClaimTypes.Role && (c.Value == "SuperAdmin" || c.Value == "Admin"));
            var user = _usersService.GetById(userAdminParams.Id);

            if (user == null || (!isAdmin && userId != userAdminParams.Id))
                return BadRequest("Unauthorized");

            var userUpdated = _mapper.Map<User>(userAdminParams);
            // UserName is copied from the stored user, so this route keeps the existing username
            // while the other fields come from the mapped model.
            userUpdated.UserName = user.UserName;
            IdentityResult userCreationResult = await _usersService.Update(userAdminParams.Id, userUpdated);
            if (userCreationResult.Succeeded)
                return Ok(userCreationResult);
            return BadRequest(userCreationResult.Errors);
        }

        [Route("userinfo")]
        [HttpGet]
        public IActionResult UserInfo()
        {

            // Looks up the caller's own record, then builds the same role-filled view that GetUser
            // returns.
            var userId = User.Claims.First(c => c.Type == "UserId").Value;
            var user = _usersService.GetById(userId);
            if (user == null)
                return BadRequest("User not found");
            var userVM = _mapper.Map<UserVM>(user);
            var roles = _rolesService.GetUserRoles(user);
            // Roles are assigned after mapping, so the mapped view's Roles always hold the
            // service's answer.
            userVM.Roles = roles.ToArray();

            return Ok(userVM);
        }

        [Route("{userId}")]
        [HttpGet]
        public IActionResult GetUser([FromRoute] string userId)
        {

            // Same result as UserInfo, but for the user named in the route.
            var user = _usersService.GetById(userId);
            if (user == null)
                return BadRequest("User not found");
            var userVM = _mapper.Map<UserVM>(user);
            var roles = _rolesService.GetUserRoles(user);
            userVM.Roles = roles.ToArray();

            return Ok(userVM);
        }

        [Authorize(Roles = "SuperAdmin, Admin")]
        [HttpGet]
        public IActionResult GetUsers()
        {
            var users = _usersService.GetAll();
            var userId = User.Claims.First(c => c.Type == "UserId").Value;
            // The caller is left out of the list, so an admin sees every user except themselves.
            users = users.Where(u => u.Id != userId);

            return Ok(_mapper.Map<IEnumerable<UserVM>>(users));
        }

        [Authorize]
        [HttpGet("GetUsersList")]
        public IActionResult GetUsersList()
        {

            // Unlike GetUsers, this list includes the caller and is open to any signed-in user.
            var users = _usersService.GetAll();
            return Ok(_mapper.Map<IEnumerable<UserVM>>(users));
        }

        [Authorize(Roles = "SuperAdmin,Admin")]
        [HttpPost("{id}/GrantPermission/{permissionId}")]
        public IActionResult GrantPermission([FromRoute] string id, int permissionId)
        {
            // permissionId has no attribute but appears in the route template, so [ApiController]
            // binds it from the route.
            _usersService.GrantUserPermission(id, permissionId);

            return Ok();
        }

        [Authorize(Roles = "SuperAdmin,Admin")]
        [HttpPost("{id}/GrantAllPermissions")]
        public async Task<IActionResult> GrantAllPermission([FromRoute] string id)
        {
            // Returns 200 once the synchronous service call returns.
            _usersService.GrantAllPermissions(id);
            return Ok();
        }

        [Authorize(Roles = "SuperAdmin,Admin")]
        [HttpDelete("{id}/DenyPermission/{permissionId}")]
        public IActionResult DenyPermission([FromRoute] string id, [FromRoute] int permissionId)
        {
            _usersService.DenyUserPermission(id, permissionId);
            return Ok();
        }

        [Route("GetRegions")]
        [HttpGet]
        public IActionResult GetRegions()
        {
            var userId = User.Claims.First(c => c.Type == "UserId").Value;
            // Regions are read for the caller's own id, taken from the token.
            var userRegions = _usersService.GetUserRegions(userId);
            return Ok(userRegions);
        }


        [Route("{id}/GetRegions")]
        [HttpGet]
        public IActionResult GetRegions([FromRoute] string id)
        {
            var userRegions = _usersService.GetUserRegions(id);
            return Ok(userRegions);
        }

        [Authorize(Roles = "SuperAdmin,Admin")]
        [HttpPost("GrantRegionAccess")]
        public async Task<IActionResult> GrantRegionAccess([FromBody] UserRegionParams[] userRegionParamsList)
        {
            foreach (var userRegionParams in userRegionParamsList)
            {
                // Entries are applied one at a time; if one throws, the earlier ones stay added
                // and the later ones are skipped. An empty array returns 200 and adds nothing.
                await _usersService.AddUserRegion(userRegionParams.UserId, userRegionParams.RegionId, userRegionParams.Region);
            }
            
            return Ok();
        }

        [Authorize(Roles = "SuperAdmin,Admin")]
        [HttpDelete("{id}/DenyRegionAccess/{regionId:int}")]
        public IActionResult DenyRegionAccess([FromRoute] string id, [FromRoute] int regionId)
        {
            _usersService.DenyUserRegion(id, regionId);
            return Ok();
        }
    }
}
