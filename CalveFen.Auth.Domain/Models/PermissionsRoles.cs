namespace CalveFen.Auth.Domain.Models
{
    /// <summary>
    /// A permission given to a role; keyed by (PermissionId, RoleId).
    /// </summary>
    public class PermissionsRoles
    {
        public int PermissionId { get; set; }
        public string RoleId { get; set; }
        public Permission Permission { get; set; }
    }
}
