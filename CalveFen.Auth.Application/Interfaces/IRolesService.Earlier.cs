/*
 * Declares the role operations RolesService implements on ASP.NET Core Identity: creating, listing
 * and renaming roles, and adding or removing a user's roles.
 */
using Microsoft.AspNetCore.Identity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalveFen.Auth.Application.Interfaces
{
    public interface IRolesService
    {
        IdentityResult CreateRole(string name);

        string[] GetUserRoles(Domain.Models.User user);

        void AddUserToRole(Domain.Models.User user, string role);

        void ExcludeUserOfRole(Domain.Models.User user, string role);

        IList<IdentityRole> GetRoles();

        Task UpdateRole(IdentityRole role);
    }
}
