/*
 * Holds a message for one user, identified by id, with an optional link, a creation timestamp and
 * a flag for whether it has been seen.
 */
using CalveFen.Core.Domain;
using System;

namespace CalveFen.Notifications.Domain.Models
{
    public class Notification : Model
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public string Link { get; set; }
        public DateTime Date { get; set; }
        public string UserId { get; set; }
        public bool Seen { get; set; }

        public Notification()
        {
            // Uses local time rather than UTC.
            Date = DateTime.Now;
            Seen = false;
        }
    }
}
