using CalveFen.Core.Domain;
using CalveFen.Notifications.Domain.Models;

namespace CalveFen.Notifications.Data.Interfaces
{
	/// <summary>
	/// Repository for notifications addressed to users.
	/// </summary>
	public interface INotificationsRepository : IRepository<Notification>
	{
		/// <summary>
		/// The total output parameter is returned alongside the page of notifications. By default
		/// this returns page 0 and includes seen notifications.
		/// </summary>
		IEnumerable<Notification> GetUserNotifications(string userId, out int total, int page = 0, bool unseenOnly = false);
		void MarkUserNotificationsRead(string userId);
		void MarkRead(int id);
		/// <summary>
		/// Builds, without storing it, a notification for the user from the data.
		/// </summary>
		Notification NewNotification(string userId, string senderId, NotificationData data);
		/// <summary>
		/// Stores one notification from the data for each user.
		/// </summary>
		void BulkCreate(IEnumerable<string> userIds, string senderId, NotificationData data);
	}
}
