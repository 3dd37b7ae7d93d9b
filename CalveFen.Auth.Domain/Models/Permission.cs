namespace CalveFen.Auth.Domain.Models
{
    /// <summary>
    /// A permission, known by its Code within its Group.
    /// </summary>
    public class Permission
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public PermissionGroup Group { get; set; }
    }
}
