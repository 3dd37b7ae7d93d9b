/*
 * Handles the MediatR command that marks one admin task done, passing its id to the tasks service
 * and answering true once that call returns without throwing.
 */
namespace CalveFen.Notifications.Application.Handlers
{
	using System.Threading;
	using System.Threading.Tasks;
	using CalveFen.Notifications.Application.Commands;
	using CalveFen.Notifications.Application.Interfaces;
	using MediatR;

	public class TaskHandler : IRequestHandler<MarkTaskDoneCommand, bool>
	{
		private readonly IAdminTasksService _tasksService;

		public TaskHandler(IAdminTasksService tasksService)
		{
			_tasksService = tasksService;
		}

		public Task<bool> Handle(MarkTaskDoneCommand request, CancellationToken cancellationToken)
		{
			_tasksService.MarkDone(request.TaskId);

			return Task.FromResult(true);
		}
	}
}
