/*
 * Data access for users, roles, refresh tokens, permission grants and region access in the Auth
 * database.
 */
using CalveFen.Auth.Domain.Models;
using Microsoft.AspNetCore.Identity;

namespace CalveFen.Auth.Data.Interfaces;

public interface IUsersRepository
{
    IEnumerable<User> GetAll();
    void DeleteUser(User user);
    IList<IdentityRole> GetRoles();
    IdentityRole? GetRoleById(string id);
    string? GetLastUsername(string username);
    /// <summary>
    /// AccountService passes as old what GetLastRefreshToken returned for the same user and
    /// connection, or null when there was none.
    /// </summary>
    void SaveRefreshToken(RefreshToken refreshToken, RefreshToken? old);
    /// <summary>
    /// AccountService exchanges a refresh token only when it equals the one returned here.
    /// </summary>
    RefreshToken? GetLastRefreshToken(string userId, string connectionId);
    void GrantUserPermission(string id, int permissionId);
    void GrantRolePermissions(string userId, string roleId);
    void DenyRolePermissions(string userId, string roleId);
    void GrantAllPermissions(string id);
    void GrantAllAdminPermissions(string userId);
    IEnumerable<IdentityUserRole<string>> GetRolesUsers(IdentityRole[] roles);
    IdentityRole GetRoleByName(string role);
    void DenyUserPermission(string id, int permissionId);
    IEnumerable<UserRegion> GetUserRegions(string userId);
    Task AddUserRegion(string userId, int regionId, string region);
    void DenyUserRegion(string id, int regionId);
}
