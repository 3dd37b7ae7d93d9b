/*
 * Describes a notification topic by name, by a typed code and by a free-form data string, together
 * with its subscriptions.
 */
using CalveFen.Core.Domain;
using System.Collections.Generic;

namespace CalveFen.Notifications.Domain.Models
{
    public class Subject : Model
    {
        public string Name { get; set; }
        public NotificationSubjects Code { get; set; }
        public string Data { get; set; }

        public IEnumerable<Subscription> Subs { get; set; }

    }
}
