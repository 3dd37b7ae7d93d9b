namespace CalveFen.Notifications.Domain.ValueObjects
{
    /// <summary>
    /// One message of a NotificationResult: a code, the message and a longer description.
    /// </summary>
    public class ServiceMessage
    {
        public string Code { get; set; }
        public string Message { get; set; }
        public string Description { get; set; }
    }
}
