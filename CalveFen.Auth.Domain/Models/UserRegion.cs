namespace CalveFen.Auth.Domain.Models
{
    /// <summary>
    /// A region a user may access, with the region's id and name.
    /// </summary>
    public class UserRegion
    {
        public int Id { get; set; }
        public string UserId { get; set; }
        public int RegionId { get; set; }
        public string Region { get; set; }
    }
}
