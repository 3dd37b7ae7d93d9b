/*
 * Event pairing notification data with the id of the user it is meant for.
 */
using CalveFen.Core.Domain;

namespace CalveFen.Core.Events {
    public class UserNotificationEvent<T>(string userId, T data) : Event where T : NotificationData {
    public readonly string UserId = userId;
    public readonly T Data = data;
    }
}
