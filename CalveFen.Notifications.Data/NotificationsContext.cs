/*
 * Entity Framework Core context for the notifications store. It opens a SQLite database and maps
 * notifications, subjects, subscriptions and admin tasks, and the repositories below query and
 * save through its sets.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using CalveFen.Core.Domain;
using CalveFen.Notifications.Domain.Models;

namespace CalveFen.Notifications.Data;

public class NotificationsContext : DbContext
{
    // One logger factory for every context, so EF keeps one internal service provider for them all.
    private static readonly ILoggerFactory DebugLoggerFactory = LoggerFactory.Create(builder => builder.AddDebug());

    private IConfiguration Configuration { get; }

    public DbSet<Notification> Notifications { get; set; }
    public DbSet<Subject> Subjects { get; set; }
    public DbSet<Subscription> Subscriptions { get; set; }
    public DbSet<AdminTask> AdminTasks { get; set; }

    public NotificationsContext(IConfiguration configuration)
    {
        Configuration = configuration;
    }
    
    /// <summary>
    /// Runs when the context is first used, so the configuration must hold the "DBConnection"
    /// string by then.
    /// </summary>
    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder) 
        => optionsBuilder
            .UseSqlite(Configuration.GetConnectionString("DBConnection"))
            .UseLoggerFactory(DebugLoggerFactory);

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        base.OnModelCreating(modelBuilder);
        
        // A subscription is identified by its subject and user together, so a user can hold at
        // most one subscription per subject.
        modelBuilder.Entity<Subscription>().HasKey(s => new { s.SubjectId, s.UserId });
        
        modelBuilder.Entity<Subject>().HasIndex(s => new { s.Code }).IsUnique();
        
        // Code is stored as text, and the unique index above applies to that stored value.
        modelBuilder.Entity<Subject>().Property(e => e.Code).HasConversion<string>();
    }
}
