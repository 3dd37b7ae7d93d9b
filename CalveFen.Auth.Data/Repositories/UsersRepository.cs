/*
 * Reads users, roles and refresh tokens, and keeps per-user permission and region rows, using an
 * Entity Framework context and an Identity role manager. GetRoles and GetRoleById go through the
 * role manager, while GetRoleByName and GetRolesUsers query the context directly. Most write
 * methods stage their changes and end with one save, so each method's rows are stored together.
 */
using CalveFen.Auth.Data.Contexts;
using CalveFen.Auth.Data.Interfaces;
using CalveFen.Auth.Domain.Models;

using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;

namespace CalveFen.Auth.Data.Repositories;

public class UsersRepository : IUsersRepository
{
    private readonly AuthContext _ctx;
    private RoleManager<IdentityRole> _roleManager;

    public UsersRepository(AuthContext ctx, RoleManager<IdentityRole> roleManager)
    {
        _ctx = ctx;
        _roleManager = roleManager;
    }

    public IEnumerable<User> GetAll()
    {
        // The query is returned unexecuted, so the sort by last name, then first name, runs when
        // the caller enumerates it.
        return _ctx.Users.OrderBy(u => u.Lastname).ThenBy(u => u.Firstname);
    }

    public void DeleteUser(User user)
    {
        _ctx.Remove(user);
        _ctx.SaveChanges();
    }

    public IList<IdentityRole> GetRoles()
    {
        // This returns every role except the one named SuperAdmin, loaded into a list at once.
        return _roleManager.Roles.Where(r => r.Name != "SuperAdmin").ToList();
    }

    public IdentityRole? GetRoleById(string id)
    {
        return _roleManager.Roles.FirstOrDefault(r => r.Id == id);
    }

    public string? GetLastUsername(string username)
    {
        // This returns the greatest stored user name that starts with the upper-cased prefix. For
        // example, "smith" with SMITH1 and SMITH2 stored gives SMITH2, and it gives null when no
        // name matches.
        return _ctx.Users
            .Select(u => u.UserName)
            .OrderByDescending(s => s)
            .FirstOrDefault(s => s.StartsWith(username.ToUpper()));
    }

    public void SaveRefreshToken(RefreshToken refreshToken, RefreshToken? old)
    {
        // The old token's Used flag is saved in the same call, so GetLastRefreshToken, which skips
        // used tokens, won't return it again.
        if (old != null)
            old.Used = true;
        _ctx.RefreshTokens.Add(refreshToken);
        _ctx.SaveChanges();
    }

    public RefreshToken? GetLastRefreshToken(string userId, string connectionId)
    {
        // A token matches only if it belongs to this user and connection, is unused, and expires
        // after the current local time. The method returns null when no token matches.
        return _ctx.RefreshTokens.FirstOrDefault(rt =>
            rt.UserId == userId && rt.ConnectionId == connectionId && DateTime.Now < rt.ExpirationDate && !rt.Used);
    }

    public void GrantUserPermission(string id, int permissionId)
    {
        _ctx.UserPermissions.Add(new UserPermissions() { UserId = id, PermissionId = permissionId });
        _ctx.SaveChanges();
    }

    public void GrantRolePermissions(string userId, string roleId)
    {
        List<PermissionsRoles> rolePermissions = _ctx.PermissionsRoles.Where(rp => rp.RoleId == roleId).ToList();

        foreach (PermissionsRoles rolePermission in rolePermissions)
        {
            // Permissions the user already holds in the database are skipped, and the new rows are
            // saved together after the loop.
            if (!_ctx.UserPermissions.AsNoTracking().Any(up =>
                    up.UserId == userId && up.PermissionId == rolePermission.PermissionId))
                _ctx.UserPermissions.Add(new UserPermissions()
                {
                    UserId = userId,
                    PermissionId = rolePermission.PermissionId
                });
        }

        _ctx.SaveChanges();
    }

    /// <summary>
    /// Removes rows built from the key alone, without loading them first, one per permission of the
    /// role that the user holds.
    /// </summary>
    public void DenyRolePermissions(string userId, string roleId)
    {
        List<PermissionsRoles> rolePermissions = _ctx.PermissionsRoles.Where(rp => rp.RoleId == roleId).ToList();

        foreach (PermissionsRoles rolePermission in rolePermissions)
        {
            // Permissions the user lacks are skipped, because removing a row that isn't stored
            // would make SaveChanges throw a concurrency exception.
            if (!_ctx.UserPermissions.AsNoTracking().Any(up =>
                    up.UserId == userId && up.PermissionId == rolePermission.PermissionId))
                continue;
            _ctx.UserPermissions.Remove(new UserPermissions()
            {
                UserId = userId,
                PermissionId = rolePermission.PermissionId
            });
        }

        _ctx.SaveChanges();
    }

    public void GrantAllPermissions(string id)
    {
        // ToList finishes reading all permissions before the per-permission existence queries run.
        foreach (var permission in _ctx.Permissions.ToList())
        {
            if (!_ctx.UserPermissions.AsNoTracking().Any(up => up.UserId == id && up.PermissionId == permission.Id)) _ctx.UserPermissions.Add(new UserPermissions()
            {
                UserId = id,
                PermissionId = permission.Id
            });

        }

        _ctx.SaveChanges();
    }

    public void GrantAllAdminPermissions(string userId)
    {
        var permissions = _ctx.Permissions;
        foreach (var p in permissions)
        {
            // This adds one row for every permission, with no check against rows the user already
            // holds.
            _ctx.UserPermissions.Add(new UserPermissions()
            {
                UserId = userId,
                PermissionId = p.Id
            });
        }

        _ctx.SaveChanges();
    }

    public IEnumerable<IdentityUserRole<string>> GetRolesUsers(IdentityRole[] roles)
    {

        var rolesIds = roles.Select(r => r.Id);
        // Contains over the id list becomes an IN filter on the role ids, and the result stays an
        // unexecuted query.
        return _ctx.UserRoles.Where(roleUser => rolesIds.Contains(roleUser.RoleId));
    }

    public IdentityRole GetRoleByName(string role)
    {
        // First throws when no role has this name, unlike GetRoleById, which returns null.
        return _ctx.Roles.First(r => r.Name == role);
    }

    public void DenyUserPermission(string id, int permissionId)
    {
        // First throws if the user lacks this permission, so nothing is removed or saved.
        var userPermission = _ctx.UserPermissions.First(up => up.UserId == id && up.PermissionId == permissionId);
        _ctx.UserPermissions.Remove(userPermission);
        _ctx.SaveChanges();
    }

    public IEnumerable<UserRegion> GetUserRegions(string userId)
    {
        return _ctx.UserRegions.Where(ud => ud.UserId == userId);
    }

    public async Task AddUserRegion(string userId, int regionId, string region)
    {
        _ctx.UserRegions.Add(new UserRegion() { UserId = userId, Region = region, RegionId = regionId });
        await _ctx.SaveChangesAsync();
    }
    
    public void DenyUserRegion(string id, int regionId)
    {
        // Every matching row is removed, and when none match the save changes nothing.
        _ctx.UserRegions.RemoveRange(_ctx.UserRegions.Where(ur => ur.UserId == id && ur.RegionId == regionId));
        _ctx.SaveChanges();
    }
}
