/*
 * Declares role operations: creating, listing and renaming roles, reading a user's role names, and
 * adding or removing a user's membership together with that role's permissions.
 */
using Microsoft.AspNetCore.Identity;
using CalveFen.Auth.Domain.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalveFen.Auth.Application.Interfaces
{
    public interface IRolesService
    {
        IdentityResult CreateRole(string name);
        string[] GetUserRoles(User user);
        void AddUserToRole(User user, string role);
        void ExcludeUserOfRole(User user, string role);
        IList<IdentityRole> GetRoles();
        Task UpdateRole(IdentityRole role);
    }
}
