namespace CalveFen.Notifications.Application.Commands
{
	using MediatR;

	/// <summary>
	/// Marks read every notification of the signed-in user.
	/// </summary>
	public class MarkAllNotificationReadCommand : IRequest<bool>
	{
	}
}
