/*
 * Serves admin tasks through TasksRepository, adding a total count to the paged listing.
 */
namespace CalveFen.Notifications.Application.Services
{
	using CalveFen.Notifications.Application.Interfaces;
	using CalveFen.Notifications.Domain.Models;
	using CalveFen.Core.Domain;
	using System.Collections.Generic;
	using System.Linq;

	public partial class AdminTasksService : Service<AdminTask>, IAdminTasksService
	{
        public IEnumerable<AdminTask> GetTasks(int page, int limit, bool all, out int count)
		{
			// The whole filtered set is counted by a separate query before the page is fetched, so
			// count ignores page and limit.
			count = TasksRepository.GetAll(all).Count();
			return TasksRepository.GetAll(all, page, limit);
		}

		public void MarkDone(int id)
		{
			TasksRepository.MarkDone(id);
		}
	}
}
