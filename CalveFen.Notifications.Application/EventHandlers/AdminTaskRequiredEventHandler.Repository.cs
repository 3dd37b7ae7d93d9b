/*
 * Gives the handler its admin tasks repository, passed through the constructor and kept in a
 * get-only property.
 */
namespace CalveFen.Notifications.Application.EventHandlers
{
	using CalveFen.Notifications.Data.Interfaces;

	public partial class AdminTaskRequiredEventHandler
	{
		private IAdminTasksRepository TasksRepository { get; }

		public AdminTaskRequiredEventHandler(IAdminTasksRepository tasksRepository)
		{
			TasksRepository = tasksRepository;
		}
	}
}
