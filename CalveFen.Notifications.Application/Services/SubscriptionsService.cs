namespace CalveFen.Notifications.Application.Services
{
	using CalveFen.Notifications.Application.Interfaces;
	using CalveFen.Notifications.Domain.Models;
	using System.Collections.Generic;
	using System.Linq;

	public partial class SubscriptionsService : ISubscriptionsService
	{
		public IEnumerable<Subscription> GetBySubject(int subjectId)
		{
			// ToList runs the repository query at once, so callers get a list already built.
			return SubscriptionsRepository.GetBySubject(subjectId).ToList();
		}

		/// <summary>
		/// The repository turns on the flag of a row already stored, so calling twice adds no row.
		/// </summary>
		public void Subscribe(int subjectId, string userId, NotificationTypes type, string email)
		{
			SubscriptionsRepository.Subscribe(subjectId, userId, type, email);
		}

		public void Unsubscribe(int subjectId, string userId, NotificationTypes type)
		{
			SubscriptionsRepository.Unsubscribe(subjectId, userId, type);
		}
	}
}
