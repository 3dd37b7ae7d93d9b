/*
 * Subjects a notification can concern, carried by SubjectNotificationEvent.
 */
namespace CalveFen.Core.Domain {
    public enum NotificationSubjects {
        RepairServiceCreation,
        RepairServiceValidation,
        TaskReminder
    }
}
