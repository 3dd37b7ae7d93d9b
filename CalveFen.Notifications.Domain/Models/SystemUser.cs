namespace CalveFen.Notifications.Domain.Models
{
    /// <summary>
    /// The sender of the notifications that the system itself sends.
    /// </summary>
    public static class SystemUser
    {
        public const string Id = "system";
    }
}
