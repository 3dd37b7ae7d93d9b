using CalveFen.Notifications.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace CalveFen.Notifications.Data.Migrations
{
    [DbContext(typeof(NotificationsContext))]
    partial class NotificationsContextModelSnapshot : ModelSnapshot
    {
        /// <summary>
        /// EF Core migration tooling compares new model changes against this snapshot and rewrites
        /// it whenever a migration is added. Manual edits are therefore overwritten.
        /// </summary>
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
        }
    }
}
