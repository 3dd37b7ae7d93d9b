using Microsoft.AspNetCore.Identity;
using CalveFen.Auth.Domain.Models;

namespace CalveFen.Auth.API.CreationModels
{
    /// <summary>
    /// Creates a permission.
    /// </summary>
    public class PermissionCM
    {
        /// <summary>
        /// Group the permission belongs to, used when filtering or checking by group.
        /// </summary>
        public PermissionGroup Group { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        /// <summary>
        /// Specifies if this permission should be granted to all users/roles
        /// </summary>
        public bool GrantToAll { get; set; }

        /// <summary>
        /// Roles to assign this permission to.
        /// </summary>
        public IdentityRole[] Roles { get; set; }
    }
}
