/*
 * Turns each AdminTaskRequiredEvent into a stored AdminTask, copying the title, body and
 * permission from the event.
 */
namespace CalveFen.Notifications.Application.EventHandlers
{
	using System.Threading.Tasks;
	using CalveFen.Core.Bus;
	using CalveFen.Notifications.Domain.Events;
	using CalveFen.Notifications.Domain.Models;

	public partial class AdminTaskRequiredEventHandler : IEventHandler<AdminTaskRequiredEvent>
	{
		public Task Handle(AdminTaskRequiredEvent @event)
		{
			var adminTask = new AdminTask();
			
			adminTask.Title = @event.Title;
			adminTask.Body = @event.Body;
			adminTask.Permission = @event.Permission;
			// Stamped with the server's local clock, not UTC, at the moment the event is handled.
			adminTask.Date = System.DateTime.Now;

			TasksRepository.Create(adminTask);

			return Task.FromResult(0);
		}
	}
}
