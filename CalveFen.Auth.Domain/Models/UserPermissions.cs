namespace CalveFen.Auth.Domain.Models
{
    /// <summary>
    /// A permission held by a user; keyed by (UserId, PermissionId).
    /// </summary>
    public class UserPermissions
    {
        public string UserId { get; set; }
        public int PermissionId { get; set; }
        public User User { get; set; }
        public Permission Permission { get; set; }
    }
}
