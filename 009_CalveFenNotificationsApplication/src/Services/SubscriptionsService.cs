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
		/// Nothing here checks for a match already stored, so calling twice adds two rows.
		/// </summary>
		public void Subscribe(int subjectId, string userId, NotificationTypes type, string email)
		{
			var subscription = new Subscription();
			subscription.SubjectId = subjectId;
			subscription.UserId = userId;
			subscription.Type = type;
			subscription.Email = email;

			SubscriptionsRepository.Add(subscription);
		}

		public void Unsubscribe(int subjectId, string userId, NotificationTypes type)
		{
			var subscriptions = SubscriptionsRepository.GetBySubject(subjectId);
			// Only the first match for this user and type is removed, and the result is null when
			// none matches.
			Subscription subscription = subscriptions.FirstOrDefault(s => s.UserId == userId && s.Type == type);

			SubscriptionsRepository.Remove(subscription);
		}
	}
}
