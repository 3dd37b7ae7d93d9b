/*
 * MediatR request to mark one notification, by id, read; answers a bool.
 */
namespace CalveFen.Notifications.Application.Commands
{
	using MediatR;

	public class MarkNotificationReadCommand : IRequest<bool>
	{
		public int NotificationId { get; set; }
	}
}
