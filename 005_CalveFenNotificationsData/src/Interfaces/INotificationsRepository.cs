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
	}
}
