using Microsoft.EntityFrameworkCore;
using CalveFen.Notifications.Data.Interfaces;
using CalveFen.Notifications.Domain.Models;

namespace CalveFen.Notifications.Data.Repositories
{
    public partial class SubscriptionsRepository : ISubscriptionsRepository
    {
    }
}
