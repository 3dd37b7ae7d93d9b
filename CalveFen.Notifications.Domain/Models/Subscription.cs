/*
 * Links one user to one subject by id, with a flag for each channel, in-app and email.
 */
namespace CalveFen.Notifications.Domain.Models
{
    public class Subscription
    {
        public int SubjectId { get; set; }
        public string UserId { get; set; }

        public bool InApp { get; set; }
        public bool Email { get; set; }

        public string UserEmail { get; set; }
    }
}
