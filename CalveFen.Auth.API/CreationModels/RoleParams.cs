/*
 * Body for creating a role; only the role name is sent.
 */
namespace CalveFen.Auth.API.CreationModels
{
    public class RoleParams
    {
        public string Name { get; set; }
    }
}
