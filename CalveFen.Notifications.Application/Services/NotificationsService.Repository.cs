/*
 * Gives the partial notifications service its repository, which is handed to the base constructor
 * and also kept for this class's own use.
 */
namespace CalveFen.Notifications.Application.Services
{
	using CalveFen.Notifications.Data.Interfaces;

	public partial class NotificationsService
	{
		private INotificationsRepository NotificationsRepository { get; }

		public NotificationsService(INotificationsRepository notificationsRepository) : base(notificationsRepository)
		{
			NotificationsRepository = notificationsRepository;
		}
	}
}
