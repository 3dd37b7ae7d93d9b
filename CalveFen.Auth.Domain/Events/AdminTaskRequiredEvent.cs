using CalveFen.Core.Events;

namespace CalveFen.Auth.Domain.Events
{
    /// <summary>
    /// Asks an admin to act; Notifications receives it under the same class name.
    /// </summary>
    public class AdminTaskRequiredEvent : Event
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public string Permission { get; set; }
    }
}
