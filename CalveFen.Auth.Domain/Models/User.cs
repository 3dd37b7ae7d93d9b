using Microsoft.AspNetCore.Identity;

namespace CalveFen.Auth.Domain.Models
{
    /// <summary>
    /// An Identity user with the profile the users endpoints edit and the regions it may access.
    /// </summary>
    public class User : IdentityUser
    {
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Occupation { get; set; }
        public string Address { get; set; }
        public bool IsEngineer { get; set; }
        public string ResponsibleId { get; set; }
        public float? TargetArea { get; set; }
        public ICollection<UserRegion> UserRegions { get; set; }
    }
}
