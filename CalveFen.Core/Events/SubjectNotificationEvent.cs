/*
 * Event pairing notification data with the subject it concerns; the constructor sets both fields
 * once.
 */
using CalveFen.Core.Domain;

namespace CalveFen.Core.Events {
    public class SubjectNotificationEvent<T>(NotificationSubjects subject, T data) : Event where T : NotificationData {
        public readonly NotificationSubjects Subject = subject;
        public readonly T Data = data;
    }
}
