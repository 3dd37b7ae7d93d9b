namespace CalveFen.Auth.Domain.Models
{
    /// <summary>
    /// The program a permission belongs to.
    /// </summary>
    public enum PermissionGroup
    {
        Auth,
        Agrimap,
        Notifications
    }
}
