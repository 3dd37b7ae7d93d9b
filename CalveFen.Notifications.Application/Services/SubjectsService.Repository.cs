/*
 * Gives the partial subjects service its repository, which is passed to the base constructor and
 * also kept in a property.
 */
using CalveFen.Notifications.Data.Interfaces;

namespace CalveFen.Notifications.Application.Services
{
	public partial class SubjectsService
	{
		private ISubjectsRepository SubjectsRepository { get; }

		public SubjectsService(ISubjectsRepository subjectsRepository) : base(subjectsRepository)
		{
			SubjectsRepository = subjectsRepository;
		}
	}
}
