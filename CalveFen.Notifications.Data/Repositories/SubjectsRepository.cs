/*
 * Exposes all subjects through the shared context.
 */
using CalveFen.Core.Domain;
using CalveFen.Notifications.Data.Interfaces;
using CalveFen.Notifications.Domain.Models;

namespace CalveFen.Notifications.Data.Repositories;

public class SubjectsRepository : Repository<Subject>, ISubjectsRepository
{
    private readonly NotificationsContext _context;
    
    public SubjectsRepository(NotificationsContext context) : base(context)
    {
        _context = context;
    }

    /// <summary>
    /// Returns the set itself, so the database is queried each time the caller enumerates it.
    /// </summary>
    public IEnumerable<Subject> GetAll()
    {
        return _context.Subjects;
    }
}
