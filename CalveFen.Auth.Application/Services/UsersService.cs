/*
 * Handles user accounts on top of the Identity UserManager, with the users repository covering
 * listing, deletion, refresh tokens, per-user permissions and regions. Lookups and authentication
 * block on Identity calls with .Result, while create, update and region changes are async. Create
 * derives a unique lowercase username from the person's names and uses the phone number as the
 * initial password, so a phone number is required.
 */
using Microsoft.AspNetCore.Identity;
using CalveFen.Auth.Data.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System;
using System.Threading.Tasks;
using CalveFen.Auth.Domain.Models;
using CalveFen.Auth.Application.Interfaces;
using System.Text;
using System.Text.RegularExpressions;
using CalveFen.Core.Bus;

namespace CalveFen.Auth.Application.Services
{
    public class UsersService : IUsersService
    {
        private readonly IUsersRepository _usersRepository;
        private readonly UserManager<User> _userManager;
        private readonly IEventBus _bus;

        public UsersService(IUsersRepository usersRepository, UserManager<User> userManager, IEventBus bus)
        {
            _usersRepository = usersRepository;
            _userManager = userManager;
            _bus = bus;
        }

        /// <summary>
        /// Returns null, without throwing, for an empty username or password, an unknown user or a
        /// wrong password, so callers cannot tell which check failed.
        /// </summary>
        public User Authenticate(string username, string password)
        {
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                return null;

            var user = _userManager.FindByNameAsync(username).Result;

            if (user == null)
                return null;

            if (!_userManager.CheckPasswordAsync(user, password).Result)
                return null;

            return user;
        }

        public IEnumerable<User> GetAll()
        {
            return _usersRepository.GetAll();
        }

        public User GetById(string id)
        {
            return _userManager.FindByIdAsync(id).Result;
        }

        public User GetByUsername(string loginModelUsername)
        {
            return _userManager.FindByNameAsync(loginModelUsername).Result;
        }

        /// <summary>
        /// Example: Firstname "Jean Pierre" and Lastname "Du Pont" give the base
        /// "JeanPierre.DuPont"; with no existing match the username is "jeanpierre.dupont", and if
        /// the last match is "jeanpierre.dupont.2" it becomes "jeanpierre.dupont.3".
        /// </summary>
        public async Task<IdentityResult> Create(User user)
        {
            if (string.IsNullOrWhiteSpace(user.PhoneNumber))
                throw new ArgumentNullException("PhoneNumber");

            string password = user.PhoneNumber;

            string username = GetUniqueUsername((user.Firstname.Replace(" ", "") + "." + user.Lastname.Replace(" ", "")));
            user.UserName = username;
            string passwordHash;
            string passwordSalt;
            CreatePasswordHash(password, out passwordHash, out passwordSalt);
            user.PasswordHash = passwordHash;
            user.SecurityStamp = passwordSalt;
            // CreateAsync runs Identity's user and password validators on the plain password, so a
            // phone number that fails the password policy makes creation fail with errors in the
            // result.
            return await _userManager.CreateAsync(user, password);
        }

        /// <summary>
        /// Copies the editable profile fields wholesale from userParams, so a null there overwrites
        /// the stored value; the password is re-hashed only when one is supplied.
        /// </summary>
        public async Task<IdentityResult> Update(string id, User userParams, string password)
        {
            var user = await _userManager.FindByIdAsync(id);

            user.Email = userParams.Email;
            user.UserName = userParams.UserName;
            user.Firstname = userParams.Firstname;
            user.Lastname = userParams.Lastname;
            user.PhoneNumber = userParams.PhoneNumber;
            user.Occupation = userParams.Occupation;
            user.Address = userParams.Address;
            user.IsEngineer = userParams.IsEngineer;
            user.ResponsibleId = userParams.ResponsibleId;
            user.TargetArea = userParams.TargetArea;
            // update password if it was entered
            if (!string.IsNullOrEmpty(password))
            {
                // Hashing through the manager's PasswordHasher keeps the format that
                // CheckPasswordAsync in Authenticate verifies.
                user.PasswordHash = _userManager.PasswordHasher.HashPassword(user, password);
            }

            return await _userManager.UpdateAsync(user);
        }

        /// <summary>
        /// Throws InvalidOperationException for an unknown id; removal itself is done by the
        /// repository, not by UserManager.
        /// </summary>
        public void Delete(string id)
        {
            var user = _userManager.FindByIdAsync(id).Result;
            if (user == null)
                throw new InvalidOperationException("User not found");

            _usersRepository.DeleteUser(user);

        }

        public void SaveRefreshToken(RefreshToken refreshToken, RefreshToken old)
        {
            _usersRepository.SaveRefreshToken(refreshToken, old);
        }

        public RefreshToken GetLastRefreshToken(string userId, string connectionId)
        {
            return _usersRepository.GetLastRefreshToken(userId, connectionId);
        }

        public void GrantUserPermission(string id, int permissionId)
        {
            _usersRepository.GrantUserPermission(id, permissionId);
        }

        public void DenyUserPermission(string id, int permissionId)
        {
            _usersRepository.DenyUserPermission(id, permissionId);
        }

        public void GrantAllPermissions(string id)
        {
            _usersRepository.GrantAllPermissions(id);
        }

        /// <summary>
        /// ChangePasswordAsync checks old against the stored hash and reports a mismatch as a
        /// failed IdentityResult rather than throwing.
        /// </summary>
        public Task<IdentityResult> UpdatePassword(string userId, string old, string newPassword)
        {
            var user = GetById(userId);
            return _userManager.ChangePasswordAsync(user, old, newPassword);
        }

        public IEnumerable<UserRegion> GetUserRegions(string userId)
        {
            return _usersRepository.GetUserRegions(userId);
        }

        /// <summary>
        /// Reads the user's regions first and adds only when none has the same RegionId, so
        /// repeating a call is a no-op; the region name is passed through as given.
        /// </summary>
        public async Task AddUserRegion(string userId, int regionId, string region)
        {
            var userRegions = _usersRepository.GetUserRegions(userId);
            if (!userRegions.Any(ur => ur.RegionId == regionId))
            {
                await _usersRepository.AddUserRegion(userId, regionId, region);

            }
        }

        public void DenyUserRegion(string id, int regionId)
        {
            _usersRepository.DenyUserRegion(id, regionId);
        }

        /// <summary>
        /// Null throws ArgumentNullException and empty or whitespace throws ArgumentException;
        /// Create has already rejected a blank phone number before calling this.
        /// </summary>
        private static void CreatePasswordHash(string password, out string passwordHash, out string passwordSalt)
        {
            if (password == null) throw new ArgumentNullException("password");
            if (string.IsNullOrWhiteSpace(password)) throw new ArgumentException("Value cannot be empty or whitespace only string.", "password");

            using (var hmac = new HMACSHA512())
            {
                passwordSalt = hmac.Key.ToString();
                passwordHash = hmac.ComputeHash(Encoding.ASCII.GetBytes(password)).ToString();
            }
        }

        /// <summary>
        /// Asks the repository for the last existing username matching the base. A match containing
        /// a dot followed by a digit has its third dot-separated part read as a counter and
        /// incremented; any other match gets ".1"; no match keeps the base itself. Every result is
        /// lowercased.
        /// </summary>
        private string GetUniqueUsername(string search)
        {
            var last = _usersRepository.GetLastUsername(search);
            if (last == null)
            {
                return search.ToLower();
            }
            else if (Regex.Match(last, @".+\.\d").Success)
            {
                var number = Convert.ToInt32(last.Split('.')[2]);
                return (search + "." + (number + 1)).ToLower();
            }
            else
            {
                return (search + ".1").ToLower();
            }
        }
    }
}
