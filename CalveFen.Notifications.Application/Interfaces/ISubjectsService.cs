/*
 * Contract for a Subject service that can also list every subject.
 */
using CalveFen.Core.Domain;
using CalveFen.Notifications.Domain.Models;
using System.Collections.Generic;

namespace CalveFen.Notifications.Application.Interfaces
{
	public interface ISubjectsService : IService<Subject>
	{
		IEnumerable<Subject> GetAll();
	}
}
