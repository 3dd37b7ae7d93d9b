/*
 * Declares the permission operations callers use: listing and grouping permissions, creating one
 * with its initial grants, linking single permissions or whole groups to roles, and reporting a
 * missing permission.
 */
using Microsoft.AspNetCore.Identity;
using CalveFen.Auth.Domain.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalveFen.Auth.Application.Interfaces
{

    public interface IPermissionsService
    {
        IEnumerable<Permission> GetAll();
        Permission Delete(int id);
        Dictionary<PermissionGroup, List<Permission>> GetAllGrouped();
        IEnumerable<Permission> GetForUser(string userId,  PermissionGroup? group = null);
        void AddRolePermission(int permissionId, string roleId);
        void RemoveRolePermission(int permissionId, string roleId);
        Dictionary<PermissionGroup, List<Permission>> GetByRoleGrouped(string id);
        void AddPermissionGroupToRole(string roleId, PermissionGroup group);
        void RemovePermissionGroupToRole(string roleId, PermissionGroup group);
        /// <summary>
        /// When permissionParamsGrantToAll is true the roles array is never read; otherwise its
        /// Length is read, so it must not be null.
        /// </summary>
        Task<Permission> Create(Permission permission, bool permissionParamsGrantToAll, IdentityRole[] permissionParamsRoles);
        void CheckPermission(PermissionGroup group, string code, string groupName);
    }
}
