/*
 * Declares the user account contract: authentication, lookup, creation and update through
 * Identity, deletion, refresh-token storage, password change, and granting or denying permissions
 * and regions per user.
 */
using Microsoft.AspNetCore.Identity;
using CalveFen.Auth.Domain.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalveFen.Auth.Application.Interfaces
{
    public interface IUsersService
    {
        User Authenticate(string username, string password);
        IEnumerable<User> GetAll();
        User GetById(string id);
        User GetByUsername(string loginModelUsername);
        Task<IdentityResult> Create(User user);
        /// <summary>
        /// A null or empty password leaves the stored hash unchanged; any other value replaces it.
        /// </summary>
        Task<IdentityResult> Update(string id, User user, string password = null);
        void Delete(string id);
        void SaveRefreshToken(RefreshToken refreshToken, RefreshToken old);
        RefreshToken GetLastRefreshToken(string userId, string connectionId);
        Task<IdentityResult> UpdatePassword(string userId, string old, string newPassword);
        void GrantUserPermission(string id, int permissionId);
        void DenyUserPermission(string id, int permissionId);
        void GrantAllPermissions(string id);

        IEnumerable<UserRegion> GetUserRegions(string userId);
        /// <summary>
        /// Adding a region the user already holds, matched by regionId, does nothing.
        /// </summary>
        Task AddUserRegion(string userId, int regionId, string region);
        void DenyUserRegion(string id, int regionId);
    }
}
