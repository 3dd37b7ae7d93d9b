/*
 * Lists admin tasks newest first, with optional paging, and flags single tasks as done through the
 * shared context.
 */
using CalveFen.Core.Domain;
using CalveFen.Notifications.Data.Interfaces;
using CalveFen.Notifications.Domain.Models;

namespace CalveFen.Notifications.Data.Repositories;

public class AdminTaskRepository : Repository<AdminTask>, IAdminTasksRepository
{
    private NotificationsContext _context;
    
    public AdminTaskRepository(NotificationsContext context) : base(context)
    {
        _context = context;
    }

    public IEnumerable<AdminTask> GetAll(bool all = false, int page = -1, int limit = 10)
    {
        var tasks = _context.AdminTasks
            .Where(at => all || !at.Done)
            .OrderByDescending(at => at.Date);

        // Pages count from 1: page 3 with limit 10 skips 20 rows and returns the next 10, while -1
        // returns every matching task.
        if (page != -1)
        {
            return tasks.Skip((page - 1) * limit).Take(limit);
        }

        return tasks;
    }

    public void MarkDone(int id)
    {
        // First throws if no task has this id, so nothing is saved in that case.
        var task = _context.AdminTasks.First(at => at.Id == id);

        task.Done = true;
        _context.SaveChanges();
    }
}
