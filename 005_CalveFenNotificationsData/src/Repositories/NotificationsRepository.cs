using Microsoft.EntityFrameworkCore;
using CalveFen.Core.Bus;
using CalveFen.Core.Domain;
using CalveFen.Notifications.Data.Interfaces;
using CalveFen.Notifications.Domain.Models;

namespace CalveFen.Notifications.Data.Repositories
{
    public partial class NotificationsRepository : Repository<Notification>, INotificationsRepository
    {
    }
}
