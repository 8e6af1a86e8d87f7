/*
 * Reads effects, where a set Deleted value marks a soft delete. The list and the lookup by code
 * skip deleted rows. The lookup by id does not filter and throws when the id is absent.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataModel;
using Microsoft.EntityFrameworkCore;

namespace JalneTec.RalriTia.DataAccess;

public partial class DataManager
{
    public async Task<IList<BusinessObject.Effect>> ListEffects()
    {
        using MainDbContext db = GetDbContext(true);
        List<DataModel.Effect> list = await db.Effect
            .Where(x => !x.Deleted.HasValue)
            .OrderBy(x => x.Code)
            .ToListAsync();
        return list.Select(x => Transform.Effect(x)!).ToList();
    }

    public async Task<BusinessObject.Effect?> GetEffect(int effectId)
    {
        using MainDbContext db = GetDbContext(true);
        // There is no Deleted filter here, so a soft-deleted effect is still returned by id, and
        // SingleAsync throws for an unknown id.
        DataModel.Effect dm = await db.Effect
            .Where(x => x.EffectId == effectId)
            .SingleAsync();
        return Transform.Effect(dm);
    }

    public async Task<BusinessObject.Effect?> GetEffectByCode(string code)
    {
        using MainDbContext db = GetDbContext(true);
        // Because of the Deleted filter, a code freed by a soft delete resolves to the live row;
        // null means no live effect has the code.
        DataModel.Effect? dm = await db.Effect
            .Where(x => x.Code == code && !x.Deleted.HasValue)
            .SingleOrDefaultAsync();
        if (dm == null)
            return null;
        return Transform.Effect(dm);
    }
}
