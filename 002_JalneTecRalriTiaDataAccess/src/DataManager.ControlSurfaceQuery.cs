/*
 * Reads control surfaces with their OSC client, banks, sections and each assignment's bindings,
 * actions and button appearance loaded eagerly, then maps them to business objects.
 * ControlSurfaceQuery holds the shared include list that both the list and single-item reads build
 * on. ValidateControlSurface throws when a MIDI binding repeats within one bank or within the
 * bank-less assignments.
 */
using Microsoft.EntityFrameworkCore;

using JalneTec.RalriTia.DataModel;

namespace JalneTec.RalriTia.DataAccess
{
    public partial class DataManager : IDataManager
    {
        private IQueryable<DataModel.ControlSurface> ControlSurfaceQuery(
            MainDbContext db
        )
        {
            // Each ThenInclude needs its own Include of Assignments; EF Core merges the repeated
            // paths into one load.
            return
                db.ControlSurface
                    .Include(s => s.OscClient)
                    .Include(s => s.Banks)
                    .Include(s => s.Sections)
                    .Include(s => s.Assignments).ThenInclude(a => a.MidiBinding)
                    .Include(s => s.Assignments).ThenInclude(a => a.OscBinding)
                    .Include(s => s.Assignments).ThenInclude(a => a.TriggerAction)
                    .Include(s => s.Assignments).ThenInclude(a => a.ContinuousAction)
                    .Include(s => s.Assignments).ThenInclude(a => a.ButtonAppearance);
        }

        public async Task<IList<BusinessObject.ControlSurface>> ListControlSurfaces()
        {
            using var db = GetDbContext(true);
            // ToListAsync runs the query before Select, so Transform maps the rows in memory
            // rather than being translated to SQL. Only rows whose Deleted is null are listed.
            return (await ControlSurfaceQuery(db)
                .Where(x => x.Deleted == null)
                .ToListAsync())
                .Select(x => Transform.ControlSurface(x, null))
                .ToList();
        }

        public async Task<BusinessObject.ControlSurface> GetControlSurface(int controlSurfaceId)
        {
            using var db = GetDbContext(true);
            // SingleAsync throws when no row or several rows match. There is no Deleted filter
            // here, so a deleted surface can still be fetched by id.
            DataModel.ControlSurface dataControlSurface = await ControlSurfaceQuery(db)
                .Where(x => x.ControlSurfaceId == controlSurfaceId)
                .SingleAsync();

            return Transform.ControlSurface(dataControlSurface, null);
        }

        /// <summary>
        /// Rejects a control surface where several assignments share the same
        /// MIDI binding inside the same bank, or across the globals collection.
        /// </summary>
        private static void ValidateControlSurface(BusinessObject.ControlSurface value)
        {
            // Assignments without a bank get a null BankBucket and are grouped together as
            // globals. For example, two bank-2 assignments with the same type, channel 0 and
            // number 60 form one group of count 2.
            var duplicates = value.Assignments
                .Where(a => a.MidiBinding is not null)
                .GroupBy(a => new
                {
                    BankBucket = a.Bank?.BankIndex,
                    a.MidiBinding!.MessageType,
                    a.MidiBinding.Channel,
                    a.MidiBinding.Number,
                })
                .Where(g => g.Count() > 1)
                .ToList();

            if (duplicates.Count == 0)
            {
                return;
            }

            // Only the first duplicate group is reported.
            var first = duplicates[0];
            string bankDescription = first.Key.BankBucket is null
                ? "globals"
                : $"bank {first.Key.BankBucket.Value}";
            throw new InvalidOperationException(
                $"Duplicate MIDI binding inside {bankDescription}: " +
                $"{first.Key.MessageType} ch{first.Key.Channel + 1} #{first.Key.Number} " +
                $"is bound to {first.Count()} assignments. " +
                $"Each (channel, type, number) tuple must be unique within a bank or within the globals collection.");
        }
    }
}
