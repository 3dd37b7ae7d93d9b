/*
 * Creates notifications from one shared payload and stores one row per user in a single save.
 */
using Microsoft.EntityFrameworkCore;
using CalveFen.Core.Bus;
using CalveFen.Core.Domain;
using CalveFen.Notifications.Data.Interfaces;
using CalveFen.Notifications.Domain.Models;

namespace CalveFen.Notifications.Data.Repositories
{
    public partial class NotificationsRepository : Repository<Notification>, INotificationsRepository
    {
        public Notification NewNotification(string userId, string senderId, NotificationData data)
        {
            return new Notification { UserId = userId, Title = data.Title, Body = data.Body, Link = data.Link };
        }

        public void BulkCreate(IEnumerable<string> userIds, string senderId, NotificationData data)
        {
            // The user ids are enumerated once here and written by one SaveChanges call. An empty
            // sequence stores nothing, and a repeated id gets one notification per occurrence.
            _context.Notifications.AddRange(userIds.Select(userId => NewNotification(userId, senderId, data)));
            _context.SaveChanges();
        }
    }
}
