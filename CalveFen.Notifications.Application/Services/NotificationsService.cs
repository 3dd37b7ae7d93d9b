/*
 * Exposes user notifications by passing each call straight to NotificationsRepository, including
 * the out total and the paging and unseen-only filters.
 */
namespace CalveFen.Notifications.Application.Services
{
	using CalveFen.Core.Domain;
	using CalveFen.Notifications.Application.Interfaces;
	using CalveFen.Notifications.Domain.Models;
	using System.Collections.Generic;

	public partial class NotificationsService : Service<Notification>, INotificationsService
	{
		/// <summary>
		/// The repository sets total; page defaults to 0 and unseenOnly to false.
		/// </summary>
		public IEnumerable<Notification> GetUserNotifications(string userId, out int total, int page = 0, bool unseenOnly = false)
		{
			return NotificationsRepository.GetUserNotifications(userId, out total, page, unseenOnly);
		}

		public void MarkUserNotificationsRead(string userId)
		{
			NotificationsRepository.MarkUserNotificationsRead(userId);
		}

		public void MarkRead(int id)
		{
			NotificationsRepository.MarkRead(id);
        }
	}
}
