namespace CalveFen.Notifications.Application.Handlers
{
	using System;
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

		/// <summary>
		/// Only the signed-in user's own notification is marked; any other id is refused.
		/// </summary>
		public Task<bool> Handle(MarkNotificationReadCommand request, CancellationToken cancellationToken)
		{
			var notification = _notificationsService.GetById(request.NotificationId);
			if (notification == null || notification.UserId != _httpContextAccessor.HttpContext.User.FindFirst("UserId")?.Value)
				throw new ArgumentException("Notification not found");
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
