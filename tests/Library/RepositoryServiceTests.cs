/*
 * Exercises the generic Repository and Service over an in-memory SQLite database through a small
 * Widget entity. The test builds the context on one open connection and creates four widgets. It
 * then checks tracked and untracked reads, the count, filtered and paged Find calls, an update
 * read back after clearing the change tracker, and a delete.
 */
using CalveFen.Core.Domain;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace CalveFen.Tests.Library;

public class Widget : Model
{
    public string Name { get; set; }
    public int? Size { get; set; }
}

public class WidgetContext(SqliteConnection connection) : DbContext
{
    public DbSet<Widget> Widgets { get; set; }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder) => optionsBuilder.UseSqlite(connection);
}

public class WidgetRepository(WidgetContext context) : Repository<Widget>(context);

public class RepositoryServiceTests
{
    [Fact]
    public void ServiceCreatesReadsListsFindsUpdatesAndDeletesThroughTheRepository()
    {
        // An in-memory SQLite database exists only while its connection stays open, so the
        // connection is opened first and EnsureCreated builds the schema on it.
        using var connection = new SqliteConnection("Data Source=:memory:");
        connection.Open();
        using var context = new WidgetContext(connection);
        context.Database.EnsureCreated();
        var repository = new WidgetRepository(context);
        var service = new Service<Widget>(repository);

        var bolt = service.Create(new Widget { Name = "bolt", Size = 3 });
        service.Create(new Widget { Name = "nut", Size = 1 });
        service.Create(new Widget { Name = "gear", Size = 3 });
        service.Create(new Widget { Name = "axle", Size = 3 });

        Assert.Same(bolt, service.GetById(bolt.Id));
        var untracked = service.GetByIdUntracked(bolt.Id);
        // The untracked read yields a new object the context does not follow, while GetById
        // returns the very instance Create stored.
        Assert.NotSame(bolt, untracked);
        Assert.Equal(EntityState.Detached, context.Entry(untracked).State);
        Assert.Equal(4, service.GetAll().Count());

        // Size 3 only, ordered by name, the first skipped, two taken.
        Assert.Equal(["bolt", "gear"], repository.Find(new { Size = (int?)3, Name = (string)null }, "Name", 2, 1).Select(w => w.Name));
        // With no Name property and no paging, all three size-3 widgets come back in name order,
        // so the null Name in the call above adds no condition.
        Assert.Equal(["axle", "bolt", "gear"], repository.Find(new { Size = 3 }, "Name", null, null).Select(w => w.Name));
        Assert.Equal(["nut"], repository.Find(w => w.Size < 2, null, null, null).Select(w => w.Name));

        bolt.Name = "screw";
        service.Update(bolt);
        // Clearing the tracker makes the next GetById load the row from the database again, so the
        // new name proves Update was saved and not only changed in memory.
        context.ChangeTracker.Clear();
        Assert.Equal("screw", service.GetById(bolt.Id).Name);

        service.Delete(bolt.Id);
        Assert.Null(service.GetById(bolt.Id));
        Assert.Equal(3, service.GetAll().Count());
    }
}
