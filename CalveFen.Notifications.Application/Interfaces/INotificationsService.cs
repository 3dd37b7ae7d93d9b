/*
 * Contract for reading a user's notifications page by page, optionally unseen only, and for
 * marking one notification or all of a user's notifications read.
 */
namespace CalveFen.Notifications.Application.Interfaces
{
	using CalveFen.Core.Domain;
	using CalveFen.Notifications.Domain.Models;
    using System.Collections.Generic;

    public interface INotificationsService : IService<Notification>
    {
        IEnumerable<Notification> GetUserNotifications(string userId, out int total, int page = 0, bool unseenOnly = false);

		void MarkUserNotificationsRead(string userId);

        void MarkRead(int id);
    }
}
