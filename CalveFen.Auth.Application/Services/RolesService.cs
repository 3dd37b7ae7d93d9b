/*
 * Manages roles and role membership through ASP.NET Core Identity, with the users repository
 * keeping per-user permission rows in step with membership. Adding or removing a member first
 * changes Identity membership and throws if that fails, and only then grants or denies the role's
 * permissions, so a failed membership change leaves permissions untouched. Most Identity calls
 * block on .Result.
 */
using Microsoft.AspNetCore.Identity;
using CalveFen.Auth.Application.Interfaces;
using CalveFen.Auth.Data.Interfaces;
using CalveFen.Auth.Domain.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalveFen.Auth.Application.Services
{
    public class RolesService : IRolesService
    {
        private readonly UserManager<User> _userManager;
        private readonly IUsersRepository _usersRepository;
        private readonly RoleManager<IdentityRole> _roleManager;

        public RolesService(UserManager<User> userManager, RoleManager<IdentityRole> roleManager, IUsersRepository usersRepository)
        {
            _userManager = userManager;
            _roleManager = roleManager;
            _usersRepository = usersRepository;
        }

        /// <summary>
        /// Failures such as a duplicate role name come back in the returned IdentityResult rather
        /// than as an exception.
        /// </summary>
        public IdentityResult CreateRole(string name)
        {
            var role = new IdentityRole
            {
                Name = name
            };

            return _roleManager.CreateAsync(role).Result;
        }

        public string[] GetUserRoles(User user)
        {
            return _userManager.GetRolesAsync(user).Result.ToArray();
        }

        public void AddUserToRole(User user, string roleName)
        {
            IdentityResult result = _userManager.AddToRoleAsync(user, roleName).Result;
            if (!result.Succeeded)
            {
                throw new System.Exception("Failed to add user to role");
            }
            // The role is looked up by name to get the Id that the permission grant is keyed on.
            var role = _usersRepository.GetRoleByName(roleName);
            _usersRepository.GrantRolePermissions(user.Id, role.Id);
        }
        public void ExcludeUserOfRole(User user, string roleName)
        {
            IdentityResult result = _userManager.RemoveFromRolesAsync(user, new[] { roleName }).Result;
            if (!result.Succeeded)
            {
                throw new System.Exception("Failed to exclude user from role");
            }
            // Mirrors AddUserToRole: membership is removed first, then the role's permissions are
            // denied to the user.
            var role = _usersRepository.GetRoleByName(roleName);
            _usersRepository.DenyRolePermissions(user.Id, role.Id);
        }

        public IList<IdentityRole> GetRoles()
        {
            return _usersRepository.GetRoles();
        }

        /// <summary>
        /// Only the name is taken from the argument; the role is reloaded by Id, so other
        /// properties of the passed object are ignored. An unsuccessful update throws.
        /// </summary>
        public async Task UpdateRole(IdentityRole _role)
        {
            var role = await _roleManager.FindByIdAsync(_role.Id);
            await _roleManager.SetRoleNameAsync(role, _role.Name);
            IdentityResult result = await _roleManager.UpdateAsync(role);
            if (!result.Succeeded)
            {
                throw new System.Exception("Failed to update role");
            }
        }
    }
}
