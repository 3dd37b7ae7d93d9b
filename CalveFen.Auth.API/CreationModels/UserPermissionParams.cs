/*
 * Pairs a user id with one numeric permission id.
 */
namespace CalveFen.Auth.API.CreationModels
{
    public class UserPermissionParams
    {
        public string UserId { get; set; }
        public int PermissionId { get; set; }
    }
}
