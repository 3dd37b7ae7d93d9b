using System.Threading.Tasks;
using Microsoft.AspNetCore.Identity;
using CalveFen.Auth.API.ViewModels;

namespace CalveFen.Auth.Application.Interfaces
{
    /// <summary>
    /// Sign-in and tokens for AccountController; tokens travel as a RefreshTokenVM.
    /// </summary>
    public interface IAccountService
    {
        Task<RefreshTokenVM> Authenticate(LoginVM loginModel);
        RefreshTokenVM GenerateToken(string userId, string connectionId = null);
        Task<IdentityResult> ChangePassword(string oldPassword, string newPassword);
        RefreshTokenVM RefreshToken(RefreshTokenVM oldTokens);
    }
}
