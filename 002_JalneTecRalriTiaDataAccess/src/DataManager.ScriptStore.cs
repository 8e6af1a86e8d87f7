/*
 * Reads and replaces the JSON store of a script by its id. Both methods use SingleAsync, so an
 * unknown id throws. The save loads the tracked row, sets StoreJson and saves it.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataModel;
using Microsoft.EntityFrameworkCore;

namespace JalneTec.RalriTia.DataAccess;

public partial class DataManager
{
    public async Task<string> GetScriptStoreJson(int scriptId)
    {
        using MainDbContext db = GetDbContext(true);
        return await db.Script
            .Where(x => x.ScriptId == scriptId)
            .Select(x => x.StoreJson)
            .SingleAsync();
    }

    public async Task SaveScriptStoreJson(int scriptId, string json)
    {
        using MainDbContext db = GetDbContext();
        DataModel.Script item = await db.Script
            .Where(x => x.ScriptId == scriptId)
            .SingleAsync();

        // Only StoreJson changes; no other column on the script row is touched.
        item.StoreJson = json;

        await db.SaveChangesAsync();
    }
}
