/*
 * Repository contract for subjects that adds a listing of every stored subject.
 */
using CalveFen.Core.Domain;
using CalveFen.Notifications.Domain.Models;

namespace CalveFen.Notifications.Data.Interfaces
{
	public interface ISubjectsRepository : IRepository<Subject>
	{
		IEnumerable<Subject> GetAll();
	}
}
