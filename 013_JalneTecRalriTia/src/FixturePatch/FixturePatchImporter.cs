/*
 * Builds an import preview from a parsed fixture sheet and, from the same pass, lists the fixture
 * instances to save, the live fixtures to delete and the zones to create. Run indexes the live
 * fixtures by code and the profiles by id. BuildTypes groups rows that describe their fixture type
 * in text and matches each group to a profile. Each row is then resolved in sheet order into a
 * cloned or new target, with errors and warnings on its row model. After that, generated codes are
 * handed out and channel overlaps are resolved. Last, each target is compared with its live
 * fixture to pick a status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.WebModel;

namespace JalneTec.RalriTia.FixturePatch
{
    /// <summary>
    /// Turns a parsed sheet into a preview (create/update/unchanged/delete, errors, things to double-check)
    /// and, once the user confirms, into the fixtures that get saved.
    /// </summary>
    public static class FixturePatchImporter
    {
        /// <summary>
        /// Status strings written to each preview row; Run sets the final status of sheet rows, and
        /// only DELETE rows come from the overlap pass.
        /// </summary>
        public const string StatusNew = "NEW";
        public const string StatusUpdate = "UPDATE";
        public const string StatusUnchanged = "UNCHANGED";
        public const string StatusDelete = "DELETE";
        public const string StatusError = "ERROR";

        /// <summary>
        /// How a text fixture type was resolved: by a mapping the user chose, by an exact profile
        /// and personality match, or not at all yet.
        /// </summary>
        public const string MatchExact = "EXACT";
        public const string MatchMapped = "MAPPED";
        public const string MatchNone = "NONE";

        /// <summary>
        /// Upper bound of the copies range checked in ResolveRow; a row outside 1 to MaxCopies is
        /// an error.
        /// </summary>
        public const int MaxCopies = 680;

        /// <summary>
        /// Codes that AssignGeneratedCodes hands out are this prefix followed by a number, such as
        /// LIGHT7.
        /// </summary>
        private const string GeneratedCodePrefix = "LIGHT";

        /// <summary>
        /// Working state for one sheet row: Existing is the live fixture with the row's code, or
        /// null for a new fixture. Target is what gets saved, and Profile and Personality are set
        /// only when ResolveProfile settles them.
        /// </summary>
        private sealed class RowWork
        {
            public required FixturePatchSheetRow Row { get; init; }
            public required FixturePatchRowModel Model { get; init; }
            /// <summary>
            /// Settable because it stays null for rows without a matching live code.
            /// </summary>
            public FixtureInstance? Existing { get; set; }
            /// <summary>
            /// For an existing fixture this is a clone, so the live instance stays as it was and
            /// Describe can compare the two.
            /// </summary>
            public required FixtureInstance Target { get; init; }
            public FixtureProfile? Profile { get; set; }
            public Personality? Personality { get; set; }
        }

        /// <summary>
        /// Working state for one distinct text fixture type, shared by every row with the same
        /// TypeKey.
        /// </summary>
        private sealed class TypeWork
        {
            public required FixturePatchTypeModel Model { get; init; }
            public FixtureProfile? Profile { get; set; }
            public Personality? Personality { get; set; }
            /// <summary>
            /// Set only by a mapping that names a template fixture; rows of this type then copy its
            /// hidden functions and custom options.
            /// </summary>
            public FixtureInstance? Template { get; set; }
            public string? Error { get; set; }
            /// <summary>
            /// First positive footprint found among the type's rows; it helps the matcher when no
            /// exact profile exists.
            /// </summary>
            public int? Footprint { get; set; }
        }

        public static FixturePatchImportResult Run(
            FixturePatchSheet sheet,
            FixturePatchImportContext context,
            FixturePatchImportOptionsModel? options = null)
        {
            // Missing options behave like a default options object, so TypeMappings may still be
            // null and is handled in BuildTypes.
            options ??= new FixturePatchImportOptionsModel();
            // Zones are created only when the caller asked for it and the context allows it; the
            // preview still reports the permission on its own.
            var createZones = options.CreateZones && context.CanCreateZones;

            // Codes match case-insensitively, and with TryAdd the first live fixture with a given
            // code is the one every row finds.
            var liveByCode = new Dictionary<string, FixtureInstance>(StringComparer.OrdinalIgnoreCase);
            foreach (var fixture in context.Fixtures)
                liveByCode.TryAdd(fixture.Code, fixture);

            // The first profile with a given id wins; every later lookup by FixtureProfileId goes
            // through this map.
            var profilesById = new Dictionary<int, FixtureProfile>();
            foreach (var profile in context.Profiles)
                profilesById.TryAdd(profile.FixtureProfileId, profile);

            // Types are built before any row is resolved, because ResolveProfile reads a type's
            // match through the same key.
            var types = BuildTypes(sheet, context, options, liveByCode, profilesById);

            var preview = new FixturePatchPreviewModel
            {
                CanCreateZones = context.CanCreateZones,
                IgnoredHeaders = sheet.IgnoredHeaders,
                Types = [.. types.Values.Select(t => t.Model)],
            };

            // codesInFile maps each code to the first line that used it, for duplicate checks and
            // for code generation. newZones maps a normalized zone name to the spelling that will
            // be created.
            var work = new List<RowWork>();
            var codesInFile = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            var newZones = new Dictionary<string, string>();

            // Rows are resolved in sheet order, so when a code or a new zone name repeats, the
            // earlier line is the one that counts.
            foreach (var row in sheet.Rows)
                work.Add(ResolveRow(sheet, row, context, createZones, liveByCode, profilesById, types, codesInFile, newZones));

            // Codes are generated only after every row is read, so numbers already written in the
            // sheet are skipped too.
            AssignGeneratedCodes(work, context, codesInFile);
            // Overlaps need final codes, names and addresses, so this runs after all rows and
            // codes are settled.
            var deletions = ResolveOverlaps(work, context, profilesById, options.ReplaceOverlaps);

            var result = new FixturePatchImportResult { Preview = preview };

            // Fills each row's display fields from its resolved target, then decides the status;
            // rows with errors are never saved.
            foreach (var w in work)
            {
                var model = w.Model;
                model.Code = w.Target.Code ?? string.Empty;
                model.Name = w.Target.Name ?? string.Empty;
                // The address shows as slot.channel only when both are positive, so a row with a
                // missing or invalid address shows an empty cell.
                model.Address = w.Target.CosmosId > 0 && w.Target.StartChannel > 0
                    ? $"{w.Target.CosmosId}.{w.Target.StartChannel}"
                    : string.Empty;
                model.Copies = w.Target.Copies;
                model.Profile = w.Profile is null ? string.Empty : $"{w.Profile.Manufacturer} - {w.Profile.Name}";
                model.Personality = w.Personality?.Name ?? string.Empty;
                model.Zone = w.Target.ZoneName ?? string.Empty;

                if (model.Errors.Count > 0)
                {
                    model.Status = StatusError;
                    preview.ErrorCount++;
                }
                else if (w.Existing is null)
                {
                    model.Status = StatusNew;
                    preview.NewCount++;
                    result.ToSave.Add(w.Target);
                }
                else
                {
                    // An existing fixture counts as changed only if Describe finds a difference;
                    // unchanged rows are left out of ToSave.
                    model.Changes = Describe(w.Existing, w.Target, profilesById);
                    if (model.Changes.Count == 0)
                    {
                        model.Status = StatusUnchanged;
                        preview.UnchangedCount++;
                    }
                    else
                    {
                        model.Status = StatusUpdate;
                        preview.UpdateCount++;
                        result.ToSave.Add(w.Target);
                    }
                }

                // WarningCount counts rows that have at least one warning, not the warnings
                // themselves.
                if (model.Warnings.Count > 0)
                    preview.WarningCount++;

                preview.Rows.Add(model);
            }

            // Deleted fixtures come after all sheet rows in the preview, each naming the imported
            // rows that take its channels.
            foreach (var (existing, replacedBy) in deletions)
            {
                result.ToDelete.Add(existing);
                preview.DeleteCount++;

                preview.Rows.Add(new FixturePatchRowModel
                {
                    Status = StatusDelete,
                    Code = existing.Code,
                    Name = existing.Name,
                    Address = $"{existing.CosmosId}.{existing.StartChannel}",
                    Copies = existing.Copies,
                    Profile = profilesById.TryGetValue(existing.FixtureProfileId, out var p) ? $"{p.Manufacturer} - {p.Name}" : string.Empty,
                    Personality = existing.Personality ?? string.Empty,
                    Zone = existing.ZoneName ?? string.Empty,
                    Changes = [$"Replaced by {string.Join(", ", replacedBy.Select(w => $"{w.Target.Name} ({w.Target.Code})"))}"],
                });
            }

            // Zones to create: named by the sheet but not by any zone we saw, and wanted by at least one fixture we save
            var wanted = result.ToSave.Where(f => f.ZoneId is null && f.ZoneName is not null).Select(f => f.ZoneName!).ToHashSet();
            // Only the first spelling of each zone is created, and only if a fixture being saved
            // still points at that name without a zone id. A zone named only by rows with errors
            // is not created.
            foreach (var name in newZones.Values.Where(wanted.Contains))
            {
                result.NewZones.Add(new Zone { Name = name, Code = string.Empty });
                preview.NewZones.Add(name);
            }

            // One error anywhere blocks the whole import. Example: 3 new rows and 1 error give
            // CanApply false, while 0 errors and only unchanged rows give false as well.
            preview.CanApply = preview.ErrorCount == 0 && preview.NewCount + preview.UpdateCount + preview.DeleteCount > 0;
            return result;
        }

        // ------------ types ---------------------------------------------------------------------------------

        public static string TypeKey(string manufacturer, string profile, string personality) =>
            $"{manufacturer.Trim().ToLowerInvariant()}|{profile.Trim().ToLowerInvariant()}|{personality.Trim().ToLowerInvariant()}";

        /// <summary>True when the row describes a profile in text: Manufacturer/Profile cells and no Template/Profile Code.</summary>
        private static bool UsesTypeText(FixturePatchSheetRow row) =>
            row.IsBlank(FixturePatchFields.ProfileCode) && row.IsBlank(FixturePatchFields.Template)
            && (!row.IsBlank(FixturePatchFields.Manufacturer) || !row.IsBlank(FixturePatchFields.Profile));

        /// <summary>
        /// True when the row still names the profile its fixture already uses (blank personality counts - it keeps
        /// theirs).
        /// </summary>
        private static bool KeepsExistingProfile(FixturePatchSheetRow row, Dictionary<string, FixtureInstance> liveByCode, Dictionary<int, FixtureProfile> profilesById,
            out FixtureProfile? profile, out Personality? personality)
        {
            // Outputs are cleared first so that every false return leaves both null.
            profile = null;
            personality = null;
            var code = row.Get(FixturePatchFields.Code);

            // Needs a non-blank code that matches a live fixture whose profile is still known.
            if (code.Length == 0 || !liveByCode.TryGetValue(code, out var live) || !profilesById.TryGetValue(live.FixtureProfileId, out var current))
                return false;
            if (!FixturePatchTypeMatcher.NamesProfile(row.Get(FixturePatchFields.Manufacturer), row.Get(FixturePatchFields.Profile), current))
                return false;

            var wanted = row.Get(FixturePatchFields.Personality);
            // A blank personality keeps the fixture's current one, or falls back to the profile
            // default if the stored name no longer resolves. A given name must match exactly.
            personality = wanted.Length > 0 ? FixturePatchTypeMatcher.ExactPersonality(current, wanted)
                                            : current.GetPersonality(live.Personality) ?? FixturePatchTypeMatcher.DefaultPersonality(current);
            if (personality is null)
                return false;

            profile = current;
            return true;
        }

        /// <summary>
        /// Groups the text-described rows by TypeKey, then resolves each group: a user mapping
        /// first, then an exact match, and otherwise only a suggestion. Rows of a type left with no
        /// profile fail later in ResolveProfile.
        /// </summary>
        private static Dictionary<string, TypeWork> BuildTypes(
            FixturePatchSheet sheet, FixturePatchImportContext context, FixturePatchImportOptionsModel options,
            Dictionary<string, FixtureInstance> liveByCode, Dictionary<int, FixtureProfile> profilesById)
        {
            var mappings = new Dictionary<string, FixturePatchTypeMappingModel>();
            // With duplicate keys, the later mapping in the list replaces the earlier one;
            // mappings without a key are ignored.
            foreach (var mapping in options.TypeMappings ?? new List<FixturePatchTypeMappingModel>())
            {
                if (!string.IsNullOrEmpty(mapping.Key))
                    mappings[mapping.Key] = mapping;
            }

            // a fixture type that already has instances is the one worth suggesting for things like it
            var inUseProfileIds = context.Fixtures.Select(f => f.FixtureProfileId).ToHashSet();

            var types = new Dictionary<string, TypeWork>();

            foreach (var row in sheet.Rows)
            {
                // This skip uses the same test as ResolveProfile, so rows that keep their own
                // profile never create a type for the user to confirm.
                if (!UsesTypeText(row) || KeepsExistingProfile(row, liveByCode, profilesById, out _, out _))
                    continue;

                var manufacturer = row.Get(FixturePatchFields.Manufacturer);
                var profile = row.Get(FixturePatchFields.Profile);
                var personality = row.Get(FixturePatchFields.Personality);
                var key = TypeKey(manufacturer, profile, personality);

                if (!types.TryGetValue(key, out var work))
                {
                    work = new TypeWork
                    {
                        Model = new FixturePatchTypeModel
                        {
                            Key = key,
                            Manufacturer = manufacturer,
                            Profile = profile,
                            Personality = personality,
                            Match = MatchNone,
                        },
                    };

                    types[key] = work;
                }

                // RowCount tells the user how many sheet rows a mapping choice affects.
                work.Model.RowCount++;

                // Only the first row with a positive integer footprint sets it; later rows of the
                // same type cannot change it.
                if (work.Footprint is null && int.TryParse(row.Get(FixturePatchFields.Footprint),
                        System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var footprint) && footprint > 0)
                {
                    work.Footprint = footprint;
                }
            }

            foreach (var work in types.Values)
            {
                var model = work.Model;

                // A mapping that no longer applies, for example because its template was deleted,
                // falls through to exact matching instead of failing the type.
                if (mappings.TryGetValue(model.Key, out var mapping) && ApplyMapping(work, mapping, liveByCode, profilesById))
                {
                    model.Match = MatchMapped;
                    model.Resolved = mapping;
                    continue;
                }

                var exact = FixturePatchTypeMatcher.ExactProfile(model.Manufacturer, model.Profile, context.Profiles);
                // An exact profile match alone is not enough; the personality must match exactly
                // too, or the type only gets a suggestion.
                var exactPersonality = exact is null ? null : FixturePatchTypeMatcher.ExactPersonality(exact, model.Personality);

                if (exact is not null && exactPersonality is not null)
                {
                    work.Profile = exact;
                    work.Personality = exactPersonality;
                    model.Match = MatchExact;
                    model.Resolved = new FixturePatchTypeMappingModel
                    {
                        Key = model.Key,
                        FixtureProfileId = exact.FixtureProfileId,
                        Personality = exactPersonality.Name,
                    };
                    continue;
                }

                // A suggestion never sets Profile, so the type's rows stay in error until the user
                // confirms a mapping and runs the import again.
                Suggest(work, exact, context, inUseProfileIds);
            }

            return types;
        }

        /// <summary>
        /// Fills the type from a user mapping and reports whether it gave a usable personality. A
        /// template code takes precedence over a profile id.
        /// </summary>
        private static bool ApplyMapping(TypeWork type, FixturePatchTypeMappingModel mapping,
            Dictionary<string, FixtureInstance> liveByCode, Dictionary<int, FixtureProfile> profilesById)
        {
            if (!string.IsNullOrEmpty(mapping.TemplateCode))
            {
                // The template must be a live fixture whose profile is known, or the mapping does
                // not apply.
                if (!liveByCode.TryGetValue(mapping.TemplateCode, out var template) || !profilesById.TryGetValue(template.FixtureProfileId, out var profile))
                    return false;

                type.Template = template;
                type.Profile = profile;
                // The template's own personality is used, or the profile default if that name no
                // longer resolves.
                type.Personality = profile.GetPersonality(template.Personality) ?? FixturePatchTypeMatcher.DefaultPersonality(profile);
                return type.Personality is not null;
            }

            if (mapping.FixtureProfileId is { } id && profilesById.TryGetValue(id, out var exact))
            {
                type.Profile = exact;
                // A profile-id mapping needs a personality that matches exactly; a null
                // personality is passed as an empty string.
                type.Personality = FixturePatchTypeMatcher.ExactPersonality(exact, mapping.Personality ?? string.Empty);
                return type.Personality is not null;
            }

            return false;
        }

        private static void Suggest(TypeWork type, FixtureProfile? exactProfile, FixturePatchImportContext context, ISet<int> inUse)
        {
            var model = type.Model;

            // If the profile matched exactly but the personality did not, that profile is kept at
            // full confidence. Otherwise the matcher's best guess is used only when its confidence
            // reaches 0.4.
            var (profile, confidence) = exactProfile is not null ? (exactProfile, 1.0)
                : FixturePatchTypeMatcher.BestProfile(model.Manufacturer, model.Profile, context.Profiles, inUse, type.Footprint);
            if (profile is null || confidence < 0.4)
                return;

            var personality = FixturePatchTypeMatcher.GuessPersonality(profile, model.Personality, type.Footprint);
            if (personality is null)
                return;

            // an existing fixture of this profile to copy, preferably one with the personality guessed for this type
            var fixtures = context.Fixtures
                .Where(f => f.FixtureProfileId == profile.FixtureProfileId && profile.GetPersonality(f.Personality) is not null)
                .OrderBy(f => f.Code, StringComparer.OrdinalIgnoreCase)
                .ToList();

            // Fixtures are sorted by code, so the first in code order wins. A fixture with a
            // different personality is used only when the sheet gave no personality.
            var like = fixtures.FirstOrDefault(f => ReferenceEquals(profile.GetPersonality(f.Personality), personality))
                ?? (model.Personality.Length == 0 ? fixtures.FirstOrDefault() : null);

            // When a live fixture can be copied, the suggestion is a template mapping, and its
            // label shows that fixture's own personality.
            if (like is not null && profile.GetPersonality(like.Personality) is { } likePersonality)
            {
                model.Suggestion = new FixturePatchTypeMappingModel { Key = model.Key, TemplateCode = like.Code };
                model.SuggestionLabel = $"Like {like.Name} ({like.Code}): {profile.Manufacturer} - {profile.Name}, {likePersonality.Name}";
                return;
            }

            // Without a fixture to copy, the suggestion names the profile and the guessed
            // personality directly.
            model.Suggestion = new FixturePatchTypeMappingModel { Key = model.Key, FixtureProfileId = profile.FixtureProfileId, Personality = personality.Name };
            model.SuggestionLabel = $"{profile.Manufacturer} - {profile.Name}, {personality.Name}";
        }

        // ------------ rows ----------------------------------------------------------------------------------

        private static RowWork ResolveRow(
            FixturePatchSheet sheet, FixturePatchSheetRow row, FixturePatchImportContext context, bool createZones,
            Dictionary<string, FixtureInstance> liveByCode,
            Dictionary<int, FixtureProfile> profilesById,
            Dictionary<string, TypeWork> types,
            Dictionary<string, int> codesInFile,
            Dictionary<string, string> newZones)
        {
            // Status starts as ERROR; Run overwrites it once all rows and overlaps are known.
            var model = new FixturePatchRowModel { Line = row.Line, Status = StatusError };
            var errors = model.Errors;
            var warnings = model.Warnings;

            // -- which fixture this is --
            var code = row.Get(FixturePatchFields.Code);
            FixtureInstance? existing = null;

            if (code.Length > 0)
            {
                // A repeated code is an error on every later row and names the first line. The
                // live fixture is still looked up, so the row shows what it would change.
                if (codesInFile.TryGetValue(code, out var firstLine))
                    errors.Add($"Code {code} is also on line {firstLine}.");
                else
                    codesInFile[code] = row.Line;

                liveByCode.TryGetValue(code, out existing);
            }

            // A new fixture starts enabled with one copy and an empty name. An existing one is
            // cloned, so its current values stay unless a cell changes them.
            var target = existing is null
                ? new FixtureInstance { Code = code, Name = string.Empty, Enabled = true, Copies = 1 }
                : Clone(existing);

            var work = new RowWork { Row = row, Model = model, Existing = existing, Target = target };

            // -- name, address and how many copies, checked now --
            if (!row.IsBlank(FixturePatchFields.Name))
                target.Name = row.Get(FixturePatchFields.Name);

            if (!row.IsBlank(FixturePatchFields.Enabled))
            {
                if (FixturePatchFormat.TryParseBool(row.Get(FixturePatchFields.Enabled), out var enabled))
                    target.Enabled = enabled;
                else
                    errors.Add($"Enabled \"{row.Get(FixturePatchFields.Enabled)}\" is not Yes or No.");
            }

            ResolveAddress(row, target, existing, errors);

            // A blank Copies cell keeps the current count, yet the range check below still runs on
            // it.
            if (!row.IsBlank(FixturePatchFields.Copies))
            {
                if (int.TryParse(row.Get(FixturePatchFields.Copies), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var copies))
                    target.Copies = copies;
                else
                    errors.Add($"Copies \"{row.Get(FixturePatchFields.Copies)}\" is not a number.");
            }

            if (target.Copies < 1 || target.Copies > MaxCopies)
                errors.Add($"Copies must be 1 to {MaxCopies}.");

            // -- what it is --
            var template = ResolveProfile(row, work, context, liveByCode, profilesById, types, errors);

            // Without a Zone column the cloned zone stays; with the column, a blank cell clears
            // it.
            if (sheet.Has(FixturePatchFields.Zone))
                ResolveZone(row.Get(FixturePatchFields.Zone), target, context, createZones, newZones, errors, warnings);

            // -- copy trims --
            ResolveTrims(sheet, row, target, errors, warnings);

            // -- functions and custom options --
            ResolveFunctionsAndOptions(sheet, row, work, template, errors, warnings);

            // A missing name is filled from the profile when one was resolved; it is an error only
            // when there is no profile either.
            if (string.IsNullOrWhiteSpace(target.Name))
            {
                if (work.Profile is not null)
                {
                    target.Name = work.Profile.Name;
                    warnings.Add("No name in the file; named after the profile.");
                }
                else
                {
                    errors.Add("Name is missing.");
                }
            }

            // told about this here, where it is chosen, not only after the employee hunts for it on the Outputs page
            if (target.CosmosId > 0 && !context.SlotHasEnabledOutput(target.CosmosId))
                warnings.Add($"Slot {target.CosmosId} has no enabled output, so this fixture sends nothing until one is set up on the Outputs page.");

            // a plugin has its own account of what each channel does
            if (errors.Count == 0 && work.Personality is not null)
                warnings.AddRange(context.PluginMappingWarnings(target, work.Personality));

            return work;
        }

        private static void ResolveZone(string zoneText, FixtureInstance target, FixturePatchImportContext context, bool createZones,
            Dictionary<string, string> newZones, List<string> errors, List<string> warnings)
        {
            // A blank zone cell removes the fixture from its zone.
            if (zoneText.Length == 0)
            {
                target.ZoneId = null;
                target.ZoneName = null;
                return;
            }

            // A match on an existing zone gives the row that zone's id and stored name, whatever
            // spelling the sheet used.
            var existing = FixturePatchZones.Find(context.Zones, zoneText);
            if (existing is not null)
            {
                target.ZoneId = existing.ZoneId;
                target.ZoneName = existing.Name;
                return;
            }

            // The similar zone is looked up either way, so both the new-zone warning and the error
            // hint can name it.
            var similar = FixturePatchZones.Similar(context.Zones, zoneText);
            var normalized = FixturePatchZones.Normalize(zoneText);

            // Text that normalizes to nothing cannot become a new zone and falls through to the
            // error.
            if (createZones && normalized.Length > 0)
            {
                if (!newZones.TryGetValue(normalized, out var name))
                {
                    // the first spelling wins
                    name = zoneText;
                    newZones[normalized] = name;
                }

                // A null ZoneId with a ZoneName marks a zone still to be created; Run and Describe
                // both rely on that pair.
                target.ZoneId = null;
                target.ZoneName = name;

                if (similar is not null)
                    warnings.Add($"Creates zone \"{name}\"; there is already a zone called \"{similar.Name}\".");

                return;
            }

            var hint = similar is null ? string.Empty : $" Did you mean \"{similar.Name}\"?";
            // The error text offers Create missing zones only when the context allows creating
            // zones.
            var offer = context.CanCreateZones ? "Turn on Create missing zones, add it on the Zones page, or clear the cell." : "Add it on the Zones page, or clear the cell.";
            errors.Add($"Zone \"{zoneText}\" does not exist.{hint} {offer}");
        }

        private static void ResolveAddress(FixturePatchSheetRow row, FixtureInstance target, FixtureInstance? existing, List<string> errors)
        {
            // A Patch cell takes precedence over Start Channel; both are parsed together with the
            // Slot cell.
            var address = !row.IsBlank(FixturePatchFields.Patch) ? row.Get(FixturePatchFields.Patch) : row.Get(FixturePatchFields.StartChannel);

            // When parsing fails, the target keeps its cloned address and only the problem is
            // reported.
            if (!FixturePatchAddress.TryParse(row.Get(FixturePatchFields.Slot), address, out var cosmosId, out var startChannel, out var problem))
            {
                errors.Add(problem);
                return;
            }

            // A null slot means the cell was blank: an existing fixture keeps its slot and a new
            // one gets slot 1.
            if (cosmosId is not null)
                target.CosmosId = cosmosId.Value;
            else if (existing is not null)
                { /* leave it */ }
            else
                target.CosmosId = 1;

            // A blank start channel keeps the existing fixture's channel, but a new fixture must
            // have one.
            if (startChannel is not null)
                target.StartChannel = startChannel.Value;
            else if (existing is null)
                errors.Add("Start channel (address) is missing.");

            if (target.CosmosId < 1)
                errors.Add($"Slot {target.CosmosId} is not valid; slots start at 1. If the sheet counts universes from 0, add 1 to them.");

            // The channel range is checked only when a channel was given or already exists, so a
            // new row without one gets just the missing-channel error.
            if ((startChannel is not null || existing is not null) && (target.StartChannel < 1 || target.StartChannel > 512))
                errors.Add($"Start channel {target.StartChannel} is outside 1-512.");

        }

        /// <summary>
        /// Picks the profile and personality from the first source that applies: Profile Code,
        /// Template, text naming the current profile, a text type, or the existing fixture's own
        /// profile. It returns the template, if any, for copying functions and options.
        /// </summary>
        private static FixtureInstance? ResolveProfile(
            FixturePatchSheetRow row, RowWork work, FixturePatchImportContext context,
            Dictionary<string, FixtureInstance> liveByCode,
            Dictionary<int, FixtureProfile> profilesById,
            Dictionary<string, TypeWork> types,
            List<string> errors)
        {
            var existing = work.Existing;
            var personalityText = row.Get(FixturePatchFields.Personality);

            FixtureProfile? profile = null;
            Personality? personality = null;
            FixtureInstance? template = null;

            if (!row.IsBlank(FixturePatchFields.ProfileCode))
            {
                var profileCode = row.Get(FixturePatchFields.ProfileCode);

                // plugin profile IDs are only unique within their own plugin, so prefer a profile already in use here
                var candidates = context.Profiles.Where(p => string.Equals(p.ExternalId, profileCode, StringComparison.OrdinalIgnoreCase)).ToList();
                // With several profiles sharing the code, the existing fixture's profile wins,
                // then one whose name equals the Profile cell, then the first.
                profile = candidates.FirstOrDefault(p => p.FixtureProfileId == existing?.FixtureProfileId)
                       ?? candidates.FirstOrDefault(p => string.Equals(p.Name, row.Get(FixturePatchFields.Profile), StringComparison.OrdinalIgnoreCase))
                       ?? candidates.FirstOrDefault();

                if (profile is null)
                {
                    // A code that starts with "plugin:" gets a message pointing at its plugin, not
                    // at the profile library.
                    errors.Add(profileCode.StartsWith("plugin:", StringComparison.OrdinalIgnoreCase)
                        ? $"Profile code {profileCode} is not available. Is its plugin installed and running?"
                        : $"Profile code {profileCode} is not in the profile library.");
                    return null;
                }

                personality = PickPersonality(profile, personalityText, existing, errors);
            }
            else if (!row.IsBlank(FixturePatchFields.Template))
            {
                var templateCode = row.Get(FixturePatchFields.Template);

                if (!liveByCode.TryGetValue(templateCode, out template))
                {
                    errors.Add($"Template {templateCode} is not a patched fixture.");
                    return null;
                }

                if (!profilesById.TryGetValue(template.FixtureProfileId, out profile))
                {
                    errors.Add($"The profile of template {templateCode} is not available.");
                    return null;
                }

                // An explicit personality must exist on the template's profile; otherwise the
                // template's own personality is used, or the default.
                personality = personalityText.Length > 0
                    ? PickPersonality(profile, personalityText, null, errors)
                    : profile.GetPersonality(template.Personality) ?? FixturePatchTypeMatcher.DefaultPersonality(profile);
            }
            else if (UsesTypeText(row) && KeepsExistingProfile(row, liveByCode, profilesById, out profile, out personality))
            {
                // it names the profile the fixture already uses, so the type match below (and its confirmation) is not wanted
            }
            else if (UsesTypeText(row))
            {
                // This key is built the same way as in BuildTypes, and those rows were grouped
                // there, so the lookup finds their type.
                var key = TypeKey(row.Get(FixturePatchFields.Manufacturer), row.Get(FixturePatchFields.Profile), personalityText);
                var type = types[key];
                // TypeKey links the row to its type so the preview can show which rows one choice
                // covers.
                work.Model.TypeKey = key;

                // A type that is only suggested or unmatched has no profile yet, and every row of
                // it is an error until a mapping is chosen.
                if (type.Profile is null || type.Personality is null)
                {
                    var typeName = $"{type.Model.Manufacturer} {type.Model.Profile}".Trim();
                    errors.Add($"Fixture type \"{typeName}\" is not matched to a profile yet. Pick one under Fixture types.");
                    return null;
                }

                profile = type.Profile;
                personality = type.Personality;
                template = type.Template;
            }
            else if (existing is not null && profilesById.TryGetValue(existing.FixtureProfileId, out var current))
            {
                profile = current;
                personality = personalityText.Length > 0 ? PickPersonality(current, personalityText, null, errors) : current.GetPersonality(existing.Personality);
            }
            else if (existing is null)
            {
                errors.Add("No fixture type: fill in Profile (and Manufacturer), Profile Code or Template.");
                return null;
            }

            // When no profile or personality was settled, the target keeps its cloned type and the
            // row's errors say why.
            if (profile is null || personality is null)
                return template;

            work.Profile = profile;
            work.Personality = personality;

            var target = work.Target;
            target.FixtureProfileId = profile.FixtureProfileId;
            // For a negative profile id, the ExternalId is stored as PluginProfileCode; for any
            // other profile that field is cleared.
            target.PluginProfileCode = profile.FixtureProfileId < 0 ? profile.ExternalId : null;

            // keep the exact personality name someone already has, even if it differs in case from the profile's
            if (existing is not null && existing.FixtureProfileId == profile.FixtureProfileId && ReferenceEquals(profile.GetPersonality(existing.Personality), personality))
                target.Personality = existing.Personality;
            else if (template is not null && ReferenceEquals(profile.GetPersonality(template.Personality), personality))
                target.Personality = template.Personality;
            else
                target.Personality = personality.Name;

            return template;
        }

        /// <summary>
        /// Resolves a personality name on a profile and adds an error listing the valid names when
        /// it does not match.
        /// </summary>
        private static Personality? PickPersonality(FixtureProfile profile, string text, FixtureInstance? existing, List<string> errors)
        {
            // A blank name on a fixture that keeps its profile keeps the fixture's personality, or
            // the default if that no longer resolves.
            if (text.Length == 0 && existing is not null && existing.FixtureProfileId == profile.FixtureProfileId)
                return profile.GetPersonality(existing.Personality) ?? FixturePatchTypeMatcher.DefaultPersonality(profile);

            var personality = FixturePatchTypeMatcher.ExactPersonality(profile, text);
            if (personality is null)
            {
                var available = string.Join(", ", (profile.Personalities ?? new List<Personality>()).Select(p => p.Name));
                errors.Add($"{profile.Manufacturer} - {profile.Name} has no personality \"{text}\". It has: {available}.");
            }

            return personality;
        }

        private static void ResolveTrims(FixturePatchSheet sheet, FixturePatchSheetRow row, FixtureInstance target, List<string> errors, List<string> warnings)
        {
            // With a Copy Trims column, a blank cell removes the trims and a parsed list replaces
            // them.
            if (sheet.Has(FixturePatchFields.CopyTrims))
            {
                var text = row.Get(FixturePatchFields.CopyTrims);

                if (text.Length == 0)
                {
                    target.IntensityTrims = null;
                }
                else if (FixturePatchFormat.TryParseTrims(text, out var trims))
                {
                    // Example: "100% 80% 50%" for 2 copies gives a warning, and
                    // NormalizeIntensityTrims fits the list to the copy count.
                    if (trims.Count > Math.Max(1, target.Copies))
                        warnings.Add($"Copy Trims has {trims.Count} values for {target.Copies} copies; the extra ones are dropped.");

                    target.IntensityTrims = FixtureInstance.NormalizeIntensityTrims(trims, target.Copies);
                }
                else
                {
                    // When parsing fails, the cloned trims stay as they were and the row gets an
                    // error.
                    errors.Add($"Copy Trims \"{text}\" is not a list of percentages (e.g. 100% 80%).");
                }
            }
            else
            {
                // An Update keeps the trims it already has.
                target.IntensityTrims = FixtureInstance.NormalizeIntensityTrims(target.IntensityTrims, target.Copies);
            }

            // A copy trimmed to 0% stays dark.
            var dark = new List<int>();
            // Copy numbers are 1-based. Example: trims 1.0, 0 and 0.5 warn that copy #2 stays
            // dark.
            foreach (var (trim, i) in (target.IntensityTrims ?? Array.Empty<double>()).Select((v, i) => (v, i)))
            {
                if (trim <= 0) dark.Add(i + 1);
            }

            if (dark.Count > 0)
                warnings.Add($"Copy #{string.Join(", #", dark)} trimmed to 0% and will stay dark.");
        }

        private static void ResolveFunctionsAndOptions(FixturePatchSheet sheet, FixturePatchSheetRow row, RowWork work, FixtureInstance? template, List<string> errors, List<string> warnings)
        {
            var target = work.Target;
            var existing = work.Existing;

            // A changed profile id or personality string on an existing fixture means its old
            // functions and options may not fit, so they are reset below unless the sheet or a
            // template gives new ones.
            var profileChanged = existing is not null && work.Profile is not null
                                 && (existing.FixtureProfileId != target.FixtureProfileId || existing.Personality != target.Personality);

            // -- hidden functions --
            var hiddenText = row.Get(FixturePatchFields.HiddenFunctions);
            // Precedence: the cell's list, then the template's list, then empty when the column
            // exists or the type changed. Otherwise the cloned list stays.
            if (hiddenText.Length > 0)
            {
                target.HiddenFunctions = FixturePatchFormat.ParseList(hiddenText);
            }
            else if (template is not null)
            {
                target.HiddenFunctions = [.. template.HiddenFunctions];
            }
            else if (sheet.Has(FixturePatchFields.HiddenFunctions) || profileChanged)
            {
                target.HiddenFunctions = [];
            }

            // Hidden functions are checked only when a personality was resolved; names not among
            // its single or multi function ids are dropped with a warning.
            if (target.HiddenFunctions.Count > 0 && work.Personality is not null)
            {
                // The engine fills the personality's function lists in on demand.
                work.Personality.PopulateFunctions();

                // Function ids match case-insensitively.
                var known = work.Personality.GetSingleFunctions().Select(f => f.Id)
                    .Concat(work.Personality.GetMultiFunctions().Select(f => f.Id))
                    .ToHashSet(StringComparer.OrdinalIgnoreCase);

                var unknown = target.HiddenFunctions.Where(f => !known.Contains(f)).ToList();
                if (unknown.Count > 0)
                {
                    warnings.Add($"Hidden Functions: {string.Join(", ", unknown)} not in this personality, ignored.");
                    target.HiddenFunctions = target.HiddenFunctions.Where(known.Contains).ToList();
                }
            }

            // -- custom options --
            var optionsText = row.Get(FixturePatchFields.CustomOptions);
            // Same precedence as hidden functions. A value that does not parse is an error and
            // leaves the cloned options in place.
            if (optionsText.Length > 0)
            {
                if (FixturePatchFormat.TryParseOptions(optionsText, out var options))
                    target.CustomOptions = options;
                else
                    errors.Add($"Custom Options \"{optionsText}\" is not Name=Value; Name=Value.");
            }
            else if (template is not null)
            {
                // The template's options are copied into a new dictionary, so the target does not
                // share the template's instance.
                target.CustomOptions = new Dictionary<string, string>(template.CustomOptions);
            }
            else if (sheet.Has(FixturePatchFields.CustomOptions) || profileChanged)
            {
                target.CustomOptions = new Dictionary<string, string>();
            }
        }

        private static void AssignGeneratedCodes(List<RowWork> work, FixturePatchImportContext context, Dictionary<string, int> codesInFile)
        {
            // Carry on after the highest generated number already in use.
            var next = 0;
            // Live codes and the codes written in the sheet are both scanned for the prefix
            // followed by an integer. Example: LIGHT3 live and light12 in the sheet make the next
            // codes LIGHT13, LIGHT14.
            foreach (var code in context.Fixtures.Select(f => f.Code).Concat(codesInFile.Keys))
            {
                if (code.StartsWith(GeneratedCodePrefix, StringComparison.OrdinalIgnoreCase)
                    && int.TryParse(code.Substring(GeneratedCodePrefix.Length), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var number)
                    && number > next)
                {
                    next = number;
                }
            }

            // Only rows whose Code cell was blank get a generated code, in sheet order.
            foreach (var w in work.Where(w => string.IsNullOrEmpty(w.Target.Code)))
            {
                w.Target.Code = $"{GeneratedCodePrefix}{++next}";
            }
        }

        /// <summary>
        /// Reports the fixtures that share channels and, when asked to, works out which existing fixtures the
        /// imported ones take the channels of so they can be deleted.
        /// </summary>
        private static List<(FixtureInstance Existing, List<RowWork> ReplacedBy)> ResolveOverlaps(
            List<RowWork> work, FixturePatchImportContext context, Dictionary<int, FixtureProfile> profilesById, bool replace)
        {
            // Sheet rows are keyed by their index (0 and up); live fixtures that no row updates
            // are keyed -1, -2 and so on, so the two kinds can be told apart.
            var entries = new List<FixturePatchOverlaps.Entry>();

            for (var i = 0; i < work.Count; i++)
            {
                var w = work[i];
                // Rows with errors or no personality have no reliable channel span and take no
                // part in overlap checks.
                if (w.Model.Errors.Count > 0 || w.Personality is null)
                    continue;

                entries.Add(new FixturePatchOverlaps.Entry(i, w.Target.Name, w.Target.CosmosId, w.Target.StartChannel, w.Personality.MaxChannels, w.Target.Copies));
            }

            // Live fixtures that a row updates are left out, so an update is not reported as
            // overlapping its own old address.
            var updatedIds = work.Where(w => w.Existing is not null).Select(w => w.Existing!.FixtureInstanceId).ToHashSet();
            var untouched = new Dictionary<int, FixtureInstance>();
            var key = -1;

            foreach (var fixture in context.Fixtures.Where(f => !updatedIds.Contains(f.FixtureInstanceId)))
            {
                // A live fixture whose profile or personality cannot be found counts as 0
                // channels.
                var maxChannels = profilesById.TryGetValue(fixture.FixtureProfileId, out var profile) && profile.GetPersonality(fixture.Personality) is { } p ? p.MaxChannels : 0;

                untouched[key] = fixture;
                entries.Add(new FixturePatchOverlaps.Entry(key--, fixture.Name, fixture.CosmosId, fixture.StartChannel, maxChannels, fixture.Copies));
            }

            var deletions = new List<(FixtureInstance, List<RowWork>)>();
            if (replace)
            {
                // Each existing fixture goes into deletions only if at least one overlapping row
                // takes new channels. A row that keeps its old address, copies and type replaces
                // nothing.
                foreach (var (k, overlapped) in FixturePatchOverlaps.FindKeys(entries))
                {
                    if (k >= 0)
                        continue;

                    var replaces = overlapped.Where(o => o >= 0 && TakesNewChannels(work[o])).Select(o => work[o]).ToList();
                    if (replaces.Count > 0)
                        deletions.Add((untouched[k], replaces));
                }

                // Fixtures that are about to be replaced no longer count as overlapping.
                var replacedKeys = deletions.Select(r => r.Item1.FixtureInstanceId).ToHashSet();
                // Dropping them before Find means the remaining rows are warned only about
                // overlaps that will still exist after the import.
                entries.RemoveAll(e => e.Key < 0 && replacedKeys.Contains(untouched[e.Key].FixtureInstanceId));
            }

            // Warnings go only to sheet rows; each lists the names of everything it still
            // overlaps.
            foreach (var (k, overlappingNames) in FixturePatchOverlaps.Find(entries))
            {
                if (k >= 0)
                    work[k].Model.Warnings.Add("Overlaps with: " + string.Join(", ", overlappingNames));
            }

            // Deletions are ordered by slot, then start channel, which is the order they appear in
            // the preview.
            return [.. deletions.OrderBy(r => r.Item1.CosmosId).ThenBy(r => r.Item1.StartChannel)];
        }

        /// <summary>
        /// True for a new fixture, or when the address, copy count, profile or personality differs
        /// from the live fixture.
        /// </summary>
        private static bool TakesNewChannels(RowWork w)
        {
            var existing = w.Existing;
            var target = w.Target;

            return existing is null || existing.CosmosId != target.CosmosId || existing.StartChannel != target.StartChannel || existing.Copies != target.Copies
                || existing.FixtureProfileId != target.FixtureProfileId || existing.Personality != target.Personality;
        }

        // ------------ preview details -----------------------------------------------------------------------

        private static List<string> Describe(FixtureInstance before, FixtureInstance after, Dictionary<int, FixtureProfile> profilesById)
        {
            // Each difference becomes one readable line; an empty list means the row is unchanged
            // and is not saved.
            var changes = new List<string>();

            if (before.Name != after.Name) changes.Add($"Name \"{before.Name}\" → \"{after.Name}\"");
            if (before.Enabled != after.Enabled) changes.Add(after.Enabled ? "Enabled" : "Disabled");
            if (before.CosmosId != after.CosmosId || before.StartChannel != after.StartChannel) changes.Add($"Address {before.CosmosId}.{before.StartChannel} → {after.CosmosId}.{after.StartChannel}");
            if (before.Copies != after.Copies) changes.Add($"Copies {before.Copies} → {after.Copies}");

            if (before.FixtureProfileId != after.FixtureProfileId)
            {
                var name = profilesById.TryGetValue(after.FixtureProfileId, out var p) ? $"{p.Manufacturer} - {p.Name}" : after.FixtureProfileId.ToString();
                changes.Add("Profile → " + name);
            }

            if (before.Personality != after.Personality) changes.Add("Personality → " + after.Personality);

            // A zone still to be created always shows as a change; otherwise only a change of zone
            // id counts.
            if (after.ZoneId is null && after.ZoneName is not null)
                changes.Add("Zone → " + after.ZoneName + " (new)");
            else if (before.ZoneId != after.ZoneId)
                changes.Add(after.ZoneId is null ? "Zone cleared" : "Zone → " + after.ZoneName);

            if (!SameTrims(before.IntensityTrims, after.IntensityTrims)) changes.Add("Copy trims");
            // Hidden functions are compared as sets ignoring case, so a different order or case
            // alone is not a change.
            if (!before.HiddenFunctions.ToHashSet(StringComparer.OrdinalIgnoreCase).SetEquals(after.HiddenFunctions)) changes.Add("Hidden functions");
            // Options differ if the counts differ or any key is missing or has another value in
            // the target.
            var optionsChanged = before.CustomOptions.Count != after.CustomOptions.Count
                || before.CustomOptions.Any(kv => !after.CustomOptions.TryGetValue(kv.Key, out var v) || v != kv.Value);
            if (optionsChanged) changes.Add("Custom options");

            return changes;
        }

        /// <summary>
        /// Null equals only null; otherwise the values must match one by one, in the same order.
        /// </summary>
        private static bool SameTrims(double[]? a, double[]? b)
        {
            if (a is null || b is null)
                return a is null && b is null;
            return a.SequenceEqual(b);
        }

        /// <summary>
        /// Collections are copied into new instances, so later edits to the target do not change
        /// the live fixture. The id is kept, so saving the target updates the same fixture.
        /// </summary>
        private static FixtureInstance Clone(FixtureInstance source) => new()
        {
            FixtureInstanceId = source.FixtureInstanceId,
            FixtureProfileId = source.FixtureProfileId,
            PluginProfileCode = source.PluginProfileCode,
            ZoneId = source.ZoneId,
            ZoneName = source.ZoneName,
            Name = source.Name,
            Code = source.Code,
            CosmosId = source.CosmosId,
            StartChannel = source.StartChannel,
            Personality = source.Personality,
            Copies = source.Copies,
            Enabled = source.Enabled,
            CustomOptions = new Dictionary<string, string>(source.CustomOptions),
            HiddenFunctions = [.. source.HiddenFunctions],
            IntensityTrims = source.IntensityTrims is null ? null : [.. source.IntensityTrims],
            DimmerCurve = source.DimmerCurve,
        };
    }
}
