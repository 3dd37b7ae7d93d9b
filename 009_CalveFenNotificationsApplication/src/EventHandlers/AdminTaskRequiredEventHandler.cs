namespace CalveFen.Notifications.Application.EventHandlers
{
	using System.Threading.Tasks;
	using CalveFen.Core.Bus;
	using CalveFen.Notifications.Domain.Events;
	using CalveFen.Notifications.Domain.Models;

	public partial class AdminTaskRequiredEventHandler : IEventHandler<AdminTaskRequiredEvent>
	{
		/// <summary>
		/// Copies the event data into a new AdminTask and stores it, and no task is ever awaited.
		/// </summary>
		public Task Handle(AdminTaskRequiredEvent @event)
		{
			var data = @event.Data;
			var adminTask = new AdminTask();
			
			adminTask.Title = data.Title;
			adminTask.Descriptions = data.Descriptions;
			adminTask.MetaData = data.MetaData;
			adminTask.UserId = data.UserId;
			adminTask.ItemType = data.ItemType;
			adminTask.ItemId = data.ItemId;
			adminTask.Username = data.Username;

			TasksRepository.Add(adminTask);

			return Task.FromResult(0);
		}
	}
}
