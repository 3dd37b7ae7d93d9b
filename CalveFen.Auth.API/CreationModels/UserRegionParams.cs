/*
 * Links a user to a region, carrying both region id and region text.
 */
namespace CalveFen.Auth.API.CreationModels
{
    public class UserRegionParams
    {
        public string UserId { get; set; }
        public int RegionId { get; set; }
        public string Region { get; set; }
    }
}
