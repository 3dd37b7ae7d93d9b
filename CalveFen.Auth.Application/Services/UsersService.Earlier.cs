/*
 * Manages users through both the Identity UserManager and the _dbContext directly, covering
 * password checks, CRUD, refresh tokens, and per-user permission and region links. Delete is the
 * longest path. It refuses one protected account and checks a second DispositivoDbContext for an
 * active device. It then removes the user's permission, role, region, profile and device rows
 * before the user row, saving after each group. GetLastRefreshToken picks, per user and
 * connection, the token that expires last.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using CalveFen.Auth.Application.Exceptions;
using CalveFen.Auth.Application.Interfaces;
using CalveFen.Auth.Domain.Interfaces;
using CalveFen.Auth.Domain.Models;
using CalveFen.Auth.Domain.Models.Authentication;
using CalveFen.Auth.Domain.Utilities;
using CalveFen.Auth.Infra.Contexts;
using CalveFen.Auth.Services.Interfaces;
using Core.Helpers;
using Core.Identification.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalveFen.Auth.Application.Services
{
    public partial class UsersService : IUsersService
    {
        /// <summary>
        /// Returns null for every failure (empty input, unknown name, wrong password), so callers
        /// cannot tell which occurred; only a Success verification result is accepted, so any other
        /// result also yields null.
        /// </summary>
        public User Authenticate(string username, string password)
        {
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                return null;
            }

            // SingleOrDefault throws if two users share the exact UserName, rather than picking
            // one.
            var user = this._dbContext.Users.SingleOrDefault(x => x.UserName == username);

            // check if username exists
            if (user == null)
            {
                return null;
            }

            // check if password is correct
            if (this._passwordHasher.VerifyHashedPassword(user, user.PasswordHash, password) != PasswordVerificationResult.Success)
                return null;

            // authentication successful
            return user;
        }

        public IEnumerable<User> GetAll()
        {
            return this._dbContext.Users.ToList();
        }

        public User GetById(string id)
        {
            return this._dbContext.Users.Find(id);
        }

        /// <summary>
        /// Unlike Authenticate, FirstOrDefault here returns the first match instead of throwing on
        /// duplicates.
        /// </summary>
        public User GetByUsername(string loginModelUsername)
        {
            var user =
                this._dbContext.Users
                .FirstOrDefault(u => u.UserName == loginModelUsername);

            return user;
        }

        public async Task<IdentityResult> Create(User user)
        {
            var result = await this._userManager.CreateAsync(user);
            return result;
        }

        /// <summary>
        /// Maps the given fields onto the stored user, derives IsMultiregional from UserRegionId
        /// and saves through UserManager; only if that succeeds is the password replaced.
        /// </summary>
        public async Task<IdentityResult> Update(string id, User userParams, string password)
        {
            var user = this._dbContext.Users.Find(id);

            // map model to entity
            user = userParams.MapTo(user);

            // A UserRegionId of 0 or -1 marks a multiregional user, e.g. -1 gives IsMultiregional
            // true while 3 gives false.
            if (user.UserRegionId == 0 || user.UserRegionId == -1){
                user.IsMultiregional = true;
            }
            else {
                user.IsMultiregional = false;
            }

            var result = await this._userManager.UpdateAsync(user);

            if (!result.Succeeded)
            {
                return result;
            }

            // The password is set through a freshly generated reset token, so the old one is not
            // needed; the reset's result, success or failure, is what is returned.
            string token = await this._userManager.GeneratePasswordResetTokenAsync(user);
            var reset = await this._userManager.ResetPasswordAsync(user, token, password);

            if (!reset.Succeeded)
            {
                return reset;
            }

            return reset;
        }

        public void Delete(string id)
        {
            var user = this._dbContext.Users.Find(id);

            // The account whose normalized name is PORTAL.ADMIN cannot be deleted, and an unknown
            // id falls through and does nothing.
            if (user != null && user.NormalizedUserName == "PORTAL.ADMIN")
            {
                throw new UserFriendlyException("Operação não permitida, favor entrar em contato com o suporte.");
            }
            else
            {
                if (user != null)
                {
                    // Device links live in a separate database read through DispositivoDbContext,
                    // which is disposed when this block ends.
                    var connectionStrings = Configurations.GetConnectionString("ASTRA");
                    using DispositivoDbContext context = new DispositivoDbContext(connectionStrings);

                    var indexDevice = context.UserDevice.FirstOrDefault(p => p.UserId == user.Id);

                    // Only the first device link is inspected. A device with status ATIVO blocks
                    // deletion, while any other status, including a missing device row, removes
                    // that link from the device database.
                    if (indexDevice != null && indexDevice.IndexDevice != null)
                    {

                        if ((indexDevice.IndexDevice != 0) && (indexDevice.IndexDevice != null))
                        {
                            var status = context.Dispositivo.FirstOrDefault(p => p.Id == indexDevice.IndexDevice)?.Status;

                            if (status == "ATIVO")
                            {
                                throw new UserFriendlyException("Operação não permitida, favor remover o dispositivo.");
                            }
                            else
                            {
                                context.UserDevice.Remove(indexDevice);
                                context.SaveChanges();
                            }
                        }
                    }

                    // The user's own rows go in every case that reaches here, an inactive device
                    // included.
                    {

                        //Permission

                        var UserPermissions = this._dbContext.UserPermissions.Where(p => p.UserId == user.Id).ToArray();

                        // Each group here (permissions, roles, regions, profile, device rows) is
                        // removed with its own SaveChanges, so a failure part-way leaves the
                        // earlier groups deleted; an empty group skips its save.
                        if (UserPermissions.ToArray().Count() > 0)
                        {

                            foreach (var obj in UserPermissions)
                            {
                                this._dbContext.UserPermissions.Remove(obj);
                            }
                            this._dbContext.SaveChanges();
                        }

                        //Role

                        var UserRole = this._dbContext.UserRoles.Where(p => p.UserId == user.Id).ToArray();

                        if (UserRole.ToArray().Count() > 0)
                        {
                            foreach (var obj in UserRole)
                            {
                                this._dbContext.UserRoles.Remove(obj);
                            }

                            this._dbContext.SaveChanges();
                        }


                        //Region

                        var UserRegion = this._dbContext.UserRegions.Where(p => p.UserId == user.Id).ToArray();

                        if (UserRegion.ToArray().Count() > 0)
                        {
                            foreach (var obj in UserRegion)
                            {
                                this._dbContext.UserRegions.Remove(obj);
                            }

                            this._dbContext.SaveChanges();
                        }

                        //UserProfile

                        var UserProfile = this._dbContext.UserProfile.Where(p => p.Id == user.Id).ToArray();

                        // Profile rows are matched on their Id equal to the user's Id, not on a
                        // UserId column.
                        if (UserProfile.ToArray().Count() > 0)
                        {
                            foreach (var obj in UserProfile)
                            {
                                this._dbContext.UserProfile.Remove(obj);
                            }

                            this._dbContext.SaveChanges();
                        }

                        //Device

                        var UserDevice = this._dbContext.UserDevice.Where(p => p.UserId == user.Id).ToArray();

                        if (UserDevice.ToArray().Count() > 0)
                        {

                            foreach (var obj in UserDevice)
                            {
                                this._dbContext.UserDevice.Remove(obj);
                            }

                            this._dbContext.SaveChanges();
                        }


                        if (user != null)
                        {
                            // The user row is removed last, after every linked row above has been
                            // saved away.
                            this._dbContext.Users.Remove(user);
                            this._dbContext.SaveChanges();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With old null, earlier tokens are kept and the new one is added. With any old value,
        /// every token for refreshToken's user is deleted first, across all connections, and both
        /// changes go in one SaveChanges.
        /// </summary>
        public void SaveRefreshToken(RefreshToken refreshToken, RefreshToken old)
        {
            if (old != null)
            {
                var refreshTokens = this._dbContext.RefreshTokens.Where(x => x.UserId == refreshToken.UserId).ToList();
                this._dbContext.RefreshTokens.RemoveRange(refreshTokens);
            }

            this._dbContext.RefreshTokens.Add(refreshToken);
            this._dbContext.SaveChanges();
        }

        public RefreshToken GetLastRefreshToken(string userId, string connectionId)
        {
            // Of the tokens for this user and connection, the one with the latest ExpirationDate
            // wins; none gives null.
            return this._dbContext.RefreshTokens
                .Where(rt => rt.UserId == userId && rt.ConnectionId == connectionId)
                .OrderByDescending(rt => rt.ExpirationDate)
                .FirstOrDefault();
        }

        public void GrantUserPermission(string id, int permissionId)
        {
            this._dbContext.UserPermissions.Add(new UserPermission
            {
                UserId = id,
                PermissionId = permissionId
            });

            this._dbContext.SaveChanges();
        }

        public void DenyUserPermission(string id, int permissionId)
        {
            // First throws InvalidOperationException if the user does not hold the permission.
            var userPermission = this._dbContext.UserPermissions.First(up => up.UserId == id && up.PermissionId == permissionId);

            this._dbContext.UserPermissions.Remove(userPermission);
            this._dbContext.SaveChanges();
        }

        public void GrantAllPermissions(string id)
        {
            // Loads all permissions once, then checks and grants one at a time, each grant saved
            // separately.
            var permissions = this._dbContext.Permissions.ToList();

            foreach (var permission in permissions)
            {
                // A permission the user already holds is skipped rather than added again.
                if (this._dbContext.UserPermissions.Any(up => up.UserId == id && up.PermissionId == permission.Id))
                    continue;

                try
                {
                    this.GrantUserPermission(id, permission.Id);
                }
                catch (Exception ex)
                {
                    // The failed grant is dropped from the context, so the next ones can still be saved.
                    this._dbContext.ChangeTracker.Clear();
                    this._logger.LogError(ex, "Ocorreu um erro ao conceder todas as permissões ao usuário");
                }
            }
        }

        public async Task<IdentityResult> UpdatePassword(string userId, string old, string newPassword)
        {
            // The current password must match, and ChangePasswordAsync's IdentityResult is
            // returned unchanged.
            var user = this._dbContext.Users.Find(userId);

            var result = await this._userManager.ChangePasswordAsync(user, old, newPassword);

            return result;
        }

        public IEnumerable<UserRegion> GetUserRegions(string userId)
        {
            var query = from ur in this._dbContext.UserRegions where ur.UserId == userId select ur;

            return query.ToList();
        }

        /// <summary>
        /// Stores both the region id and its name on the new link row and saves asynchronously.
        /// </summary>
        public async Task AddUserRegion(string userId, int regionId, string region)
        {
            this._dbContext.UserRegions.Add(new UserRegion
            {
                UserId = userId,
                RegionId = regionId,
                Region = region
            });

            await this._dbContext.SaveChangesAsync();
        }

        public void DenyUserRegion(string id, int regionId)
        {
            // First throws if the user has no link to this region.
            var userRegion = this._dbContext.UserRegions.First(up => up.UserId == id && up.RegionId == regionId);

            this._dbContext.UserRegions.Remove(userRegion);
            this._dbContext.SaveChanges();
        }
    }
}
