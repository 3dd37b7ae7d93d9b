/*
 * Supplies the handler's dependencies, a subscriptions repository, a notifications repository and
 * a mailer, all given through one constructor and kept in get-only properties.
 */
using CalveFen.Notifications.Application.Interfaces;
using CalveFen.Notifications.Data.Interfaces;

namespace CalveFen.Notifications.Application.EventHandlers
{
	public partial class SubjectNotificationEventHandler
	{
		private ISubscriptionsRepository SubscriptionsRepository { get; }
		private INotificationsRepository NotificationsRepository { get; }
		/// <summary>
		/// Holds whichever IMailerService implementation the container injects.
		/// </summary>
		private IMailerService SMTPMailerService { get; }

		public SubjectNotificationEventHandler(ISubscriptionsRepository subscriptionsRepository,
			INotificationsRepository notificationsRepository, IMailerService mailerService)
		{
			SubscriptionsRepository = subscriptionsRepository;
			NotificationsRepository = notificationsRepository;
			SMTPMailerService = mailerService;
		}
	}
}
