/*
 * Subject repository whose GetAll returns the Subjects set itself, so each enumeration runs a
 * fresh database query.
 */
using CalveFen.Core.Domain;
using CalveFen.Notifications.Domain.Models;
using CalveFen.Notifications.Data.Interfaces;

namespace CalveFen.Notifications.Data.Repositories
{
    public class SubjectsRepository : Repository<Subject>, ISubjectsRepository
    {
        public IEnumerable<Subject> GetAll() => context.Set<Subject>();
    }
}
