namespace CalveFen.Notifications.Application.Handlers
{
	using System.Threading;
	using System.Threading.Tasks;
	using CalveFen.Notifications.Application.Commands;
	using CalveFen.Notifications.Application.Interfaces;
	using MediatR;
	using Microsoft.AspNetCore.Http;

	public class NotificationHandler : IRequestHandler<MarkNotificationReadCommand, bool>,
		IRequestHandler<MarkAllNotificationReadCommand, bool>
	{
		private readonly INotificationsService _notificationsService;
		private readonly IHttpContextAccessor _httpContextAccessor;

		public NotificationHandler(INotificationsService notificationsService, IHttpContextAccessor httpContextAccessor)
		{
			_notificationsService = notificationsService;
			_httpContextAccessor = httpContextAccessor;
		}

		public Task<bool> Handle(MarkNotificationReadCommand request, CancellationToken cancellationToken)
		{
			_notificationsService.MarkRead(request.NotificationId);

			return Task.FromResult(true);
		}

		/// <summary>
		/// The user is the one signed in to the request, by the token's UserId claim.
		/// </summary>
		public Task<bool> Handle(MarkAllNotificationReadCommand request, CancellationToken cancellationToken)
		{
			_notificationsService.MarkUserNotificationsRead(_httpContextAccessor.HttpContext.User.FindFirst("UserId")?.Value);

			return Task.FromResult(true);
		}
	}
}
