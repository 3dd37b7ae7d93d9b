/*
 * Permissions and their grants to users and roles, read flat, per user or role, or grouped by
 * PermissionGroup.
 */
using CalveFen.Auth.Domain.Models;

namespace CalveFen.Auth.Data.Interfaces;

public interface IPermissionsRepository
{
    IEnumerable<Permission> GetAll();
    Permission Create(Permission permission);
    Dictionary<PermissionGroup, List<Permission>> GetAllGrouped();
    /// <summary>
    /// A grant is a UserPermissions row, keyed in AuthContext by the user and permission pair.
    /// </summary>
    void GrantUserPermission(UserPermissions userPermission);
    IEnumerable<Permission> GetForUser(string userId, PermissionGroup? group);
    void AddRolePermission(int permissionId, string roleId);
    void RemoveRolePermission(int permissionId, string roleId);
    Dictionary<PermissionGroup, List<Permission>> GetByRoleGrouped(string roleId);
    void AddPermissionGroupToRole(string roleId, PermissionGroup group);
    void RemovePermissionGroupToRole(string roleId, PermissionGroup group);
    bool CheckPermission(PermissionGroup group, string code);
    Permission Delete(int id);
}
