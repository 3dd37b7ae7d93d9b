/*
 * Change-password body: current password in Old, replacement in NewPass.
 */
namespace CalveFen.Auth.API.CreationModels
{
    public class ChangePasswordParams
    {
        public string Old { get; set; }
        public string NewPass { get; set; }
    }
}
