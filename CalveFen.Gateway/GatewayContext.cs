/*
 * Entity Framework context whose one table holds the gateway's request logs.
 */
using Microsoft.EntityFrameworkCore;

namespace CalveFen.Gateway
{
    public class GatewayContext(DbContextOptions<GatewayContext> options) : DbContext(options)
    {
        public DbSet<RequestLog> RequestLogs { get; set; }
    }
}
