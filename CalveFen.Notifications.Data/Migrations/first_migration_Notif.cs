/*
 * Creates the notification store's four tables and records the entity model they map to. Up builds
 * AdminTasks, Notifications and Subjects, then Subscriptions, which needs Subjects for its foreign
 * key, and finally a unique index on Subjects.Code. Down drops the tables with Subscriptions going
 * before Subjects. BuildTargetModel describes the same entities, keys and relationship through the
 * model builder, and EF Core uses it when comparing this state with the current model.
 */
using CalveFen.Notifications.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.EntityFrameworkCore.ChangeTracking;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace CalveFen.Notifications.Data.Migrations
{
    [DbContext(typeof(NotificationsContext))]
    [Migration("20230106140659_first_migration_Notif")]
    public partial class first_migration_Notif : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Column types follow the SQLite provider: DateTime values are kept as TEXT and bool
            // values as INTEGER, and the Autoincrement annotation makes the store generate each
            // new Id.
            migrationBuilder.CreateTable(
                name: "AdminTasks",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Title = table.Column<string>(type: "TEXT", nullable: true),
                    Body = table.Column<string>(type: "TEXT", nullable: true),
                    Permission = table.Column<string>(type: "TEXT", nullable: true),
                    Subject = table.Column<string>(type: "TEXT", nullable: true),
                    Date = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Done = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // A task is found only by its generated Id; no other column of this table is
                    // indexed or unique.
                    table.PrimaryKey("PK_AdminTasks", x => x.Id);
                });

            // UserId is a plain nullable TEXT column with no foreign key, so a notification row
            // holds whatever user id string it is given. Seen and Date must always have values
            // because they are not nullable.
            migrationBuilder.CreateTable(
                name: "Notifications",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Title = table.Column<string>(type: "TEXT", nullable: true),
                    Body = table.Column<string>(type: "TEXT", nullable: true),
                    Link = table.Column<string>(type: "TEXT", nullable: true),
                    Date = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UserId = table.Column<string>(type: "TEXT", nullable: true),
                    Seen = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Notifications", x => x.Id);
                });

            // Code is the only required column besides the key; a row without a Code is rejected
            // by the NOT NULL constraint.
            migrationBuilder.CreateTable(
                name: "Subjects",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Data = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Subjects", x => x.Id);
                });

            // Subscriptions has no Id of its own. A row is one user's settings for one subject,
            // with separate InApp and Email flags and the address kept in UserEmail.
            migrationBuilder.CreateTable(
                name: "Subscriptions",
                columns: table => new
                {
                    SubjectId = table.Column<int>(type: "INTEGER", nullable: false),
                    UserId = table.Column<string>(type: "TEXT", nullable: false),
                    InApp = table.Column<bool>(type: "INTEGER", nullable: false),
                    Email = table.Column<bool>(type: "INTEGER", nullable: false),
                    UserEmail = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // The composite key allows at most one row per subject and user, so a second
                    // insert for subject 3 and user "u1" fails instead of adding a duplicate.
                    table.PrimaryKey("PK_Subscriptions", x => new { x.SubjectId, x.UserId });
                    // Cascade delete means removing a subject also removes every subscription
                    // whose SubjectId points at it. A subscription cannot be stored for an Id that
                    // Subjects lacks.
                    table.ForeignKey(
                        name: "FK_Subscriptions_Subjects_SubjectId",
                        column: x => x.SubjectId,
                        principalTable: "Subjects",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The unique index makes Code a second identity for subjects. Inserting a second
            // subject with a Code already in use fails, so lookups by Code can expect at most one
            // row.
            migrationBuilder.CreateIndex(
                name: "IX_Subjects_Code",
                table: "Subjects",
                column: "Code",
                unique: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "AdminTasks");

            migrationBuilder.DropTable(
                name: "Notifications");

            // Subscriptions is dropped before Subjects because its foreign key references
            // Subjects; the other two tables have no links and could go in any order.
            migrationBuilder.DropTable(
                name: "Subscriptions");

            migrationBuilder.DropTable(
                name: "Subjects");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder.HasAnnotation("ProductVersion", "10.0.15");

            // Each Entity block restates one table as the model sees it, giving property types,
            // the key and the table name to match the columns Up creates.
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

            // Code is required here to match the NOT NULL column, and HasIndex with IsUnique
            // mirrors the index created in Up.
            modelBuilder.Entity("CalveFen.Notifications.Domain.Models.Subject", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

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

                    // The key is declared with SubjectId first, in the same order as the composite
                    // primary key built in Up.
                    b.HasKey("SubjectId", "UserId");

                    b.ToTable("Subscriptions");
                });

            modelBuilder.Entity("CalveFen.Notifications.Domain.Models.Subscription", b =>
                {
                    // Subscription has no navigation back to Subject (the null argument), while
                    // Subject reaches its subscriptions through the Subs collection. IsRequired
                    // means every subscription must belong to a subject.
                    b.HasOne("CalveFen.Notifications.Domain.Models.Subject", null)
                        .WithMany("Subs")
                        .HasForeignKey("SubjectId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("CalveFen.Notifications.Domain.Models.Subject", b =>
                {
                    // Registers Subs as Subject's collection of subscriptions, the many side named
                    // in the relationship above.
                    b.Navigation("Subs");
                });
#pragma warning restore 612, 618
        }
    }
}
