using System;
using System.Collections.Generic;
using System.Linq;
using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.JsonProfile;
using JalneTec.RalriTia.FixturePatch;
using JalneTec.RalriTia.WebModel;

namespace JalneTec.RalriTia.FixtureProfiles
{
    /// <summary>
    /// Shows what saving a profile edit would do to its fixtures, BEFORE the user accepts. A mode
    /// string is stored on each fixture, so a mode that is renamed or deleted leaves fixtures
    /// pointing at nothing, and a function that moves to another channel changes every DMX frame
    /// those fixtures send. None of that is visible from one mode's channel map.
    ///
    /// Matching is by <see cref="Personality.Name"/> because mode names are the user-facing key.
    /// A mode is broken down by function id: a function that disappears or changes its starting
    /// channel is found here, not patched up implicitly by the save.
    /// </summary>
    public static class FixtureProfileImpactAnalyzer
    {
        public sealed class Context
        {
            /// <summary>The profile as it exists today; null for a profile that has not been saved yet.</summary>
            public FixtureProfile? Existing { get; init; }

            /// <summary>Every fixture instance, across all profiles.</summary>
            public IReadOnlyList<FixtureInstance> Fixtures { get; init; } = Array.Empty<FixtureInstance>();

            /// <summary>
            /// Every stored profile by id, so a fixture of another profile can be measured against
            /// its current channel count in the overlap scan (<see cref="FixturePatchOverlaps.Find"/>).
            /// </summary>
            public IReadOnlyDictionary<int, FixtureProfile> Profiles { get; init; }
                = new Dictionary<int, FixtureProfile>();

            public IReadOnlyList<Preset> Presets { get; init; } = Array.Empty<Preset>();
        }

        public static FixtureProfileValidationModel Analyze(JsonProfileDocument document, IReadOnlyList<FixtureProfileModeRename> modeRenames, Context context)
        {
            ArgumentNullException.ThrowIfNull(document);

            var result = new FixtureProfileValidationModel
            {
                Errors = JsonProfileImporter.Validate(document),
                Warnings = document.Warnings?.Where(x => !string.IsNullOrWhiteSpace(x)).ToList() ?? new List<string>()
            };

            // Implicit renames are added before validation so they are checked by the same rules
            // as the submitted ones.
            modeRenames = WithImplicitRenames(context.Existing, document, modeRenames);
            ValidateRenames(document, modeRenames, context.Existing, result.Errors);
            // Any error stops here: the profile is not built, and no impact is reported, from a
            // document that is already invalid.
            if (result.Errors.Count > 0)
            {
                return result;
            }

            var profile = JsonProfileImporter.Build(document, context.Existing);

            result.Modes = profile.Personalities.Select(DescribeFunctions).ToList();

            // A profile that has never been saved has no fixtures patched to it, so there is no
            // impact to report.
            if (context.Existing != null)
            {
                result.Impact = GetImpact(context.Existing, profile, modeRenames, context, result.Errors, result.Warnings);
            }

            return result;
        }

        /// <summary>
        /// The submitted renames do not always cover a saved mode whose name only differs from the
        /// document's by surrounding whitespace. Such a mode still has to be renamed: otherwise
        /// every fixture pointing at the old name is removed, not renamed.
        /// </summary>
        public static List<FixtureProfileModeRename> WithImplicitRenames(FixtureProfile? existing,
            JsonProfileDocument document, IReadOnlyList<FixtureProfileModeRename> modeRenames)
        {
            var result = modeRenames.ToList();
            if (existing?.Personalities == null)
            {
                return result;
            }

            var newNames = new HashSet<string>((document.Modes ?? new List<JsonProfileMode>())
                .Where(m => m?.Name != null).Select(m => m.Name!.Trim()));

            foreach (var personality in existing.Personalities)
            {
                var stored = personality.Name ?? string.Empty;
                var trimmed = stored.Trim();
                // A name that is already trimmed needs nothing, and a rename the caller already
                // submitted for this name wins over the implicit one.
                if (stored == trimmed || result.Any(r => r.From == stored))
                {
                    continue;
                }
                // Only when the document no longer has the stored name but does have the trimmed one.
                if (!newNames.Contains(stored) && newNames.Contains(trimmed))
                {
                    result.Add(new FixtureProfileModeRename(stored, trimmed));
                }
            }

            return result;
        }

        public static FixtureProfileModeFunctionsModel DescribeFunctions(Personality personality)
        {
            var functions = new List<FixtureProfileFunctionModel>();

            foreach (var single in personality.GetSingleFunctions())
            {
                var slots = single.BeamFunctions?.Count > 0
                    ? new List<SingleFixtureFunction> { single }.Concat(single.BeamFunctions).ToList()
                    : new List<SingleFixtureFunction> { single };

                // The channels of the function and of its beam functions; the beams are read from
                // the ranges on those channels that carry the same function.
                var channels = slots
                    .SelectMany(p => new[] { p.ChannelRange?.Channel, p.ChannelRangeFine?.Channel })
                    .Where(c => c.HasValue)
                    .Select(c => c!.Value)
                    .ToHashSet();

                // Beam numbers are stored 0-based and shown 1-based, so beams 0 and 2 are listed
                // as 1 and 3.
                var beams = personality.Channels
                    .Where(c => channels.Contains(c.Channel))
                    .SelectMany(c => c.Ranges)
                    .Where(r => r.Function == single.Function && r.Beam.HasValue)
                    .Select(r => r.Beam!.Value + 1)
                    .Distinct()
                    .OrderBy(x => x)
                    .ToList();

                functions.Add(new FixtureProfileFunctionModel
                {
                    Channel = ((single.ChannelRange ?? single.ChannelRangeFine)?.Channel ?? 0) + 1,
                    // Every channel this slot occupies, so an edit or removal can be tied to the
                    // exact slot rather than to a number it may not start at.
                    Channels = channels.OrderBy(c => c).Select(c => c + 1).ToList(),
                    Id = single.Id,
                    Name = single.Name,
                    Type = "SINGLE",
                    Beams = beams.Count > 0 ? beams : null
                });
            }

            foreach (var multi in personality.GetMultiFunctions())
            {
                var beams = multi.ChannelRanges
                    .Where(r => r.Beam.HasValue)
                    .Select(r => r.Beam!.Value + 1)
                    .Distinct()
                    .OrderBy(x => x)
                    .ToList();

                functions.Add(new FixtureProfileFunctionModel
                {
                    Channel = multi.Channel + 1,
                    Channels = new List<int> { multi.Channel + 1 },
                    Id = multi.Id,
                    Name = multi.Name,
                    Type = "MULTI",
                    Beams = beams.Count > 0 ? beams : null
                });
            }

            return new FixtureProfileModeFunctionsModel
            {
                Name = personality.Name,
                ChannelCount = personality.Channels.Count == 0 ? 0 : personality.MaxChannels,
                // Channel first, then id, so two functions sharing a channel have a stable order.
                Functions = functions.OrderBy(f => f.Channel).ThenBy(f => f.Id, StringComparer.Ordinal).ToList()
            };
        }

        /// <summary>
        /// Channel (1-based) for every function of a mode, keyed by function id. A SINGLE function
        /// that has no channel range at all is omitted.
        /// </summary>
        private static Dictionary<string, int> FunctionChannels(Personality personality)
        {
            var result = new Dictionary<string, int>(StringComparer.Ordinal);

            foreach (var single in personality.GetSingleFunctions())
            {
                var range = single.ChannelRange ?? single.ChannelRangeFine;
                if (range != null)
                {
                    // TryAdd keeps the first channel if an id occurs more than once, so a
                    // duplicate id cannot throw; the coarse range is preferred, and the fine range
                    // is used only when there is no coarse one.
                    result.TryAdd(single.Id, range.Channel + 1);
                }
            }

            foreach (var multi in personality.GetMultiFunctions())
            {
                result.TryAdd(multi.Id, multi.Channel + 1);
            }

            return result;
        }

        private static void AddReferences(FixtureProfileRemovedFunctionModel target, FixtureInstance fixture, string id, Context context)
        {
            // A fixture is listed only when it hides this function, and only once, even when
            // several modes or functions route it through here.
            if (fixture.HiddenFunctions.Contains(id) && !target.FixtureCodes.Contains(fixture.Code))
            {
                target.FixtureCodes.Add(fixture.Code);
            }

            foreach (var preset in context.Presets)
            {
                // Only presets scoped to this very fixture (codes compared case-insensitively)
                // that give the function a custom value count as referencing it.
                var set = preset.Entries.Any(e => e.ScopeType == PresetScopeType.Fixture
                    && string.Equals(e.ScopeCode, fixture.Code, StringComparison.OrdinalIgnoreCase)
                    && e.CustomModifier != null && e.CustomModifier.Values.ContainsKey(id));

                if (set && !target.PresetCodes.Contains(preset.Code))
                {
                    target.PresetCodes.Add(preset.Code);
                }
            }
        }

        private static string? FunctionName(Personality personality, string id)
            => personality.GetSingleFunctions().FirstOrDefault(f => f.Id == id)?.Name
               ?? personality.GetMultiFunctions().FirstOrDefault(f => f.Id == id)?.Name;

        /// <summary>
        /// True when a multi function carries a range named "Custom" with this option name, on the
        /// channel the option picker shows under. Matching channel and option separately is not
        /// enough: one option name can appear on several channels.
        /// </summary>
        private static bool ResolvesCustomOption(Personality personality, string channelName, string optionName)
        {
            return personality.GetMultiFunctions()
                .SelectMany(m => m.ChannelRanges)
                .Any(r => (r.Name ?? "Custom") == channelName && r.Range.Name == optionName);
        }

        private static FixtureProfileImpactModel GetImpact(FixtureProfile existing, FixtureProfile profile,
            IReadOnlyList<FixtureProfileModeRename> modeRenames, Context context, List<string> errors, List<string> warnings)
        {
            // Sorted by code, so fixture lists and the messages built from them come out in a
            // stable order.
            var fixtures = context.Fixtures
                .Where(f => f.FixtureProfileId == existing.FixtureProfileId)
                .OrderBy(f => f.Code, StringComparer.OrdinalIgnoreCase)
                .ToList();

            // Returning null rather than an empty model tells the caller that no fixture uses this
            // profile.
            if (fixtures.Count == 0)
            {
                return null;
            }

            // Every old name that has to follow a rename. First wins if a document maps one
            // mode onto more than one, which the rename validation already forbids.
            var renameMap = modeRenames
                .Where(r => !string.IsNullOrEmpty(r.From) && !string.IsNullOrEmpty(r.To))
                .GroupBy(r => r.From)
                .ToDictionary(g => g.Key, g => g.First().To);

            var impact = new FixtureProfileImpactModel
            {
                FixtureCount = fixtures.Count
            };

            // Grouped by old name rather than per fixture: a whole mode disappearing is reported once.
            var removedModes = new Dictionary<string, List<string>>();
            var removedFunctions = new Dictionary<(string Mode, string Id), FixtureProfileRemovedFunctionModel>();
            var movedFunctions = new Dictionary<(string Mode, string Id), FixtureProfileMovedFunctionModel>();

            // Fixtures whose mode gets more channels, checked afterwards for new overlaps.
            var grownFixtureIds = new HashSet<int>();

            foreach (var fixture in fixtures)
            {
                var renamedTo = fixture.Personality != null && renameMap.TryGetValue(fixture.Personality, out var v) ? v : fixture.Personality;
                impact.Fixtures.Add(new FixtureProfileImpactFixtureModel
                {
                    FixtureInstanceId = fixture.FixtureInstanceId,
                    Code = fixture.Code,
                    Personality = renamedTo
                });

                // The old mode is looked up by the stored name and the new one by the renamed
                // name, so a renamed mode is compared with itself rather than reported as removed.
                var oldMode = existing.GetPersonality(fixture.Personality);
                var newMode = profile.GetPersonality(renamedTo);

                // A fixture whose mode is gone in the new profile is only reported as a removed
                // mode; its functions, custom options and width are not compared, because there is
                // no mode to compare them with.
                if (newMode == null)
                {
                    // A fixture with no mode set ends up here as well, since no personality is
                    // found for an empty name, and it is grouped under a readable placeholder
                    // rather than an empty key.
                    var key = string.IsNullOrEmpty(renamedTo) ? "(no mode set)" : renamedTo;
                    if (!removedModes.TryGetValue(key, out var list))
                    {
                        list = new List<string>();
                        removedModes[key] = list;
                    }
                    list.Add(fixture.Code);
                    continue;
                }

                // The fixture's stored mode is missing from the saved profile too, so there is
                // nothing to diff against and the fixture counts only toward the fixture list.
                if (oldMode == null)
                {
                    continue;
                }

                // Only growth can create a new overlap; a mode that shrinks or keeps its width is
                // not rescanned.
                if (newMode.MaxChannels > oldMode.MaxChannels)
                {
                    grownFixtureIds.Add(fixture.FixtureInstanceId);
                }

                var oldChannels = FunctionChannels(oldMode);
                var newChannels = FunctionChannels(newMode);

                foreach (var (id, oldChannel) in oldChannels)
                {
                    if (!newChannels.TryGetValue(id, out var newChannel))
                    {
                        // Keyed by the new mode name, so the same function removed from one mode
                        // is reported once however many fixtures use it, with every affected
                        // fixture and preset merged into that one entry.
                        var key = (newMode.Name, id);
                        if (!removedFunctions.TryGetValue(key, out var removed))
                        {
                            removed = new FixtureProfileRemovedFunctionModel { Mode = newMode.Name, Id = id, Name = FunctionName(oldMode, id) };
                            removedFunctions[key] = removed;
                        }
                        AddReferences(removed, fixture, id, context);
                    }
                    else if (newChannel != oldChannel)
                    {
                        var key = (newMode.Name, id);
                        if (!movedFunctions.TryGetValue(key, out var moved))
                        {
                            moved = new FixtureProfileMovedFunctionModel { Mode = newMode.Name, Id = id, Name = FunctionName(newMode, id), FromChannel = oldChannel, ToChannel = newChannel };
                            movedFunctions[key] = moved;
                        }
                        AddReferences(moved, fixture, id, context);
                    }
                }

                foreach (var option in fixture.CustomOptions)
                {
                    // The picker is addressed by the range name, which is the channel's name, and
                    // by the option name, so the (channel, option) pair is checked, not the option
                    // name alone.
                    if (ResolvesCustomOption(oldMode, option.Key, option.Value) && !ResolvesCustomOption(newMode, option.Key, option.Value))
                    {
                        impact.LostCustomOptions.Add(new FixtureProfileLostCustomOptionModel
                        {
                            FixtureCode = fixture.Code,
                            ChannelName = option.Key,
                            OptionName = option.Value
                        });
                    }
                }
            }

            // A removed mode that is still in use is an error, not a warning, because its fixtures
            // would be left pointing at a mode that no longer exists.
            foreach (var (mode, codes) in removedModes)
            {
                impact.RemovedModes.Add(new FixtureProfileRemovedModeModel { Name = mode, FixtureCodes = codes });
                errors.Add($"Mode \"{mode}\" is used by {Plural(codes.Count, "fixture")} {string.Join(", ", codes)}; keep the mode or move those fixtures to another mode first.");
            }

            impact.RemovedFunctionIds = removedFunctions.Values
                .OrderBy(x => x.Mode).ThenBy(x => x.Id, StringComparer.Ordinal).ToList();

            // Removals that some preset or hidden-function list refers to each get their own
            // warning naming those references; the rest are grouped into one line per mode.
            foreach (var removed in impact.RemovedFunctionIds.Where(x => x.PresetCodes.Count > 0 || x.FixtureCodes.Count > 0))
            {
                var refs = new List<string>();
                if (removed.PresetCodes.Count > 0)
                {
                    refs.Add(Plural(removed.PresetCodes.Count, "preset") + " " + string.Join(", ", removed.PresetCodes) + " set it");
                }
                if (removed.FixtureCodes.Count > 0)
                {
                    refs.Add(string.Join(", ", removed.FixtureCodes) + " hide" + (removed.FixtureCodes.Count == 1 ? "s" : string.Empty) + " it");
                }
                warnings.Add($"Mode \"{removed.Mode}\": function {removed.Id}{(string.IsNullOrEmpty(removed.Name) ? string.Empty : " (" + removed.Name + ")")} is no longer in the profile; {string.Join(" and ", refs)}.");
            }

            foreach (var group in impact.RemovedFunctionIds.Where(x => x.PresetCodes.Count == 0 && x.FixtureCodes.Count == 0).GroupBy(x => x.Mode))
            {
                warnings.Add($"Mode \"{group.Key}\": function id(s) {string.Join(", ", group.Select(x => x.Id))} are no longer in the profile.");
            }

            // Sorted by mode and then by the new channel, so the warnings follow the channel order
            // of the mode after the edit.
            impact.MovedFunctionIds = movedFunctions.Values
                .OrderBy(x => x.Mode).ThenBy(x => x.ToChannel).ToList();

            foreach (var moved in impact.MovedFunctionIds.Where(x => x.PresetCodes.Count > 0 || x.FixtureCodes.Count > 0))
            {
                var refs = new List<string>();
                if (moved.PresetCodes.Count > 0)
                {
                    refs.Add($"{Plural(moved.PresetCodes.Count, "preset")} {string.Join(", ", moved.PresetCodes)} now set channel {moved.ToChannel}");
                }
                if (moved.FixtureCodes.Count > 0)
                {
                    refs.Add($"{string.Join(", ", moved.FixtureCodes)} now hide{(moved.FixtureCodes.Count == 1 ? "s" : string.Empty)} channel {moved.ToChannel}");
                }
                warnings.Add($"Mode \"{moved.Mode}\": function {moved.Id} moves from channel {moved.FromChannel} to channel {moved.ToChannel}; {string.Join(" and ", refs)}.");
            }

            foreach (var group in impact.MovedFunctionIds.Where(x => x.PresetCodes.Count == 0 && x.FixtureCodes.Count == 0).GroupBy(x => x.Mode))
            {
                warnings.Add($"Mode \"{group.Key}\": function id(s) {string.Join(", ", group.Select(x => $"{x.Id} (channel {x.FromChannel} to {x.ToChannel})"))} now drive another channel.");
            }

            foreach (var lost in impact.LostCustomOptions)
            {
                warnings.Add($"{lost.FixtureCode}: option \"{lost.OptionName}\" on channel \"{lost.ChannelName}\" no longer exists; the channel falls back to its default.");
            }

            if (grownFixtureIds.Count > 0)
            {
                impact.Overlaps = GetNewOverlaps(existing, profile, renameMap, grownFixtureIds, context);
                foreach (var overlap in impact.Overlaps)
                {
                    warnings.Add(overlap.FixtureCode + " gets longer and would overlap " + string.Join(", ", overlap.OverlapsWith) + ".");
                }
            }

            return impact;
        }

        /// <summary>
        /// Fixtures that would NEWLY overlap after the edit, by running the same overlap scan the
        /// patch page uses over the current patch and over the patch with the grown fixtures
        /// measured by their after-edit channel count. Only fixtures this edit grows are reported,
        /// and only the other fixtures a grown one would newly overlap, so a patch that overlaps
        /// before the edit is not presented as something the edit caused.
        /// </summary>
        private static List<FixtureProfileOverlapModel> GetNewOverlaps(FixtureProfile existing, FixtureProfile profile,
            Dictionary<string, string> renameMap, HashSet<int> grownFixtureIds, Context context)
        {
            int ChannelCount(FixtureInstance fixture, bool after)
            {
                // Only fixtures of the profile being edited change width; after the edit they are
                // measured through the same rename map used for the impact report.
                if (fixture.FixtureProfileId == existing.FixtureProfileId)
                {
                    if (!after)
                    {
                        return existing.GetPersonality(fixture.Personality)?.MaxChannels ?? 0;
                    }
                    var renamedTo = fixture.Personality != null && renameMap.TryGetValue(fixture.Personality, out var v) ? v : fixture.Personality;
                    return profile.GetPersonality(renamedTo)?.MaxChannels ?? 0;
                }
                // A fixture of another profile keeps the width of its own profile.
                return context.Profiles.TryGetValue(fixture.FixtureProfileId, out var otherProfile)
                    ? otherProfile.GetPersonality(fixture.Personality)?.MaxChannels ?? 0
                    : 0;
            }

            // Both scans run over every fixture in the patch, not only the grown ones, because a
            // grown fixture can run into a fixture of any profile.
            List<FixturePatchOverlaps.Entry> Entries(bool after) => context.Fixtures.Select(f =>
                new FixturePatchOverlaps.Entry(f.FixtureInstanceId, f.Code, f.CosmosId, f.StartChannel, ChannelCount(f, after), f.Copies)).ToList();

            var before = FixturePatchOverlaps.Find(Entries(false));
            var after = FixturePatchOverlaps.Find(Entries(true));

            var result = new List<FixtureProfileOverlapModel>();
            foreach (var fixture in context.Fixtures.Where(f => grownFixtureIds.Contains(f.FixtureInstanceId)).OrderBy(f => f.Code, StringComparer.OrdinalIgnoreCase))
            {
                // A grown fixture with no overlaps after the edit has nothing to report.
                if (!after.TryGetValue(fixture.FixtureInstanceId, out var overlapsNow))
                {
                    continue;
                }
                var overlapsBefore = before.TryGetValue(fixture.FixtureInstanceId, out var previous) ? previous : new List<string>();
                // Only names that are new since the scan before the edit count. For example, if A
                // already overlapped B and now overlaps both B and C, only C is reported.
                var newlyOverlaps = overlapsNow.Where(name => !overlapsBefore.Contains(name)).ToList();
                if (newlyOverlaps.Count > 0)
                {
                    result.Add(new FixtureProfileOverlapModel { FixtureCode = fixture.Code, OverlapsWith = newlyOverlaps });
                }
            }
            return result;
        }

        private static string Plural(int count, string noun) => count == 1 ? noun : noun + "s";

        private static void ValidateRenames(JsonProfileDocument document, IReadOnlyList<FixtureProfileModeRename> modeRenames, FixtureProfile? existing, List<string> errors)
        {
            // With no renames there is nothing to check, even for a new profile.
            if (modeRenames.Count == 0)
            {
                return;
            }

            if (existing == null)
            {
                errors.Add("modeRenames: a new profile has no stored modes to rename.");
                return;
            }

            var stored = new HashSet<string>((existing.Personalities ?? new List<Personality>()).Select(p => p.Name ?? string.Empty));
            var submitted = new HashSet<string>((document.Modes ?? new List<JsonProfileMode>()).Where(m => m?.Name != null).Select(m => m.Name!.Trim()));
            var seenFrom = new HashSet<string>();

            foreach (var rename in modeRenames)
            {
                // The From name has to match a stored name exactly, untrimmed, because fixtures
                // hold the stored string as it is.
                if (string.IsNullOrEmpty(rename.From) || !stored.Contains(rename.From))
                {
                    errors.Add($"modeRenames: \"{rename.From}\" is not a mode of the stored profile.");
                }
                else if (!seenFrom.Add(rename.From))
                {
                    errors.Add($"modeRenames: \"{rename.From}\" is renamed more than once.");
                }

                // The To name is matched against the trimmed document names, the same form the
                // implicit renames produce.
                if (string.IsNullOrEmpty(rename.To) || !submitted.Contains(rename.To))
                {
                    errors.Add($"modeRenames: \"{rename.To}\" is not a mode in the profile being saved.");
                }
            }
        }
    }
}
