using CalveFen.Core.Domain;
using CalveFen.Notifications.Domain.Models;

namespace CalveFen.Notifications.Data.Interfaces
{
    /// <summary>
    /// This interface does not derive from the generic repository, so subscriptions expose only
    /// these operations.
    /// </summary>
    public interface ISubscriptionsRepository
    {
		IEnumerable<Subscription> GetBySubject(int subjectId);
		/// <summary>
		/// The notification type and email are passed with the subject and user. Unsubscribe takes
		/// the type but no email.
		/// </summary>
		void Subscribe(int subjectId, string userId, NotificationTypes type, string email);
		void Unsubscribe(int subjectId, string userId, NotificationTypes type);
		IEnumerable<Subscription> GetByUser(string userId);
		/// <summary>
		/// The subscriptions still on (in-app or e-mail) of the subject with this code.
		/// </summary>
		IEnumerable<Subscription> GetEmailSubscriptionsBySubject(NotificationSubjects subject);
	}
}
