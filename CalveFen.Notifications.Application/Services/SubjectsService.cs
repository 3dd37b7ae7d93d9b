/*
 * Adds a full listing of subjects on top of the generic Service<Subject>, reading straight from
 * SubjectsRepository.
 */
using CalveFen.Core.Domain;
using CalveFen.Notifications.Application.Interfaces;
using CalveFen.Notifications.Domain.Models;
using System.Collections.Generic;

namespace CalveFen.Notifications.Application.Services
{
	public partial class SubjectsService : Service<Subject>, ISubjectsService
	{
		public IEnumerable<Subject> GetAll()
		{
			return SubjectsRepository.GetAll();
		}
	}
}
