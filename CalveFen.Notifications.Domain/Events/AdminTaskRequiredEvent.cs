/*
 * Event that carries a title, a body and a permission string for an administrative task.
 */
using CalveFen.Core.Events;

namespace CalveFen.Notifications.Domain.Events
{
    public class AdminTaskRequiredEvent : Event
    {
        public string Title { get; set; }

        public  string Body { get; set; }

        public  string Permission { get; set; }
 
    }
}
