using CalveFen.Notifications.Domain.Models;
using System.Threading.Tasks;

namespace CalveFen.Notifications.Application.EventHandlers
{
	using CalveFen.Core.Bus;
	using CalveFen.Core.Domain;
	using CalveFen.Core.Events;

	public partial class UserNotificationEventHandler : IEventHandler<UserNotificationEvent<NotificationData>>
	{
		public Task Handle(UserNotificationEvent<NotificationData> @event)
		{
			// Builds the record with NewNotification and leaves the second argument null, then stores
			// it for the single user in the event.
			NotificationsRepository.Create(NotificationsRepository.NewNotification(@event.UserId, null, @event.Data));

			return Task.FromResult(0);
		}
	}
}
