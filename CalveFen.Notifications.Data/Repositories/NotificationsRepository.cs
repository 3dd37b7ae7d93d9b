/*
 * Queries one user's notifications newest first, optionally only the unseen ones and paged by ten.
 * It marks them seen either one at a time or all at once, saving each change through the context.
 */
using CalveFen.Core.Domain;
using CalveFen.Notifications.Data.Interfaces;
using CalveFen.Notifications.Domain.Models;

namespace CalveFen.Notifications.Data.Repositories;

public partial class NotificationsRepository : Repository<Notification>, INotificationsRepository
{
    private readonly NotificationsContext _context;
    
    public NotificationsRepository(NotificationsContext context) : base(context)
    {
        _context = context;
    }

    public IEnumerable<Notification> GetUserNotifications(string userId, out int total, int page = 0, bool unseenOnly = false)
    {
        var notifications = _context.Notifications.OrderByDescending(n => n.Date)
            .Where(n => n.UserId == userId && (!unseenOnly || !n.Seen));

        if (page != 0)
        {
            notifications = notifications.Skip((page - 1) * 10).Take(10);
        }
        
        // Counts every matching notification rather than only the returned page, so page 2 returns
        // rows 11 to 20 while total may still be 35.
        total = _context.Notifications.Count(n => n.UserId == userId && (!unseenOnly || !n.Seen));
        
        return notifications;
    }
    
    public void MarkUserNotificationsRead(string userId)
    {
        var notifications = _context.Notifications.Where(n => n.UserId == userId && !n.Seen);

        // The loaded entities are tracked by the context, so setting Seen is enough for
        // SaveChanges to write them back.
        foreach (var notification in notifications)
        {
            notification.Seen = true;
        }

        _context.SaveChanges();
    }

    public void MarkRead(int id)
    {
        var notification = FindById(id);
        
        notification.Seen = true;
        _context.SaveChanges();
    }
}
