using CalveFen.Notifications.Domain.ValueObjects;

namespace CalveFen.Infra.Brokers
{
    /// <summary>
    /// What a command gave back: its handler's answer in Data, or why it was refused.
    /// </summary>
    public class CommandResult : NotificationResult
    {
        public bool IsValid => Success;
    }
}
