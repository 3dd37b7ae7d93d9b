/*
 * Repository contract for admin tasks, adding a paged listing and marking one task done by its id.
 */
using CalveFen.Core.Domain;
using CalveFen.Notifications.Domain.Models;

namespace CalveFen.Notifications.Data.Interfaces
{
	public interface IAdminTasksRepository : IRepository<AdminTask>
	{
		IEnumerable<AdminTask> GetAll(bool all = false, int page = -1, int limit = 10);
		void MarkDone(int id);
	}
}
