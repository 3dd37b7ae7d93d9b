/*
 * Names the two delivery channels: in-app and email.
 */
namespace CalveFen.Notifications.Domain.Models
{
    public enum NotificationTypes
    {
        InApp, Email
    }
}
