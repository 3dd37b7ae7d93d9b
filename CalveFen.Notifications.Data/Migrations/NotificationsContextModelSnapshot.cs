/*
 * Describes the notifications database model that EF Core migration tooling compares against: four
 * entity types, each mapped to its own table with INTEGER or TEXT columns. AdminTask, Notification
 * and Subject each have an integer key generated on insert. Subscription is keyed by subject and
 * user together, and its subject link is required and cascades on delete. The relationship is
 * split into a later block for the foreign key and one for the navigation.
 */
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
#pragma warning disable 612, 618
            modelBuilder.HasAnnotation("ProductVersion", "10.0.15");

            // Booleans such as Done are stored as INTEGER and DateTime as TEXT, following the
            // column types declared throughout this model.
            modelBuilder.Entity("CalveFen.Notifications.Domain.Models.AdminTask", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("Body")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("Date")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Done")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Permission")
                        .HasColumnType("TEXT");

                    b.Property<string>("Subject")
                        .HasColumnType("TEXT");

                    b.Property<string>("Title")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.ToTable("AdminTasks");
                });

            // UserId is a plain text column with no foreign key, so nothing in this model ties a
            // notification to a stored user. Seen is the flag a read mark would set.
            modelBuilder.Entity("CalveFen.Notifications.Domain.Models.Notification", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("Body")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("Date")
                        .HasColumnType("TEXT");

                    b.Property<string>("Link")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Seen")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Title")
                        .HasColumnType("TEXT");

                    b.Property<string>("UserId")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.ToTable("Notifications");
                });

            modelBuilder.Entity("CalveFen.Notifications.Domain.Models.Subject", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // Code must be present, and the unique index below means a second subject with
                    // an existing code is rejected by the database when it is saved.
                    b.Property<string>("Code")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("Data")
                        .HasColumnType("TEXT");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("Code")
                        .IsUnique();

                    b.ToTable("Subjects");
                });

            modelBuilder.Entity("CalveFen.Notifications.Domain.Models.Subscription", b =>
                {
                    // Neither key column is generated; callers supply both values.
                    b.Property<int>("SubjectId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("UserId")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Email")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("InApp")
                        .HasColumnType("INTEGER");

                    b.Property<string>("UserEmail")
                        .HasColumnType("TEXT");

                    // With this composite key a user has at most one subscription row per subject,
                    // so the Email and InApp flags on that one row carry both channels.
                    b.HasKey("SubjectId", "UserId");

                    b.ToTable("Subscriptions");
                });

            modelBuilder.Entity("CalveFen.Notifications.Domain.Models.Subscription", b =>
                {
                    // The null navigation name means Subscription has no property pointing back to
                    // its Subject. IsRequired means every subscription must reference an existing
                    // subject, and Cascade means deleting a subject deletes its subscriptions too.
                    b.HasOne("CalveFen.Notifications.Domain.Models.Subject", null)
                        .WithMany("Subs")
                        .HasForeignKey("SubjectId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("CalveFen.Notifications.Domain.Models.Subject", b =>
                {
                    // Subs is the collection side of the relationship above, holding a subject's
                    // subscriptions.
                    b.Navigation("Subs");
                });
#pragma warning restore 612, 618
        }
    }
}
