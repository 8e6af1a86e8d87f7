/*
 * Builds the schema of the compiled entity model in a temporary folder and checks that every DbSet
 * can be queried against it. It also checks that the model holds fifty entity types. A saved
 * schedule and preset must keep their values when a new context reads them back. Deleting a
 * trigger action must cascade to the schedule that uses it.
 */
using JalneTec.RalriTia.DataModel;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace RalriTia.Tests.DataModel;

public class MainDbContextTests : IDisposable
{
    /// <summary>
    /// The database goes in a db sub-folder of a unique temp folder, so Dispose deletes the parent
    /// and everything the context created inside it.
    /// </summary>
    private readonly string databaseFolder = Path.Combine(Path.GetTempPath(), "ralritia-db-" + Guid.NewGuid().ToString("N"), "db");

    public void Dispose()
    {
        SqliteConnection.ClearAllPools();
        Directory.Delete(Path.GetDirectoryName(databaseFolder)!, true);
    }

    [Fact]
    public void CompiledModelReadsEveryTableOfTheSchemaItCreates()
    {
        using var db = new MainDbContext(databaseFolder);
        // EnsureCreated returns true only when it created the database, which also shows the
        // folder started empty.
        Assert.True(db.Database.EnsureCreated());

        // Reflection finds every DbSet property the context declares, so every table is queried
        // without naming each one.
        foreach (var set in typeof(MainDbContext).GetProperties().Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>)))
        {
            // IQueryable is covariant, so the cast to rows of object holds for any entity type.
            var rows = (IQueryable<object>)set.GetValue(db)!;
            Assert.Empty(rows.ToList());
        }
        // Any change to the number of entity types in the model has to update this count.
        Assert.Equal(50, db.Model.GetEntityTypes().Count());
    }

    [Fact]
    public void SavedRowKeepsItsDefaultsLinksAndTrimmedName()
    {
        using (var db = new MainDbContext(databaseFolder))
        {
            db.Database.EnsureCreated();
            var action = new TriggerAction { Type = "PLAY", Mode = "NORMAL", TargetState = "ON", ControlValueOperation = "SET", OutputEventOperation = "PLAY", PlayCode = "C1" };
            // The name is stored with surrounding spaces, and the read-back below expects it
            // trimmed.
            db.Schedule.Add(new Schedule { Name = " Morning ", Code = "S1", StartTimeMode = "FIXED", EndTimeMode = "FIXED", StartTime = TimeSpan.FromHours(8), StartDate = new DateOnly(2026, 1, 1), TriggerAction = action });
            db.Preset.Add(new Preset { Name = "Warm", Code = "P1", Content = "{}" });
            db.SaveChanges();
        }

        // A second context reads from the file, not from the entities the first context tracked.
        using (var db = new MainDbContext(databaseFolder))
        {
            var schedule = db.Schedule.Include(s => s.TriggerAction).Single();
            Assert.Equal(("Morning", TimeSpan.FromHours(8), new DateOnly(2026, 1, 1), "C1"), (schedule.Name, schedule.StartTime, schedule.StartDate, schedule.TriggerAction!.PlayCode));
            // A preset saved with dimmer 0 keeps it; the column default is only for rows inserted without it.
            Assert.Equal(0.0, db.Preset.Single().Dimmer);

            // Deleting the action deletes the schedule that fires it.
            db.TriggerAction.Remove(schedule.TriggerAction);
            // With the action gone, the cascade leaves no schedule rows.
            db.SaveChanges();
            Assert.Empty(db.Schedule);
        }
    }
}
