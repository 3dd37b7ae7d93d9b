/*
 * Body for adding or removing one permission on a role, by ids.
 */
namespace CalveFen.Auth.API.CreationModels
{
    public class RolePermissionParams
    {
        public int PermissionId { get; set; }
        public string RoleId { get; set; }
    }
}
