/*
 * Loads one timeline with its events and tracks, converts it, then sets each cue event's cue type
 * from the non-deleted Cue row with the same code.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.WelvaLio.Contract;
using Microsoft.EntityFrameworkCore;

namespace JalneTec.RalriTia.DataAccess
{
    public partial class DataManager : IDataManager
    {
        public async Task<Timeline> GetTimeline(int timelineId)
        {
            using (var db = GetDbContext(true))
            {
                // SingleAsync throws unless exactly one timeline has this id.
                var value = await db.Timeline
                    .Include(x => x.Events)
                    .Include(x => x.Tracks)
                    .SingleAsync(x => x.TimelineId == timelineId);

                var timeline = Transform.Timeline(value, null);

                // Resolve the cue type of each cue event from the Cue table by code.
                var cueCodes = await db.Cue
                    .Where(x => !x.Deleted.HasValue)
                    .Select(x => new { x.Code, x.CueType })
                    .ToListAsync();

                // Cue codes are fetched once before the loop, so matching runs in memory rather
                // than one query per event.
                foreach (var ev in timeline.Events)
                {
                    if (ev.Type == TimelineEventTypes.Cue && ev.PlayCode != null)
                    {
                        // When several rows share a code, the first one returned wins.
                        var match = cueCodes.FirstOrDefault(x => x.Code == ev.PlayCode);
                        // Parsing ignores case; with no match or an unparsable type, CueType is
                        // left unchanged.
                        if (match != null && Enum.TryParse<CueTypes>(match.CueType, true, out var ct))
                            ev.CueType = ct;
                    }
                }

                return timeline;
            }
        }
    }
}
