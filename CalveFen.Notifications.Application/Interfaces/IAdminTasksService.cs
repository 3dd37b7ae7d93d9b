/*
 * Contract for listing admin tasks a page at a time with a total count, and for marking one done.
 */
using System.Collections.Generic;
using CalveFen.Core.Domain;
using CalveFen.Notifications.Domain.Models;

namespace CalveFen.Notifications.Application.Interfaces
{
	public interface IAdminTasksService : IService<AdminTask>
	{
        IEnumerable<AdminTask> GetTasks(int page, int limit, bool all, out int count);

        void MarkDone(int id);
	}
}
