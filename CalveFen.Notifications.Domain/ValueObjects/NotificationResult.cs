using System.Collections.Generic;

namespace CalveFen.Notifications.Domain.ValueObjects
{
    /// <summary>
    /// What the Notifications endpoints answer; Success is true unless set, and StatusCode, when
    /// set, is the HTTP status to answer with.
    /// </summary>
    public class NotificationResult
    {
        public bool Success { get; set; } = true;
        public object Data { get; set; }
        public string Message { get; set; }
        public List<ServiceMessage> ServiceMessages { get; set; }
        public int? StatusCode { get; set; }
    }
}
