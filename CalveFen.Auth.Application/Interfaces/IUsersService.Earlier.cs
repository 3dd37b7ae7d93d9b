/*
 * Declares the user operations UsersService implements: password checks, user CRUD through
 * Identity, refresh-token storage, and per-user permission and region links.
 */
using Microsoft.AspNetCore.Identity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalveFen.Auth.Application.Interfaces
{
    public interface IUsersService
    {
        Domain.Models.User Authenticate(string username, string password);

        IEnumerable<Domain.Models.User> GetAll();

        Domain.Models.User GetById(string id);

        Domain.Models.User GetByUsername(string loginModelUsername);

        Task<IdentityResult> Create(Domain.Models.User user);

        Task<IdentityResult> Update(string id, Domain.Models.User user, string password);

        void Delete(string id);

        /// <summary>
        /// A non-null old token makes the implementation delete every stored token for the new
        /// token's user before adding the new one.
        /// </summary>
        void SaveRefreshToken(Domain.Models.RefreshToken refreshToken, Domain.Models.RefreshToken old);

        Domain.Models.RefreshToken GetLastRefreshToken(string userId, string connectionId);

        Task<IdentityResult> UpdatePassword(string userId, string old, string newPassword);

        void GrantUserPermission(string id, int permissionId);

        void DenyUserPermission(string id, int permissionId);

        void GrantAllPermissions(string id);

        /// <summary>
        /// Region links are stored per user, and AddUserRegion saves the region id together with
        /// its name.
        /// </summary>
        IEnumerable<Domain.Models.UserRegion> GetUserRegions(string userId);
        Task AddUserRegion(string userId, int regionId, string region);
        void DenyUserRegion(string id, int regionId);

    }
}
