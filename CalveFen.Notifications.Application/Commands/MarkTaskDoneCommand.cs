/*
 * MediatR request to mark one task, by id, done; answers a bool.
 */
namespace CalveFen.Notifications.Application.Commands
{
	using MediatR;

	public class MarkTaskDoneCommand : IRequest<bool>
	{
		public int TaskId { get; set; }
	}
}
