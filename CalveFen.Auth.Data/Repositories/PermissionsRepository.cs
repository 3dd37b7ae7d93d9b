/*
 * Entity Framework repository over permissions, role-permission links and per-user grants. Role
 * changes fan out to users: adding a permission or group to a role also adds a user-permission row
 * for each user currently in that role, and removing takes those rows away. User-permission rows
 * therefore hold both role-derived and direct grants with nothing marking which is which. Each
 * write method stages its changes on the shared context and saves them in a single SaveChanges
 * call at its end.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Identity;
using CalveFen.Auth.Data.Contexts;
using CalveFen.Auth.Data.Interfaces;
using CalveFen.Auth.Domain.Models;

namespace CalveFen.Auth.Data.Repositories
{
    public class PermissionsRepository(AuthContext ctx) : IPermissionsRepository
    {
        private readonly AuthContext _ctx = ctx;

        public IEnumerable<Permission> GetAll()
        {
            // The set is returned without being materialised, so each enumeration queries the
            // database again and further LINQ by callers runs in memory.
            return _ctx.Permissions;
        }

        public Permission Create(Permission permission)
        {
            _ctx.Permissions.Add(permission);
            _ctx.SaveChanges();

            return permission;
        }

        public Dictionary<PermissionGroup, List<Permission>> GetAllGrouped()
        {
            // AsEnumerable loads every permission and groups on the client; a group with no
            // permissions does not appear as a key.
            return _ctx.Permissions.AsEnumerable()
                .GroupBy(p => p.Group)
                .ToDictionary(g => g.Key, g => g.ToList());
        }

        public void GrantUserPermission(UserPermissions userPermission)
        {
            _ctx.UserPermissions.Add(userPermission);
            _ctx.SaveChanges();
        }

        /// <summary>
        /// A null group returns the user's permissions from all groups.
        /// </summary>
        public IEnumerable<Permission> GetForUser(string userId, PermissionGroup? group)
        {
            var query = _ctx.UserPermissions
                .Include(up => up.User)
                .Include(up => up.Permission)
                .Where(up => up.UserId == userId);

            if (group.HasValue)
            {
                query = query.Where(up => (int?)up.Permission.Group == (int?)group);
            }

            // The query is deferred and runs only when enumerated, so the context must still be
            // alive then.
            return query.Select(up => up.Permission);
        }

        public void AddRolePermission(int permissionId, string roleId)
        {
            _ctx.PermissionsRoles.Add(new PermissionsRoles()
            {
                PermissionId = permissionId,
                RoleId = roleId,
            });

            // The role's users are read into a list first, so the Any queries inside the loop run
            // after this query has finished.
            List<IdentityUserRole<string>> roleUsers = [.. _ctx.UserRoles.Where(ur => ur.RoleId == roleId)];
            foreach (var roleUser in roleUsers)
            {
                // Any checks only saved rows, so a grant the user already holds directly is not
                // added again.
                var alreadyGranted = _ctx.UserPermissions.Any(rp => rp.PermissionId == permissionId && rp.UserId == roleUser.UserId);

                if (!alreadyGranted)
                {
                    _ctx.UserPermissions.Add(new UserPermissions()
                    {
                        PermissionId = permissionId,
                        UserId = roleUser.UserId,
                    });
                }
            }

            _ctx.SaveChanges();
        }

        public void RemoveRolePermission(int permissionId, string roleId)
        {
            // Remove on a new instance marks the row with these key values as deleted without
            // loading it; if no such row exists, SaveChanges affects no rows and EF Core raises a
            // concurrency exception.
            _ctx.PermissionsRoles.Remove(new PermissionsRoles()
            {
                PermissionId = permissionId,
                RoleId = roleId,
            });

            List<IdentityUserRole<string>> roleUsers = [.. _ctx.UserRoles.Where(ur => ur.RoleId == roleId)];
            foreach (var roleUser in roleUsers.Where(roleUser =>
                _ctx.UserPermissions.Any(up => up.PermissionId == permissionId && up.UserId == roleUser.UserId)))
            {
                // Every user in the role who holds the permission loses it, including users who were
                // also granted it on their own.
                _ctx.UserPermissions.Remove(new UserPermissions()
                {
                    PermissionId = permissionId,
                    UserId = roleUser.UserId,
                });
            }

            _ctx.SaveChanges();
        }

        public Dictionary<PermissionGroup, List<Permission>> GetByRoleGrouped(string roleId)
        {
            // Only permissions linked to this role are grouped, in memory after loading, as in
            // GetAllGrouped.
            return _ctx.PermissionsRoles.Where(rp => rp.RoleId == roleId).Include(rp => rp.Permission)
                .Select(rp => rp.Permission).AsEnumerable().GroupBy(p => p.Group)
                .ToDictionary(g => g.Key, g => g.ToList());
        }

        public void AddPermissionGroupToRole(string roleId, PermissionGroup group)
        {
            // Example: a group of 3 permissions and a role with 2 users stages up to 3 role links
            // and 6 user grants, skipping pairs already saved.
            var permissions = _ctx.Permissions.Where(p => p.Group == group).ToList();
            List<IdentityUserRole<string>> roleUsers = [.. _ctx.UserRoles.Where(ur => ur.RoleId == roleId)];

            foreach (var permission in permissions)
            {
                var alreadyGrantedRole = _ctx.PermissionsRoles.Any(rp => rp.PermissionId == permission.Id && rp.RoleId == roleId);

                if (!alreadyGrantedRole)
                {
                    _ctx.PermissionsRoles.Add(new PermissionsRoles()
                    {
                        PermissionId = permission.Id,
                        RoleId = roleId,
                    });
                }

                foreach (var roleUser in roleUsers)
                {
                    var alreadyGrantedUser = _ctx.UserPermissions.Any(rp => rp.PermissionId == permission.Id && rp.UserId == roleUser.UserId);

                    if (!alreadyGrantedUser)
                    {
                        _ctx.UserPermissions.Add(new UserPermissions()
                        {
                            PermissionId = permission.Id,
                            UserId = roleUser.UserId,
                        });
                    }
                }
            }

            _ctx.SaveChanges();
        }

        public void RemovePermissionGroupToRole(string roleId, PermissionGroup group)
        {
            var permissions = _ctx.Permissions.Where(p => p.Group == group).ToList();
            List<IdentityUserRole<string>> roleUsers = [.. _ctx.UserRoles.Where(ur => ur.RoleId == roleId)];

            foreach (var permission in permissions)
            {
                // Permissions in the group that the role lacks are skipped, so users keep any
                // direct grants of them.
                if (!_ctx.PermissionsRoles.Any(pr => pr.PermissionId == permission.Id && pr.RoleId == roleId))
                    continue;

                _ctx.PermissionsRoles.Remove(new PermissionsRoles()
                {
                    PermissionId = permission.Id,
                    RoleId = roleId,
                });

                // Only users who hold the grant are stubbed for removal, so SaveChanges finds a
                // row for each delete.
                foreach (var roleUser in roleUsers.Where(roleUser =>
                    _ctx.UserPermissions.Any(up => up.PermissionId == permission.Id && up.UserId == roleUser.UserId)))
                {
                    _ctx.UserPermissions.Remove(new UserPermissions()
                    {
                        PermissionId = permission.Id,
                        UserId = roleUser.UserId,
                    });
                }
            }

            _ctx.SaveChanges();
        }

        public bool CheckPermission(PermissionGroup group, string code)
        {
            // Both sides are lowercased, so the code matches regardless of case; this checks that
            // the permission exists, not that anyone holds it.
            return _ctx.Permissions.Any(p => p.Group == group && p.Code.ToLower() == code.ToLower());
        }

        public Permission Delete(int id)
        {
            // First throws InvalidOperationException when no permission has this id; the removed
            // entity is returned.
            var per = _ctx.Permissions.First(p => p.Id == id);
            _ctx.Permissions.Remove(per);
            _ctx.SaveChanges();

            return per;
        }
    }
}
