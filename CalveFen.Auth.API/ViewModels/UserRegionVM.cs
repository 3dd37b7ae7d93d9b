/*
 * Response shape for one user–region link, with its own Id plus user and region fields.
 */
using Microsoft.AspNetCore.Identity;
namespace CalveFen.Auth.API.ViewModels
{
    public class UserRegionVM
    {
        public int Id { get; set; }
        public string UserId { get; set; }
        public int RegionId { get; set; }
        public string Region { get; set; }
    }
}
