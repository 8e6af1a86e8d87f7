/*
 * Hooks EF Core saves: SavingChanges and SavingChangesAsync both run TrimNames on the context,
 * then hand back the incoming result unchanged, so the save goes on as EF Core decided.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Trims leading and trailing white space from the Name of every row that is added or changed,
/// before it is saved.
/// </summary>
public class TrimNamesInterceptor : SaveChangesInterceptor
{
    public static readonly TrimNamesInterceptor Instance = new();

    public override InterceptionResult<int> SavingChanges(DbContextEventData eventData, InterceptionResult<int> result)
    {
        TrimNames(eventData.Context);
        return result;
    }

    public override ValueTask<InterceptionResult<int>> SavingChangesAsync(DbContextEventData eventData, InterceptionResult<int> result, CancellationToken cancellationToken = default)
    {
        TrimNames(eventData.Context);
        return ValueTask.FromResult(result);
    }

    private static void TrimNames(DbContext? context)
    {
        if (context == null)
            return;

        foreach (var entry in context.ChangeTracker.Entries())
        {
            // Unchanged, deleted and detached entries are left alone; only rows about to be
            // inserted or updated are trimmed.
            if (entry.State != EntityState.Added && entry.State != EntityState.Modified)
                continue;

            // Only a string property named exactly Name counts; entity types without one give null
            // and are skipped.
            var name = entry.Properties.FirstOrDefault(p => p.Metadata.Name == "Name" && p.Metadata.ClrType == typeof(string));
            // Writes back only when trimming shortens the value: " Stage " (7 chars) becomes
            // "Stage" (5), and a name of spaces alone becomes empty.
            if (name?.CurrentValue is string value && value.Length != value.Trim().Length)
                name.CurrentValue = value.Trim();
        }
    }
}
