/*
 * Manages Permission rows and their links to roles directly through the shared _dbContext. Each
 * writing method saves before returning. The grouped views start from a dictionary holding an
 * empty list for every PermissionGroup value, so callers get every group as a key even when it has
 * no permissions. Links to roles are RolePermission rows. Create reuses AddRolePermission for the
 * new permission, which saves once per role after the permission itself was saved.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using CalveFen.Auth.Application.Exceptions;
using CalveFen.Auth.Application.Interfaces;
using CalveFen.Auth.Domain.Interfaces;
using CalveFen.Auth.Domain.Models;
using CalveFen.Auth.Domain.Utilities;
using CalveFen.Auth.Infra.Contexts;
using Core.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalveFen.Auth.Application.Services
{
    public partial class PermissionsService : IPermissionsService
    {
        public IEnumerable<Domain.Models.Permission> GetAll()
        {
            return this._dbContext.Permissions.ToList();
        }

        /// <summary>
        /// Returns null instead of throwing when no permission has the given key, so callers must
        /// check the result.
        /// </summary>
        public Domain.Models.Permission Delete(int id)
        {
            var permission = this._dbContext.Permissions.Find(id);

            if (permission == null)
            {
                return null;
            }

            this._dbContext.Permissions.Remove(permission);
            this._dbContext.SaveChanges();

            return permission;
        }

        /// <summary>
        /// The input is mapped onto a fresh Permission, so the object added and returned is the new
        /// one, and validation runs before any database access.
        /// </summary>
        public async Task<Domain.Models.Permission> Create(Domain.Models.Permission _permission, bool grantToAll, IdentityRole[] roles)
        {
            var permission = _permission.MapTo(new Domain.Models.Permission());

            permission.Validate();

            // Codes must be unique: a second permission with the same Code is rejected with a
            // UserFriendlyException before anything is added.
            var exists = await this._dbContext.Permissions.FirstOrDefaultAsync(x => x.Code == permission.Code);

            if (exists != null)
            {
                throw new UserFriendlyException(string.Format("Já existe uma permissão com o código {0}", permission.Code));
            }

            this._dbContext.Permissions.Add(permission);
 
            // The permission is saved before any role link is written, so permission.Id is read
            // after the insert; a failure while linking leaves the permission saved.
            var result = await this._dbContext.SaveChangesAsync();

            // With grantToAll false the roles array is not read; with it true, each role gets its
            // own AddRolePermission call and SaveChanges.
            if (grantToAll)
            {
                foreach (var role in roles)
                {
                    this.AddRolePermission(permission.Id, role.Id);
                }
            }

            return permission;
        }

        /// <summary>
        /// Only checks that a permission with this group and code exists in the permission table,
        /// consulting no user or role links, and throws a UserFriendlyException naming groupName
        /// when none matches.
        /// </summary>
        public void CheckPermission(PermissionGroup group, string code, string groupName)
        {
            var permission = this._dbContext.Permissions.FirstOrDefault(p => p.Group == group && p.Code == code);

            if (permission == null)
            {
                throw new UserFriendlyException($"Usuário não possui acesso: {groupName}");
            }
        }

        public Dictionary<PermissionGroup, List<Domain.Models.Permission>> GetAllGrouped()
        {
            var dictionary = new Dictionary<PermissionGroup, List<Domain.Models.Permission>>();

            foreach (PermissionGroup group in Enum.GetValues(typeof(PermissionGroup)))
            {
                dictionary.Add(group, new List<Domain.Models.Permission>());
            }

            var permissions = this.GetAll();

            foreach (var permission in permissions)
            {
                // Each permission lands in the list of its Group; groups with no permissions keep
                // the empty list added above.
                dictionary[permission.Group].Add(permission);
            }

            return dictionary;
        }

        /// <summary>
        /// Returns only permissions granted directly to the user through UserPermissions; a null
        /// group returns them all, otherwise the group's int value is compared with the stored
        /// GroupInt.
        /// </summary>
        public IEnumerable<Domain.Models.Permission> GetForUser(string userId, PermissionGroup? group)
        {
            var query =
                from up in this._dbContext.UserPermissions
                join p in this._dbContext.Permissions on up.PermissionId equals p.Id
                where up.UserId == userId
                    && (@group == null || (int)@group == p.GroupInt)
                select p;

            return query.ToList();
        }

        public void AddRolePermission(int permissionId, string roleId)
        {
            this._dbContext.RolePermissions.Add(new Domain.Models.RolePermission {
                RoleId = roleId,
                PermissionId = permissionId
            });

            this._dbContext.SaveChanges();
        }

        public void RemoveRolePermission(int permissionId, string roleId)
        {
            // First throws InvalidOperationException when the role does not hold the permission,
            // unlike Delete, which returns null.
            var rolePermission = this._dbContext.RolePermissions.First(rp => rp.RoleId == roleId && rp.PermissionId == permissionId);

            this._dbContext.RolePermissions.Remove(rolePermission);
            this._dbContext.SaveChanges();
        }

        public Dictionary<PermissionGroup, List<Domain.Models.Permission>> GetByRoleGrouped(string id)
        {
            var dictionary = new Dictionary<PermissionGroup, List<Domain.Models.Permission>>();

            foreach (PermissionGroup group in Enum.GetValues(typeof(PermissionGroup)))
            {
                dictionary.Add(group, new List<Domain.Models.Permission>());
            }

            // Same join as GetForUser but over RolePermissions, so only permissions linked to role
            // id are bucketed.
            var query =
                from rp in this._dbContext.RolePermissions
                join p in this._dbContext.Permissions on rp.PermissionId equals p.Id
                where rp.RoleId == id
                select p;

            var permissions = query.ToList();

            foreach (var permission in permissions)
            {
                dictionary[permission.Group].Add(permission);
            }

            return dictionary;
        }

        public void AddPermissionGroupToRole(string roleId, PermissionGroup group)
        {
            // Every permission whose GroupInt equals the group's numeric value gets a
            // RolePermission for the role, all saved in one SaveChanges.
            var permissions = this._dbContext.Permissions.Where(p => (int)group == p.GroupInt);

            foreach (var permission in permissions)
            {
                this._dbContext.RolePermissions.Add(new Domain.Models.RolePermission {
                    RoleId = roleId,
                    PermissionId = permission.Id
                });
            }

            this._dbContext.SaveChanges();
        }

        public void RemovePermissionGroupToRole(string roleId, PermissionGroup group)
        {
            // Selects the role's link rows rather than the permissions, so RemoveRange deletes
            // only the links and leaves the permissions in place; no match removes nothing.
            var query =
                from rp in this._dbContext.RolePermissions
                join p in this._dbContext.Permissions on rp.PermissionId equals p.Id
                where rp.RoleId == roleId
                    && (int)@group == p.GroupInt
                select rp;

            var permissions = query.ToList();

            this._dbContext.RolePermissions.RemoveRange(permissions);
            this._dbContext.SaveChanges();
        }
    }
}
