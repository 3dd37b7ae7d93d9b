using CalveFen.Notifications.Domain.Models;
using System.Collections.Generic;

namespace CalveFen.Notifications.Application.Interfaces
{
	public interface ISubscriptionsService
	{
		IEnumerable<Subscription> GetBySubject(int subjectId);

        void Subscribe(int subjectId, string userId, NotificationTypes type, string email);

        /// <summary>
        /// Turns off this type on the user's subscription; the row stays.
        /// </summary>
        void Unsubscribe(int subjectId, string userId, NotificationTypes type);
	}
}
