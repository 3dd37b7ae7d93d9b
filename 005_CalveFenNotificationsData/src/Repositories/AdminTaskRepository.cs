using CalveFen.Core.Domain;
using CalveFen.Notifications.Domain.Models;
using CalveFen.Notifications.Data.Interfaces;

namespace CalveFen.Notifications.Data.Repositories
{
    public partial class AdminTaskRepository : Repository<AdminTask>, IAdminTasksRepository
    {
    }
}
