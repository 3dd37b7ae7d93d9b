/*
 * Body for grant and exclude: a user id plus a role name, not a role id.
 */
namespace CalveFen.Auth.API.CreationModels
{
    public class UserRoleParams
    {
        public string UserId { get; set; }
        public string Role { get; set; }
    }
}
