/*
 * Outgoing user shape: account fields, role names, profile, an optional TargetArea and the user's
 * region links. With the DefaultContractResolver set in Startup, keys keep this casing, e.g.
 * Fullname.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Identity;
namespace CalveFen.Auth.API.ViewModels
{
    public class UserVM
    {
        public string Id { get; set; }
        public string Username { get; set; }
        public string Fullname { get; set; }
        public string Email { get; set; }
        public string Photo { get; set; }
        public string[] Roles { get; set; }

        public string Occupation { get; set; }
        public string PhoneNumber { get; set; }
        public string Address { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public bool IsEngineer { get; set; }
        public string ResponsibleId { get; set; }

        /// <summary>
        /// Nullable, so a user without a value serializes as null rather than 0.
        /// </summary>
        public float? TargetArea { get; set; }
        public IEnumerable<UserRegionVM> UserRegions { get; set; }
    }
}
