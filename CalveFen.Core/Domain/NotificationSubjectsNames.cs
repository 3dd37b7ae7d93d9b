/*
 * Lowercased subject names, computed once when the class is first used; for example,
 * RepairServiceCreation becomes "repairservicecreation".
 */
namespace CalveFen.Core.Domain {
    public class NotificationSubjectsNames {
        public static string RepairServiceCreation { get; } =
            NotificationSubjects.RepairServiceCreation.ToString().ToLower();

        public static string RepairServiceValidation { get; } =
            NotificationSubjects.RepairServiceValidation.ToString().ToLower();

        public static string TaskReminder { get; } =
            NotificationSubjects.TaskReminder.ToString().ToLower();
    }
}
