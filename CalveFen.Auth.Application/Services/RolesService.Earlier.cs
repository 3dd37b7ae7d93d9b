/*
 * Wraps ASP.NET Core Identity's RoleManager and UserManager to manage roles and user membership,
 * blocking on most async calls with .Result. In AddUserToRole, ExcludeUserOfRole and UpdateRole,
 * Identity failures become a UserFriendlyException built from the result's errors. Removing a
 * user's last role puts them in the BasicUser role by reusing AddUserToRole.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Logging;
using CalveFen.Auth.Application.Exceptions;
using CalveFen.Auth.Application.Interfaces;
using CalveFen.Auth.Domain.Interfaces;
using CalveFen.Auth.Domain.Models.Authentication;
using CalveFen.Auth.Domain.Utilities;
using CalveFen.Auth.Infra.Contexts;
using Core.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace CalveFen.Auth.Application.Services
{
    public partial class RolesService : IRolesService
    {
        /// <summary>
        /// Unlike the other methods, a failed create is not thrown but returned for the caller to
        /// inspect.
        /// </summary>
        public IdentityResult CreateRole(string name)
        {
            var role = new IdentityRole { Name = name };

            var result = this._roleManager.CreateAsync(role).Result;

            return result;
        }

        public string[] GetUserRoles(Domain.Models.User user)
        {
            return this._userManager.GetRolesAsync(user).Result.ToArray();
        }

        public void AddUserToRole(Domain.Models.User user, string roleName)
        {
            var role = this._roleManager.FindByNameAsync(roleName).Result;
            var userRole = this._userManager.AddToRoleAsync(user, roleName).Result;

            if (!userRole.Succeeded)
            {
                var errors = userRole.GetErrors();

                throw new UserFriendlyException(errors);
            }
        }

        public void ExcludeUserOfRole(Domain.Models.User user, string roleName)
        {
            var role = this._roleManager.FindByNameAsync(roleName).Result;
            var userRole = this._userManager.RemoveFromRoleAsync(user, roleName).Result;

            if (!userRole.Succeeded)
            {
                var errors = userRole.GetErrors();

                throw new UserFriendlyException(errors);
            }

            // If the user is not on any role, they will be added to BasicUser default role
            if(this._userManager.GetRolesAsync(user).Result.Count == 0)
            {
                // The role count is read again after removal, and when it is zero the add goes
                // through AddUserToRole, so a failure there also surfaces as a
                // UserFriendlyException.
                this.AddUserToRole(user, "BasicUser");
            }

        }

        /// <summary>
        /// Copies only Id and Name of each role into new IdentityRole objects, so the returned list
        /// carries no other role fields and edits to it do not touch the role manager's entities.
        /// </summary>
        public IList<IdentityRole> GetRoles()
        {
            IList<IdentityRole> result = new List<IdentityRole>();

            var resultId = this._roleManager.Roles;

            foreach (IdentityRole role in resultId)
            {
                IdentityRole r = new IdentityRole
                {
                    Id = role.Id,
                    Name = role.Name
                };

                result.Add(r);
            }

            return result;
        }

        public async Task UpdateRole(IdentityRole _role)
        {
            // An unknown role id is ignored silently; only a found role is renamed, and a failed
            // update throws.
            IdentityRole role = await this._roleManager.FindByIdAsync(_role.Id);

            if (role != null)
            {
                role.Name = _role.Name;

                var result = this._roleManager.UpdateAsync(role).Result;

                if (!result.Succeeded)
                {
                    throw new UserFriendlyException(result.GetErrors());
                }
            }
        }
    }
}
