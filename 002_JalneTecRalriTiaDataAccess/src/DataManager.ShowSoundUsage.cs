/*
 * Lists the shows that use a sound. It first takes Show entities already tracked by the context
 * with a matching SoundId. It then adds the matching shows from the database. Finally it drops any
 * result whose show id belongs to a tracked entry in the Deleted state.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataModel;
using Microsoft.EntityFrameworkCore;

namespace JalneTec.RalriTia.DataAccess;

public partial class DataManager
{
    public async Task<IList<SoundLink>> GetSoundUsage(int soundId)
    {
        using MainDbContext db = GetDbContext();
        List<SoundLink> result = [];

        // The tracked entities are read first, so shows added but not yet saved in this context
        // appear too.
        result.AddRange(db.ChangeTracker.Entries<DataModel.Show>()
            .Select(x => x.Entity)
            .Where(e => e.SoundId == soundId)
            .Select(s => new SoundLink
            {
                SoundLinkId = s.ShowId,
                Type = SoundLinkTypes.SHOW,
                Name = s.Name!
            }));

        // The database query sees only saved rows, so its results can repeat shows that the
        // tracked step already found.
        result.AddRange(
            await db.Show
                .Where(x => x.SoundId == soundId)
                .Select(x => new SoundLink
                {
                    SoundLinkId = x.ShowId,
                    Type = SoundLinkTypes.SHOW,
                    Name = x.Name!
                })
                .ToListAsync());

        // Determine if there is a result in the change tracker that was deleted
        result.RemoveAll(s => db.ChangeTracker.Entries<DataModel.Show>().Where(e => e.Entity.ShowId == s.SoundLinkId && e.State == EntityState.Deleted).Any());

        return result;
    }
}
