/*
 * Reads an XML personality file whose root must be Fixture and turns it into a FixtureProfile with
 * one Personality per non-hidden Mode. Attribute definitions from the Control node are parsed once
 * into a case-insensitive dictionary, and modes are indexed by name so Cells can pull in other
 * modes' Include lists at shifted offsets, recursing to a fixed depth. Each referenced attribute
 * becomes a zero-based coarse channel whose ranges are mapped to fixture functions by normalized
 * id, plus an optional fine channel. Attributes that are undefined or have no usable functions
 * become full-range filler ranges, so the DMX footprint survives. Pan, tilt and beam spread come
 * from the first mode's Physical data that holds positive values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JalneTec.RalriTia.BusinessObject;
using Microsoft.Extensions.Logging;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace JalneTec.RalriTia.BusinessLogic;

/// <summary>
/// Converts Avolites personality files (*.d4) into fixture profiles.
/// </summary>
public static partial class D4Importer
{
    /// <summary>
    /// Imports one fixture profile (*.d4 file).
    /// </summary>
    /// <param name="log">The logger.</param>
    /// <param name="filename">The *.d4 file.</param>
    /// <returns>The imported fixture profile.</returns>
    public static FixtureProfile ImportFixtureProfile(ILogger log, string filename)
    {
        // Load errors such as a missing file or malformed XML are not caught here and propagate to
        // the caller.
        XDocument document = XDocument.Load(filename);
        XElement? fixture = document.Root;

        // Only the local name is compared, so a namespaced Fixture root is accepted too.
        if (fixture == null || fixture.Name.LocalName != "Fixture")
        {
            throw new ArgumentException("Not a valid Avolites personality file: missing Fixture root node");
        }

        string name = (string?)fixture.Attribute("Name") ?? "Unknown";
        string manufacturer = (string?)fixture.Attribute("Company") ?? string.Empty;

        // ExternalId joins the prefix, company and name, e.g. Company "X" and Name "Spot" give
        // "D4_X_Spot"; without a Company it becomes "D4__Spot".
        FixtureProfile fixtureProfile = new()
        {
            Name = name,
            Manufacturer = manufacturer,
            ExternalId = "D4_" + manufacturer + "_" + name,
            Personalities = new List<Personality>(),
        };

        XElement? control = fixture.Element("Control");
        if (control == null)
        {
            throw new ArgumentException("Invalid Avolites personality file: missing Control node");
        }

        // Case-insensitive so Include references match regardless of casing; an Attribute with a
        // repeated ID replaces the earlier one, and attributes without an ID are dropped.
        Dictionary<string, D4Attribute> attributes = new(StringComparer.OrdinalIgnoreCase);
        foreach (XElement attributeElement in control.Elements("Attribute"))
        {
            D4Attribute? attribute = ParseAttribute(attributeElement);
            if (attribute != null)
            {
                attributes[attribute.Id] = attribute;
            }
        }

        List<XElement> modes = fixture.Elements("Mode").ToList();

        // Hidden modes are indexed as well, so Cells can link to them even though they are not
        // imported as personalities; TryAdd keeps the first mode of a repeated name.
        Dictionary<string, XElement> modesByName = new(StringComparer.OrdinalIgnoreCase);
        foreach (XElement mode in modes)
        {
            string? modeName = (string?)mode.Attribute("Name");
            if (!string.IsNullOrEmpty(modeName))
            {
                modesByName.TryAdd(modeName, mode);
            }
        }

        foreach (XElement mode in modes)
        {
            // A missing Hidden attribute yields null and the mode is imported; only an explicit
            // true skips it.
            if ((bool?)mode.Attribute("Hidden") == true)
            {
                continue;
            }

            Personality personality = ImportMode(log, attributes, modesByName, mode);
            if (string.IsNullOrEmpty(personality.Name))
            {
                // Use the channel count as the personality name
                string personalityName = $"{personality.Channels.Count}Ch";
                // Unnamed personalities are numbered by their channel count, e.g. a second unnamed
                // 12-channel mode becomes "12Ch #2" because one existing name already starts with
                // "12Ch".
                int similarPersonalities = fixtureProfile.Personalities.Count(x => x.Name?.StartsWith(personalityName) == true);
                if (similarPersonalities > 0)
                {
                    personalityName += $" #{similarPersonalities + 1}";
                }

                personality.Name = personalityName;
            }

            fixtureProfile.Personalities.Add(personality);

            // Runs for every mode, but ImportPhysical only fills values still unset, so the first
            // mode that supplies a valid value wins.
            ImportPhysical(fixtureProfile, mode);
        }

        return fixtureProfile;
    }

    private static void ImportPhysical(FixtureProfile fixtureProfile, XElement mode)
    {
        XElement? physical = mode.Element("Physical");
        if (physical == null)
        {
            return;
        }

        XElement? focus = physical.Element("Focus");
        if (focus != null)
        {
            // Invariant culture makes "540.5" parse the same on every machine; unparsable, zero or
            // negative values leave the range unset for a later mode to fill.
            if (!fixtureProfile.PanRange.HasValue && decimal.TryParse((string?)focus.Attribute("PanMax"), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal panMax) && panMax > 0)
            {
                fixtureProfile.PanRange = panMax;
            }

            if (!fixtureProfile.TiltRange.HasValue && decimal.TryParse((string?)focus.Attribute("TiltMax"), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal tiltMax) && tiltMax > 0)
            {
                fixtureProfile.TiltRange = tiltMax;
            }
        }

        XElement? lens = physical.Element("Lens");
        if (lens != null)
        {
            // Lens Degrees is handled like the focus values: first positive parsable value wins.
            if (!fixtureProfile.BeamSpread.HasValue && decimal.TryParse((string?)lens.Attribute("Degrees"), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal beamSpread) && beamSpread > 0)
            {
                fixtureProfile.BeamSpread = beamSpread;
            }
        }
    }

    private static Personality ImportMode(
        ILogger log,
        Dictionary<string, D4Attribute> attributes,
        Dictionary<string, XElement> modesByName,
        XElement mode)
    {
        Personality personality = new()
        {
            Channels = new List<FixtureChannel>(),
            Name = (string?)mode.Attribute("Name") ?? string.Empty,
        };

        // TryParse leaves 0 when Channels is missing or not numeric, which disables both the cap
        // and the trailing filler.
        int declaredChannels = 0;
        int.TryParse((string?)mode.Attribute("Channels"), out declaredChannels);

        // The DMX footprint cannot exceed the "Channels" attribute
        int? maxChannels = null;
        // The cap applies only to modes with Cells, where linked cell modes could otherwise add
        // channels beyond the declared footprint.
        if (mode.Element("Cells") != null && declaredChannels > 0)
        {
            maxChannels = declaredChannels;
        }

        // The direct channels of the mode
        ImportIncludes(log, attributes, personality, mode.Element("Include"), 0, null, maxChannels, false);

        // The cells are nested mode links
        ImportCells(log, attributes, modesByName, personality, mode, 0, 0, maxChannels);

        // Keep the declared DMX footprint
        int usedChannels = personality.Channels.Count > 0 ? personality.Channels.Max(x => x.Channel) + 1 : 0;
        // Example: Channels="16" with the highest used channel 11 gives usedChannels 12, and a
        // single "Reserved" filler is put on zero-based channel 15, so the footprint reaches 16
        // while channels 12 to 14 stay absent.
        if (declaredChannels > usedChannels)
        {
            AddFillerRange(personality, declaredChannels - 1, "Reserved", false);
        }

        // Channels are appended in include, cell and filler order, so they are sorted by channel
        // number before returning.
        personality.Channels = personality.Channels.OrderBy(x => x.Channel).ToList();

        return personality;
    }

    private static void ImportIncludes(
        ILogger log,
        Dictionary<string, D4Attribute> attributes,
        Personality personality,
        XElement? include,
        int baseOffset,
        string? namePrefix,
        int? maxChannels,
        bool skipExistingChannels)
    {
        // A mode or cell without an Include contributes no direct channels.
        if (include == null)
        {
            return;
        }

        foreach (XElement attribute in include.Elements("Attribute"))
        {
            string? id = (string?)attribute.Attribute("ID");
            if (string.IsNullOrEmpty(id))
            {
                continue;
            }

            // Offsets are one-based; the first is the coarse channel and the second, if present,
            // the fine channel.
            int[] offsets = ParseChannelOffset((string?)attribute.Attribute("ChannelOffset"));
            if (offsets.Length == 0)
            {
                continue;
            }

            // Offsets are relative to the cell, apply the footprint offset
            if (baseOffset != 0)
            {
                // Example: a cell at ChannelOffset 5 has baseOffset 4, so an attribute at offset 2
                // inside it lands on one-based channel 6.
                offsets = offsets.Select(x => x + baseOffset).ToArray();
            }

            // Channels beyond the mode footprint are not part of this mode
            if (maxChannels.HasValue && offsets[0] > maxChannels.Value)
            {
                // The comparison is strict because one-based offsets run up to the cap inclusive,
                // e.g. with Channels="8" offset 8 is kept and offset 9 is skipped.
                continue;
            }

            if (maxChannels.HasValue)
            {
                // Trims fine offsets past the cap, e.g. "8,9" with a cap of 8 keeps only 8 and the
                // attribute becomes coarse-only.
                offsets = offsets.Where(x => x <= maxChannels.Value).ToArray();
            }

            // Channels that are already defined are not overwritten
            if (skipExistingChannels && personality.Channels.Any(x => x.Channel == offsets[0] - 1))
            {
                // Only the coarse channel is checked, converted to zero-based; this lets direct
                // channels and earlier cells take precedence over the master and later cells.
                continue;
            }

            if (!attributes.TryGetValue(id, out D4Attribute? d4Attribute))
            {
                // The first offset gets a coarse filler and every later offset a fine filler, so
                // an undefined attribute still occupies its channels.
                log.LogWarning("Mode {Mode} references undefined attribute {Attribute}, preserving the DMX footprint only", personality.Name, id);

                foreach (int offset in offsets)
                {
                    AddFillerRange(personality, offset - 1, PrefixName(namePrefix, id), offset != offsets[0]);
                }

                continue;
            }

            // A defined attribute is expanded into real ranges, with the cell name as prefix when
            // called from a cell.
            ImportChannels(personality, d4Attribute, offsets, namePrefix);
        }
    }

    private static void ImportCells(
        ILogger log,
        Dictionary<string, D4Attribute> attributes,
        Dictionary<string, XElement> modesByName,
        Personality personality,
        XElement mode,
        int baseOffset,
        int depth,
        int? maxChannels)
    {
        // Modes without Cells end the recursion here.
        XElement? cells = mode.Element("Cells");
        if (cells == null)
        {
            return;
        }

        // Depths 0 to 3 are processed and deeper nesting is dropped; this also bounds recursion
        // when modes link to each other in a cycle.
        if (depth > 3)
        {
            log.LogWarning("Mode {Mode} nests cells too deeply, ignoring the remainder", personality.Name);
            return;
        }

        // The master cell does not overwrite channels that are already defined
        ImportIncludes(log, attributes, personality, cells.Element("Master"), baseOffset, null, maxChannels, true);

        // Cells are processed in document order, so with skipExistingChannels an earlier cell
        // keeps a channel that a later cell also claims.
        foreach (XElement cell in cells.Elements("Cell"))
        {
            int[] offsets = ParseChannelOffset((string?)cell.Attribute("ChannelOffset"));
            string? modeLink = (string?)cell.Attribute("ModeLink");
            // A cell needs both a positive offset and a ModeLink; otherwise it is ignored
            // silently.
            if (offsets.Length == 0 || string.IsNullOrEmpty(modeLink))
            {
                continue;
            }

            if (!modesByName.TryGetValue(modeLink, out XElement? cellMode))
            {
                log.LogWarning("Mode {Mode} links to undefined cell mode {ModeLink}", personality.Name, modeLink);
                continue;
            }

            // The cell name prefixes channel names; with neither Name nor ID there is no prefix.
            string? cellName = (string?)cell.Attribute("Name") ?? (string?)cell.Attribute("ID");

            // Offsets accumulate through nesting, e.g. base 0 and cell offset 9 give 8, and a
            // nested cell at offset 3 inside it gives 8 + 3 - 1 = 10.
            int cellOffset = baseOffset + offsets[0] - 1;
            // The cap is passed on to cells that start inside the footprint.
            int? cellMaxChannels = (maxChannels.HasValue && cellOffset < maxChannels.Value)
                ? maxChannels
                : null;

            // The linked mode's own Include is imported at the cell offset without overwriting
            // channels already defined.
            ImportIncludes(log, attributes, personality, cellMode.Element("Include"), cellOffset, cellName, cellMaxChannels, true);
            // Nested cells of the linked mode are shifted by this cell's offset and count one
            // level deeper.
            ImportCells(log, attributes, modesByName, personality, cellMode, cellOffset, depth + 1, cellMaxChannels);
        }
    }

    private static string PrefixName(string? namePrefix, string name)
    {
        // Example: prefix "Cell 1" and name "Red" give "Cell 1 Red".
        return string.IsNullOrEmpty(namePrefix) ? name : namePrefix + " " + name;
    }

    private static void ImportChannels(
        Personality personality,
        D4Attribute attribute,
        int[] offsets,
        string? namePrefix)
    {
        // The channel offsets are one-based, the channels are zero-based
        int coarseChannel = offsets[0] - 1;
        // Any offsets after the second are not used here.
        int? fineChannel = offsets.Length > 1 ? offsets[1] - 1 : null;
        string name = PrefixName(namePrefix, attribute.Name);

        // An attribute can end up without functions when none had a parsable Dmx value.
        if (attribute.Functions.Count == 0)
        {
            // Not supported attribute, keep the DMX footprint
            AddFillerRange(personality, coarseChannel, name, false);
            if (fineChannel.HasValue)
            {
                AddFillerRange(personality, fineChannel.Value, name, true);
            }

            return;
        }

        // The normalized id picks the target function; null means no direct mapping and the ranges
        // become Custom unless the attribute is reserved or a shutter.
        FixtureFunctions? definedFunction = MapAttribute(attribute.Id);
        bool isShutter = IsShutterAttribute(attribute.Id);
        bool isReserved = IsReservedAttribute(attribute.Id);

        // Reuses an existing channel at this number, so ranges from several attributes on one
        // channel are appended together.
        FixtureChannel channel = GetOrAddChannel(personality, coarseChannel, name);

        // With one function the whole value range maps to the attribute's function, e.g. a 16-bit
        // Pan with Dmx "0~65535" becomes PositionPan 0 to 255.
        if (attribute.Functions.Count == 1)
        {
            D4Function function = attribute.Functions[0];
            (byte rangeStart, byte rangeEnd) = ToByteRange(function.DmxStart, function.DmxEnd, attribute.Size);

            FixtureFunctions fixtureFunction;
            FixtureRange range;
            // A mapped function needs no range name; only reserved and custom ranges carry the
            // function's name.
            if (definedFunction.HasValue)
            {
                fixtureFunction = definedFunction.Value;
                range = new FixtureRange() { Start = rangeStart, End = rangeEnd };
            }
            else if (isReserved)
            {
                fixtureFunction = FixtureFunctions.NotDefined;
                range = new FixtureRange() { Start = rangeStart, End = rangeEnd, Name = function.Name };
            }
            else
            {
                fixtureFunction = FixtureFunctions.Custom;
                // Continuous is set to null rather than false when the function is a single value.
                range = new FixtureRange() { Start = rangeStart, End = rangeEnd, Name = function.Name, Continuous = function.Continuous ? true : null };
            }

            // The final false marks this as the coarse range.
            channel.Ranges.Add(new(fixtureFunction, range, false));

            // The fine channel gets the full 0 to 255 range with the same function and is flagged
            // as fine.
            if (fineChannel.HasValue)
            {
                // The fine channel carries the same function over the full range
                personality.Channels.Add(new()
                {
                    Name = name,
                    Channel = fineChannel.Value,
                    Ranges = new List<FixtureChannelRangeInt>() { new(fixtureFunction, new() { Start = 0, End = 255 }, true) },
                });
            }
        }
        else
        {
            // With several functions each DMX slice becomes its own range on the coarse channel.
            foreach (D4Function function in attribute.Functions)
            {
                (byte rangeStart, byte rangeEnd) = ToByteRange(function.DmxStart, function.DmxEnd, attribute.Size);

                FixtureFunctions fixtureFunction;
                // Priority is shutter, then reserved, then mapped; e.g. on a Dimmer attribute the
                // continuous slice "0~255" maps to Dimmer while a fixed value maps to Custom.
                if (isShutter)
                {
                    // Shutter function names without a recognized keyword fall back to Custom.
                    fixtureFunction = MapShutterFunctionName(function.Name) ?? FixtureFunctions.Custom;
                }
                else if (isReserved)
                {
                    // Reserved DMX values are not real functions
                    fixtureFunction = FixtureFunctions.NotDefined;
                }
                else if (definedFunction.HasValue && function.Continuous)
                {
                    fixtureFunction = definedFunction.Value;
                }
                else
                {
                    fixtureFunction = FixtureFunctions.Custom;
                }

                // The Continuous flag is kept only on Custom ranges, since mapped functions carry
                // their own meaning.
                channel.Ranges.Add(new(
                    fixtureFunction,
                    new FixtureRange()
                    {
                        Start = rangeStart,
                        End = rangeEnd,
                        Name = function.Name,
                        Continuous = fixtureFunction == FixtureFunctions.Custom && function.Continuous ? true : null,
                    },
                    false));
            }

            // Keep the ranges ordered by value
            List<FixtureChannelRangeInt> orderedRanges = channel.Ranges.OrderBy(x => x.Range.Start).ToList();
            // The sort also covers ranges already on the channel from earlier attributes, and the
            // list is refilled in place.
            channel.Ranges.Clear();
            foreach (FixtureChannelRangeInt range in orderedRanges)
            {
                channel.Ranges.Add(range);
            }

            // Unlike the single-function case, the fine channel gets a NotDefined filler since the
            // functions are split over the coarse value.
            if (fineChannel.HasValue)
            {
                // The fine channel only keeps the DMX footprint
                AddFillerRange(personality, fineChannel.Value, name, true);
            }
        }
    }

    private static FixtureChannel GetOrAddChannel(Personality personality, int channel, string name)
    {
        // Channels are matched by number only; an existing channel keeps its original name.
        FixtureChannel? existing = personality.Channels.FirstOrDefault(x => x.Channel == channel);
        if (existing == null)
        {
            existing = new()
            {
                Name = name,
                Channel = channel,
                Ranges = new List<FixtureChannelRangeInt>(),
            };

            personality.Channels.Add(existing);
        }

        return existing;
    }

    /// <summary>
    /// Adds a full-range filler that keeps the DMX footprint of a channel.
    /// </summary>
    private static void AddFillerRange(Personality personality, int channel, string name, bool isFine)
    {
        // The filler is appended to any ranges already on the channel, and the channel is created
        // if missing.
        FixtureChannel fixtureChannel = GetOrAddChannel(personality, channel, name);
        fixtureChannel.Ranges.Add(new(
            FixtureFunctions.NotDefined,
            new FixtureRange()
            {
                Start = 0,
                End = 255,
                Name = name
            },
            isFine));
    }

    /// <summary>
    /// Reads one attribute definition and the DMX range of its functions.
    /// </summary>
    private static D4Attribute? ParseAttribute(XElement attributeElement)
    {
        // Attributes without an ID cannot be referenced and are skipped.
        string? id = (string?)attributeElement.Attribute("ID");
        if (string.IsNullOrEmpty(id))
        {
            return null;
        }

        // Size is the number of DMX bytes per value and defaults to one; ToByteRange uses it to
        // scale the function ranges.
        int size = (int?)attributeElement.Attribute("Size") ?? 1;

        List<D4Function> functions = new();
        foreach (XElement functionElement in attributeElement.Elements("Function"))
        {
            string functionId = (string?)functionElement.Attribute("ID") ?? string.Empty;
            string functionName = (string?)functionElement.Attribute("Name") ?? string.Empty;

            (long dmxStart, long dmxEnd)? dmxRange = ParseDmxRange((string?)functionElement.Attribute("Dmx"));
            if (!dmxRange.HasValue)
            {
                // Functions without a parsable Dmx value are left out.
                continue;
            }

            bool continuous = IsContinuous((string?)functionElement.Attribute("Display"), dmxRange.Value.dmxStart, dmxRange.Value.dmxEnd);

            functions.Add(new(functionId, functionName, dmxRange.Value.dmxStart, dmxRange.Value.dmxEnd, continuous));
        }

        // The functions can be restricted by the first condition
        List<XElement> conditions = attributeElement.Elements("Condition").ToList();
        if (conditions.Count > 0)
        {
            // Only the first Condition counts; its ID is a comma-separated list, e.g. "f1, f3"
            // keeps functions f1 and f3.
            HashSet<string> allowedIds = ((string?)conditions[0].Attribute("ID") ?? string.Empty)
                .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .ToHashSet();

            if (allowedIds.Count > 0)
            {
                List<D4Function> allowedFunctions = functions.Where(x => allowedIds.Contains(x.Id)).ToList();
                // When no function matches the condition list, all functions are kept rather than
                // leaving the attribute empty.
                if (allowedFunctions.Count > 0)
                {
                    functions = allowedFunctions;
                }
            }
        }

        return new D4Attribute()
        {
            Id = id,
            Name = (string?)attributeElement.Attribute("Name") ?? id,
            Size = size,
            Functions = functions,
        };
    }

    /// <summary>
    /// Maps an Avolites attribute to a JalneTec function.
    /// </summary>
    private static FixtureFunctions? MapAttribute(string id)
    {
        // Matching uses the normalized id, so "Pan01" and "PAN2" both become "pan"; underscores
        // stay, so "Warm_White2" matches "warm_white".
        switch (NormalizeAttributeId(id))
        {
            case "dimmer":
            case "master_dimmer":
                return FixtureFunctions.Dimmer;
            case "red":
                return FixtureFunctions.ColorAdd_R;
            case "green":
                return FixtureFunctions.ColorAdd_G;
            case "blue":
                return FixtureFunctions.ColorAdd_B;
            case "white":
                return FixtureFunctions.ColorAdd_W;
            case "coldwhite":
            case "coolwhite":
            case "cold_white":
            case "cool_white":
                return FixtureFunctions.ColorAdd_C;
            case "warmwhite":
            case "warm_white":
                return FixtureFunctions.ColorAdd_WW;
            case "amber":
                return FixtureFunctions.ColorAdd_A;
            case "uv":
            case "ultraviolet":
                return FixtureFunctions.ColorAdd_UV;
            case "lime":
                return FixtureFunctions.ColorAdd_L;
            case "cto": // Color Temperature Orange correction
            case "ctc": // Color Temperature Correction
            case "ctb": // Color Temperature Blue correction
            case "cct": // Color Temperature Color
            case "colortemp":
            case "colourtemp":
            case "colourtemperature":
            case "colortemperature":
                return FixtureFunctions.ColorTemperature;
            case "pan":
                return FixtureFunctions.PositionPan;
            case "tilt":
                return FixtureFunctions.PositionTilt;
            case "zoom":
                return FixtureFunctions.Zoom;
            case "focus":
                return FixtureFunctions.Focus;
            case "fog":
            case "smoke":
            case "haze":
                return FixtureFunctions.Fog;
            case "speed":
            case "pt_speed":
                return FixtureFunctions.SPEED;
            default:
                // Unmapped ids return null, and their ranges end up Custom, NotDefined or
                // shutter-mapped in ImportChannels.
                return null;
        }
    }

    private static bool IsShutterAttribute(string id)
    {
        string normalized = NormalizeAttributeId(id);
        // Numbered variants such as "Strobe1" count as shutter attributes after normalization.
        return normalized == "shutter" || normalized == "strobe";
    }

    private static bool IsReservedAttribute(string id)
    {
        return NormalizeAttributeId(id) == "reserved";
    }

    /// <summary>
    /// Normalizes the duplicate attribute definitions (e.g. Pan01, Pan02) to one name.
    /// </summary>
    private static string NormalizeAttributeId(string id)
    {
        // Only trailing digits are removed, so "Pan01" becomes "pan" while "RGB1Red" only changes
        // case.
        return TrailingDigitsRegex().Replace(id, string.Empty).ToLowerInvariant();
    }

    /// <summary>
    /// Maps the function name of a shutter or strobe attribute to a JalneTec function.
    /// </summary>
    private static FixtureFunctions? MapShutterFunctionName(string name)
    {
        // Order matters: "Shutter Open" contains "Shut" but also "Open", so it fails here and maps
        // to ShutterOpen below, while "Shutter" alone maps to ShutterClosed.
        if (name.Contains("Closed", StringComparison.OrdinalIgnoreCase) ||
            (name.Contains("Shut", StringComparison.OrdinalIgnoreCase) && !name.Contains("Open", StringComparison.OrdinalIgnoreCase)))
        {
            return FixtureFunctions.ShutterClosed;
        }
        
        // Any name with "Open", e.g. "Strobe Pulse Open", maps to ShutterOpen before the pulse and
        // strobe checks run.
        if (name.Contains("Open", StringComparison.OrdinalIgnoreCase))
        {
            return FixtureFunctions.ShutterOpen;
        }

        // Random is tested before the generic Strobe check, so "Strobe Random" maps to the random
        // frequency function.
        if (name.Contains("Random", StringComparison.OrdinalIgnoreCase) ||
            name.Contains("Rnd", StringComparison.OrdinalIgnoreCase))
        {
            return FixtureFunctions.Strobe_RandomFrequency;
        }

        if (name.Contains("Pulse", StringComparison.OrdinalIgnoreCase))
        {
            return FixtureFunctions.Strobe_PulseOpen;
        }

        if (name.Contains("Lightning", StringComparison.OrdinalIgnoreCase))
        {
            return FixtureFunctions.Strobe_LightningStorm;
        }

        if (name.Contains("Ramp Up", StringComparison.OrdinalIgnoreCase))
        {
            return FixtureFunctions.Strobe_PulseRampUp;
        }

        if (name.Contains("Ramp Down", StringComparison.OrdinalIgnoreCase))
        {
            return FixtureFunctions.Strobe_PulseRampDown;
        }

        // "Strobe" is the last keyword tested, catching strobe names not matched above.
        if (name.Contains("Strobe", StringComparison.OrdinalIgnoreCase))
        {
            return FixtureFunctions.StrobePulseClosed;
        }

        // Null lets the caller fall back to Custom.
        return null;
    }

    private static int[] ParseChannelOffset(string? offset)
    {
        if (string.IsNullOrWhiteSpace(offset))
        {
            return Array.Empty<int>();
        }

        // Unparsable, zero and negative parts are dropped, so "x,6" yields [6] and the fine offset
        // takes the coarse position.
        return offset.Split(',')
            .Select(p => int.TryParse(p.Trim(), out int value) ? value : 0)
            .Where(v => v > 0)
            .ToArray();
    }

    /// <summary>
    /// Parses a DMX value or range such as "0~255"; a single value is both start and end.
    /// </summary>
    private static (long dmxStart, long dmxEnd)? ParseDmxRange(string? dmx)
    {
        if (string.IsNullOrWhiteSpace(dmx))
        {
            return null;
        }

        // Example: "0~255" gives (0, 255), "128" gives (128, 128) and "10~x" gives (10, 10); parts
        // after the second are ignored.
        string[] parts = dmx.Split('~');
        if (!long.TryParse(parts[0].Trim(), out long dmxStart))
        {
            return null;
        }

        long dmxEnd = dmxStart;
        if (parts.Length > 1 && long.TryParse(parts[1].Trim(), out long parsedEnd))
        {
            dmxEnd = parsedEnd;
        }

        return (dmxStart, dmxEnd);
    }

    /// <summary>
    /// Scales a function DMX range down to the 8-bit DMX range by removing the least
    /// significant bytes of the value.
    /// </summary>
    private static (byte start, byte end) ToByteRange(long start, long end, int size)
    {
        // Multi-byte values are scaled by dropping lower bytes, e.g. size 2 shifts by 8 so 32768
        // becomes 128 and 65535 becomes 255; size 3 shifts by 16.
        if (size >= 2)
        {
            int bits = 8 * (size - 1);
            start >>= bits;
            end >>= bits;
        }

        // Reversed ranges such as "255~0" are swapped so Start never exceeds End.
        if (end < start)
        {
            (start, end) = (end, start);
        }

        // Clamping keeps out-of-range values in a byte, e.g. 300 with size 1 becomes 255 and a
        // negative value becomes 0.
        return ((byte)Math.Clamp(start, 0, 255), (byte)Math.Clamp(end, 0, 255));
    }

    /// <summary>
    /// Determines whether a function is a continuously adjustable range instead of
    /// a single named value e.g. "R, 0~8" (Display) or a range with different boundaries
    /// "0~255" (DMX).
    /// </summary>
    private static bool IsContinuous(string? display, long dmxStart, long dmxEnd)
    {
        // A Display text takes precedence over the DMX values, so "Open" on a Dmx range "0~10"
        // counts as a single value.
        if (!string.IsNullOrEmpty(display))
        {
            // Continuous displays end with a value range e.g. "R, 0~8"
            return DisplayFormatRegex().IsMatch(display);
        }

        // Without a Display, any span of more than one DMX value counts as continuous.
        return dmxStart != dmxEnd;
    }

    /// <summary>
    /// Strips a trailing run of digits for NormalizeAttributeId.
    /// </summary>
    [GeneratedRegex("[0-9]+$")]
    private static partial Regex TrailingDigitsRegex();

    /// <summary>
    /// Matches a comma followed by a numeric span at the end of the display text, allowing spaces,
    /// signs and decimals, e.g. "R, 0~8" or "Angle, -1.5 ~ 1.5".
    /// </summary>
    [GeneratedRegex(@",\s*-?[0-9.]+\s*~\s*-?[0-9.]+\s*$")]
    private static partial Regex DisplayFormatRegex();

    /// <summary>
    /// DmxStart and DmxEnd keep the unscaled values; ToByteRange scales them with the attribute's
    /// Size.
    /// </summary>
    private sealed record D4Function(string Id, string Name, long DmxStart, long DmxEnd, bool Continuous);

    /// <summary>
    /// One parsed attribute definition, keyed by Id in the dictionary built from the Control node.
    /// </summary>
    private sealed class D4Attribute
    {
        public required string Id { get; init; }
        public required string Name { get; init; }
        public required int Size { get; init; }
        public required List<D4Function> Functions { get; init; }
    }
}
