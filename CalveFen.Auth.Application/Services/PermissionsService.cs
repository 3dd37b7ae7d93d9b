/*
 * Manages permissions by combining a permissions repository, a users repository for roles and role
 * membership, the Identity user manager and an event bus. Most methods forward straight to the
 * permissions repository. Create stores the permission first so it has an Id, then writes one
 * grant per affected user and one link per affected role. CheckPermission creates nothing and only
 * publishes an admin task event when a group and code pair is absent.
 */
using Microsoft.AspNetCore.Identity;
using CalveFen.Auth.Application.Interfaces;
using CalveFen.Auth.Data.Interfaces;
using CalveFen.Auth.Domain.Events;
using CalveFen.Auth.Domain.Models;
using CalveFen.Core.Bus;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalveFen.Auth.Application.Services
{
    public class PermissionsService : IPermissionsService
    {
        private readonly IPermissionsRepository _permissionsRepository;
        private readonly IUsersRepository _usersRepository;
        private readonly UserManager<User> _userManager;
        private readonly IEventBus _bus;

        public PermissionsService(IPermissionsRepository permissionsRepository, IUsersRepository usersRepository, UserManager<User> userManager, IEventBus bus)
        {
            _permissionsRepository = permissionsRepository;
            _usersRepository = usersRepository;
            _userManager = userManager;
            _bus = bus;
        }

        public IEnumerable<Permission> GetAll()
        {
            return _permissionsRepository.GetAll();
        }

        public Permission Delete(int id)
        {
            return _permissionsRepository.Delete(id);
        }

        /// <summary>
        /// Returns the stored permission, whose Id comes from the repository. Example: grantToAll
        /// false and roles holding A and B: every user the repository returns for A and B gets a
        /// grant, A and B get links, then every SuperAdmin user gets a grant.
        /// </summary>
        public async Task<Permission> Create(Permission _permission, bool grantToAll, IdentityRole[] roles)
        {
            var permission = _permissionsRepository.Create(_permission);
            // This branch returns early and skips the SuperAdmin step; those users are among all
            // users, so they are already granted here.
            if (grantToAll)
            {
                // ToList materializes the user query before the loop issues repository writes.
                var users = _userManager.Users.ToList();
                foreach (var user in users)
                {
                    var userPermission = new UserPermissions
                    {
                        UserId = user.Id,
                        PermissionId = permission.Id
                    };
                    _permissionsRepository.GrantUserPermission(userPermission);
                }
                var allRoles = _usersRepository.GetRoles();
                foreach (var role in allRoles)
                {
                    _permissionsRepository.AddRolePermission(permission.Id, role.Id);
                }
                return permission;
            }

            // With grantToAll false and an empty roles array, only SuperAdmin users end up
            // granted.
            if (roles.Length > 0)
            {
                // Membership of the passed roles is read from the users repository rather than
                // from UserManager.
                var rolesUsers = _usersRepository.GetRolesUsers(roles);
                foreach (var rolesUser in rolesUsers)
                {
                    var userPermission = new UserPermissions
                    {
                        UserId = rolesUser.UserId,
                        PermissionId = permission.Id
                    };
                    _permissionsRepository.GrantUserPermission(userPermission);
                }
                foreach (var role in roles)
                {
                    _permissionsRepository.AddRolePermission(permission.Id, role.Id);
                }
            }
            // always grant superadmins
            var superAdmins = await _userManager.GetUsersInRoleAsync("SuperAdmin");
            foreach (var admin in superAdmins)
            {
                var userPermission = new UserPermissions
                {
                    UserId = admin.Id,
                    PermissionId = permission.Id
                };
                _permissionsRepository.GrantUserPermission(userPermission);
            }


            return permission;
        }

        /// <summary>
        /// Existence is checked by group and code only; groupName appears just in the event text.
        /// Example: an enum member named G and code "Export" give the event a Permission value of
        /// "G-Export".
        /// </summary>
        public void CheckPermission(PermissionGroup group, string code, string groupName)
        {
            var exists = _permissionsRepository.CheckPermission(group, code);
            if(!exists)
            {
                // Nothing is returned and the permission is not created here; the French title and
                // body name the group and code for whoever handles the event.
                _bus.Publish(new AdminTaskRequiredEvent
                {
                    Title = "Permission Manquante",
                    Body = $"Créer une permission dans le groupe \"{groupName}\", Code : \"{code}\"",
                    Permission = group.ToString() + "-" + code,
                });

            }
        }

        public Dictionary<PermissionGroup, List<Permission>> GetAllGrouped()
        {
            return _permissionsRepository.GetAllGrouped();
        }

        /// <summary>
        /// The null default is declared on the interface; a null group is passed to the repository
        /// unchanged.
        /// </summary>
        public IEnumerable<Permission> GetForUser(string userId, PermissionGroup? group)
        {
            return _permissionsRepository.GetForUser(userId, group);
        }

        public void AddRolePermission(int permissionId, string roleId)
        {
            _permissionsRepository.AddRolePermission(permissionId, roleId);
        }

        public void RemoveRolePermission(int permissionId, string roleId)
        {
            _permissionsRepository.RemoveRolePermission(permissionId, roleId);

        }

        public Dictionary<PermissionGroup, List<Permission>> GetByRoleGrouped(string id)
        {
            return _permissionsRepository.GetByRoleGrouped(id);

        }

        /// <summary>
        /// Only the role and group are passed; which permissions of the group are linked or
        /// unlinked is decided by the repository.
        /// </summary>
        public void AddPermissionGroupToRole(string roleId, PermissionGroup group)
        {
            _permissionsRepository.AddPermissionGroupToRole(roleId, group);
        }

        public void RemovePermissionGroupToRole(string roleId, PermissionGroup group)
        {
            _permissionsRepository.RemovePermissionGroupToRole(roleId, group);
        }
    }
}
