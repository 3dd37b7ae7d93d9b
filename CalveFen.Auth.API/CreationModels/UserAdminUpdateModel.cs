/*
 * Admin-side user update body carrying identity fields, role names, credentials and profile. Model
 * validation requires first name, last name and a phone number made only of digits, at most 20
 * characters; the pattern must match the whole value, so 0612345 passes and +39 612 fails. The
 * email attribute is a data-type hint and adds no format check.
 */
using System.ComponentModel.DataAnnotations;

namespace CalveFen.Auth.API.CreationModels
{
    public class UserAdminUpdateModel
    {
        public string Id { get; set; }
        [DataType(DataType.EmailAddress)]
        public string Email { get; set; }
        public string[] Roles { get; set; }
        public string Occupation { get; set; }
        [Required]
        public string Firstname { get; set; }
        [Required]
        public string Lastname { get; set; }
        public string Address { get; set; }
        [Required]
        [RegularExpression(@"([0-9]+)", ErrorMessage = "Phone can only contain numeric characters")]
        [MaxLength(20)]
        public string PhoneNumber { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public bool IsEngineer { get; set; }
        public string ResponsibleId { get; set; }
    }
}
