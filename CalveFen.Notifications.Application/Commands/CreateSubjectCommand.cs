namespace CalveFen.Notifications.Application.Commands
{
	using MediatR;

	/// <summary>
	/// Answers the new subject's id; the name is a NotificationSubjects member as
	/// NotificationSubjectsNames spells it.
	/// </summary>
	public class CreateSubjectCommand : IRequest<int>
	{
		public string SubjectName { get; set; }
	}
}
