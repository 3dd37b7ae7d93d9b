using System;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;
using CalveFen.Auth.API.ViewModels;
using CalveFen.Auth.Application.Interfaces;
using CalveFen.Auth.Domain.Models;
using CalveFen.Infra.Services;

namespace CalveFen.Auth.Application.Services
{
    /// <summary>
    /// Issues an access token with a refresh token for one connection; each issue marks the user's
    /// previous unused refresh token for that connection used, so only the last one can be exchanged.
    /// </summary>
    public class AccountService : IAccountService
    {
        private readonly IUsersService _usersService;
        private readonly IRolesService _rolesService;
        private readonly AuthenticationService _authenticationService;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IConfiguration _configuration;

        public AccountService(IUsersService usersService, IRolesService rolesService,
            AuthenticationService authenticationService, IHttpContextAccessor httpContextAccessor,
            IConfiguration configuration)
        {
            _usersService = usersService;
            _rolesService = rolesService;
            _authenticationService = authenticationService;
            _httpContextAccessor = httpContextAccessor;
            _configuration = configuration;
        }

        /// <summary>
        /// Null when the user name or password is wrong.
        /// </summary>
        public Task<RefreshTokenVM> Authenticate(LoginVM loginModel)
        {
            var user = _usersService.Authenticate(loginModel.Username, loginModel.Password);
            return Task.FromResult(user == null ? null : GenerateToken(user.Id, loginModel.ConnectionId));
        }

        /// <summary>
        /// Null when no user has this id.
        /// </summary>
        public RefreshTokenVM GenerateToken(string userId, string connectionId = null)
        {
            var user = _usersService.GetById(userId);
            if (user == null)
                return null;

            var refreshToken = new RefreshToken
            {
                Token = _authenticationService.GenerateRefreshToken(),
                UserId = user.Id,
                ConnectionId = connectionId,
                // Local time, as UsersRepository.GetLastRefreshToken compares with DateTime.Now.
                ExpirationDate = DateTime.Now.AddDays(_configuration.GetValue("Tokens:RefreshTokenDays", 7))
            };
            _usersService.SaveRefreshToken(refreshToken, _usersService.GetLastRefreshToken(user.Id, connectionId));

            return new RefreshTokenVM
            {
                AccessToken = _authenticationService.GenerateAccessToken(
                    user, _rolesService.GetUserRoles(user), _usersService.GetUserRegions(user.Id)),
                RefreshToken = refreshToken.Token,
                ConnectionId = connectionId
            };
        }

        public Task<IdentityResult> ChangePassword(string oldPassword, string newPassword)
        {
            var userId = _httpContextAccessor.HttpContext.User.FindFirstValue("UserId");
            return _usersService.UpdatePassword(userId, oldPassword, newPassword);
        }

        /// <summary>
        /// Null unless the access token is signed by us and the refresh token is the user's last
        /// unused one for that connection.
        /// </summary>
        public RefreshTokenVM RefreshToken(RefreshTokenVM oldTokens)
        {
            ClaimsPrincipal principal;
            try
            {
                principal = _authenticationService.GetPrincipalFromExpiredToken(oldTokens.AccessToken);
            }
            catch (Exception e) when (e is SecurityTokenException || e is ArgumentException)
            {
                return null;
            }

            var userId = principal.FindFirstValue("UserId");
            var last = userId == null ? null : _usersService.GetLastRefreshToken(userId, oldTokens.ConnectionId);
            if (last == null || last.Token != oldTokens.RefreshToken)
                return null;

            return GenerateToken(userId, oldTokens.ConnectionId);
        }
    }
}
