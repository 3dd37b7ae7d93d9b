/*
 * Registration body with profile fields only, no Id, username or password; first name, last name
 * and a digits-only phone of at most 20 characters are required.
 */
using System.ComponentModel.DataAnnotations;

namespace CalveFen.Auth.API.CreationModels
{
    public class UserRegistrationModel
    {
        [DataType(DataType.EmailAddress)]
        public string Email { get; set; }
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
        public bool IsEngineer { get; set; }
        public string ResponsibleId { get; set; }
    }
}
