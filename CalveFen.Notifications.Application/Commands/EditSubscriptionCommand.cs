namespace CalveFen.Notifications.Application.Commands
{
	using MediatR;

	/// <summary>
	/// Subscribes the user when IsSubscribedUser is set, else unsubscribes; NotificationType names
	/// a NotificationTypes member.
	/// </summary>
	public class EditSubscriptionCommand : IRequest<bool>
	{
		public bool IsSubscribedUser { get; set; }
		public int SubjectId { get; set; }
		public string NotificationType { get; set; }
		public string UserEmail { get; set; }
		public string UserId { get; set; }
	}
}
