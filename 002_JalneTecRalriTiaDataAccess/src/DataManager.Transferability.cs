using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using Microsoft.EntityFrameworkCore;

namespace JalneTec.RalriTia.DataAccess;

/// <summary>
/// Methods required for the transferability of a show.
/// </summary>
public partial class DataManager : IDataManager
{

  /// <summary>
  /// Create zones given a list of zone objects.
  /// </summary>
  public static async Task<Dictionary<string, (BusinessObject.Zone, DataModel.Zone)>> CreateZoneIfNonExistent(
    IList<BusinessObject.Zone> newZones, DataModel.MainDbContext db)
  {

    Dictionary<string, (BusinessObject.Zone, DataModel.Zone)> ret = new(StringComparer.OrdinalIgnoreCase);

    if (newZones.Count == 0)
      return ret;

    // Cache existing zone names/codes to avoid N+1 queries
    var existing = await db.Zone.Where(x => x.Deleted == null)
      .Select(x => new { x.Name, x.Code }).ToListAsync();

    HashSet<string> existingNames = new(existing.Select(x => x.Name.Trim()),
      StringComparer.OrdinalIgnoreCase);

    // Codes compare case-sensitively, unlike names, so "zone1" and "ZONE1" can coexist.
    HashSet<string> usedCodes = new(existing.Select(x => x.Code));

    // Find the highest existing ZONE{n} number for auto codes
    int nextCodeNumber = 0;
    foreach (string code in usedCodes)
    {
      // Only codes of the form ZONE followed by an integer count; "ZONE7" gives 7, so the next
      // auto code is ZONE8. Other codes are ignored here but still block duplicates.
      if (code.StartsWith("ZONE") && int.TryParse(code.AsSpan(4), out int n) && n > nextCodeNumber)
        nextCodeNumber = n;
    }

    foreach (BusinessObject.Zone api in newZones)
    {
      api.Name = api.Name.Trim();

      if (api.Name.Length == 0)
        throw new ArgumentException("A new zone needs a name");

      // Adding to existingNames also catches a name repeated within newZones, not only one already
      // in the database; names are compared trimmed and ignoring case.
      if (!existingNames.Add(api.Name))
        throw new DuplicateException($"Zone {api.Name} already exists");

      if (string.IsNullOrEmpty(api.Code))
      {
        do
          api.Code = $"ZONE{++nextCodeNumber}";
        while (usedCodes.Contains(api.Code));
      }

      // A supplied code is checked against stored codes and codes given earlier in this batch. An
      // auto code can still clash with a later supplied code in the same batch, which then throws.
      if (!usedCodes.Add(api.Code))
        throw new DuplicateException($"Duplicate zone code {api.Code}");

      var dbZone = new DataModel.Zone { Created = DateTimeOffset.UtcNow };
      Transform.ZoneToDb(api, dbZone);

      // Zones are only added to the context; saving is left to the caller, so a throw mid-batch
      // leaves earlier zones tracked but unsaved.
      db.Zone.Add(dbZone);

      ret[api.Name] = (api, dbZone);
    }

    return ret;
  }

  /// <summary>
  /// Get a single fixture instance as business object with all required properties.
  /// </summary>
  public async Task<FixtureInstance> GetFixtureInstance(int fixtureInstanceId)
  {
    using DataModel.MainDbContext db = GetDbContext(true);
    var obj = await db.FixtureInstance.Where(x => x.FixtureInstanceId == fixtureInstanceId)
      .Select(x => new { Model = x, ZoneName = x.Zone.Name })
      .SingleAsync();

    return Transform.FixtureInstance(obj.Model, obj.ZoneName);
  }

  /// <summary>
  /// Get a single fixture profile as business object.
  /// </summary>
  public async Task<FixtureProfile> GetFixtureProfile(int fixtureProfileId)
  {
    FixtureProfile ret;
    // Negative ids never reach the database.
    if (fixtureProfileId < 0)
    {
      // Negative ids address plugin-contributed profiles, resolved from the PluginProfileCatalog.
      if (!PluginProfileCatalog.TryGetById(fixtureProfileId, out FixtureProfile p))
        throw new InvalidOperationException($"Plugin fixture profile {fixtureProfileId} is not available (plugin not loaded)");

      ret = p;
    }
    else
    {
      using DataModel.MainDbContext db = GetDbContext(true);
      DataModel.FixtureProfile obj = await db.FixtureProfile
        .Where(x => x.FixtureProfileId == fixtureProfileId)
        .SingleAsync();

      ret = Transform.FixtureProfile(obj);
    }

    return ret;
  }

  /// <summary>
  /// Map the code of every fixture instance that is not deleted to its id.
  /// </summary>
  private static async Task<Dictionary<string, int>> GetFixtureInstanceIdsByCode(DataModel.MainDbContext db)
  {
    var instances = await db.FixtureInstance
      .Where(x => x.Deleted == null)
      .Select(x => new { x.Code, x.FixtureInstanceId })
      .ToListAsync();

    // Several live instances may share a code; the first returned wins, and that order is not
    // fixed by the query.
    return instances.GroupBy(x => x.Code).ToDictionary(g => g.Key, g => g.First().FixtureInstanceId);
  }
}
