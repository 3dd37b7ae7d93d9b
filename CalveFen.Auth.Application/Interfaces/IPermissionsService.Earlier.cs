/*
 * Declares the permission operations that PermissionsService implements. These cover listing,
 * creating and deleting permission records, grouping them by PermissionGroup, and linking them to
 * roles one at a time or a whole group at once.
 */
using CalveFen.Auth.Domain.Models;
using Microsoft.AspNetCore.Identity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalveFen.Auth.Application.Interfaces
{
    public interface IPermissionsService
    {
        IEnumerable<Domain.Models.Permission> GetAll();

        Domain.Models.Permission Delete(int id);

        /// <summary>
        /// When the flag is true, the implementation saves the new permission first and then grants
        /// it to every role in the array.
        /// </summary>
        Task<Domain.Models.Permission> Create(Domain.Models.Permission permission, bool permissionParamsGrantToAll, IdentityRole[] permissionParamsRoles);

        void CheckPermission(PermissionGroup group, string code, string groupName);

        Dictionary<PermissionGroup, List<Domain.Models.Permission>> GetAllGrouped();

        IEnumerable<Domain.Models.Permission> GetForUser(string userId, PermissionGroup? group);

        void AddRolePermission(int permissionId, string roleId);

        void RemoveRolePermission(int permissionId, string roleId);

        Dictionary<PermissionGroup, List<Domain.Models.Permission>> GetByRoleGrouped(string id);

        void AddPermissionGroupToRole(string roleId, PermissionGroup group);

        void RemovePermissionGroupToRole(string roleId, PermissionGroup group);
    }
}
