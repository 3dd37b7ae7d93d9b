/*
 * Gives the partial user-notification event handler its notifications repository, received through
 * the constructor and kept in a read-only property.
 */
namespace CalveFen.Notifications.Application.EventHandlers
{
	using CalveFen.Notifications.Data.Interfaces;

	public partial class UserNotificationEventHandler
	{
		private INotificationsRepository NotificationsRepository { get; }

		public UserNotificationEventHandler(INotificationsRepository notificationsRepository)
		{
			NotificationsRepository = notificationsRepository;
		}
	}
}
