/*
 * Entity Framework context for the notification store, exposing notifications, subjects,
 * subscriptions and admin tasks as sets. OnModelCreating adds no configuration of its own.
 */
using Microsoft.EntityFrameworkCore;
using CalveFen.Notifications.Domain.Models;

namespace CalveFen.Notifications.Data
{
    public class NotificationsContext : DbContext
    {
        public DbSet<Notification> Notifications { get; set; }
        public DbSet<Subject> Subjects { get; set; }
        public DbSet<Subscription> Subscriptions { get; set; }
        public DbSet<AdminTask> AdminTasks { get; set; }
        /// <summary>
        /// EF Core calls this while setting up each context instance; it selects SQL Server with a
        /// fixed connection string.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            string conStr = @"Server=sql-server.example;Database=BackEndDataBase;User Id=<db-user>;Password=<db-password>";

            optionsBuilder.UseSqlServer(conStr);
            optionsBuilder.EnableDetailedErrors();
        }
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
        }
    }
}
