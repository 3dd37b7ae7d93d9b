/*
 * Fans a subject notification out to the subject's email subscriptions: one stored notification
 * per subscription, then one mail per address whose Email flag is set.
 */
using CalveFen.Core.Bus;
using CalveFen.Core.Domain;
using CalveFen.Notifications.Domain.Models;
using System.Linq;
using System.Threading.Tasks;

namespace CalveFen.Notifications.Application.EventHandlers
{
	public partial class SubjectNotificationEventHandler : IEventHandler<Core.Events.SubjectNotificationEvent<NotificationData>>
	{
		public Task Handle(Core.Events.SubjectNotificationEvent<NotificationData> @event)
		{
			var subscriptions = SubscriptionsRepository.GetEmailSubscriptionsBySubject(@event.Subject);
			
			NotificationsRepository.BulkCreate(subscriptions.Select(s => s.UserId), SystemUser.Id, @event.Data);

			// Distinct stops an address that appears on several subscriptions from getting the
			// same mail more than once.
			var emails = subscriptions.Where(s => s.Email).Select(s => s.UserEmail).Distinct();
			foreach (string email in emails)
			{
				SMTPMailerService.Send(email, @event.Data.Title, @event.Data.Body);
			}

			return Task.FromResult(0);
		}
	}
}
