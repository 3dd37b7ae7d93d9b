/*
 * Gives the partial tasks service its repository, which is passed to the base class and also kept
 * in a property.
 */
namespace CalveFen.Notifications.Application.Services
{
	using CalveFen.Notifications.Data.Interfaces;

	public partial class AdminTasksService
	{
		private IAdminTasksRepository TasksRepository { get; }

		public AdminTasksService(IAdminTasksRepository tasksRepository) : base(tasksRepository)
		{
			TasksRepository = tasksRepository;
		}
	}
}
