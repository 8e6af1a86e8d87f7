/*
 * Reads a GDTF archive, parses its description.xml and builds a fixture profile with one
 * personality per DMX mode. Each DMX channel's channel functions and channel sets become segments
 * keyed by their starting DMX value. The segments are de-duplicated and sorted, then turned into
 * value ranges on one coarse channel, plus a fine channel when a second offset exists. The helpers
 * are stateless: they map GDTF attribute names to fixture functions, parse offsets and DMX values,
 * and insert spaces into names. The class holds no shared state, so calls may run in any order.
 */
using System.Globalization;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Xml.Linq;
using JalneTec.RalriTia.BusinessObject;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.BusinessLogic;

/// <summary>
/// Builds a <see cref="FixtureProfile"/> from a GDTF (.gdtf) file.
/// </summary>
/// <remarks>
/// Each DMX mode becomes a <see cref="Personality"/>. Each DMX channel becomes one
/// <see cref="FixtureChannel"/> at its 1-based start offset (minus one), named after its
/// logical channel's attribute. Every GDTF <c>ChannelFunction</c> becomes a range on that
/// channel. When the channel has a second offset, a separate fine channel is added for it.
/// </remarks>
public static class GdtfImporter
{
    // Attribute prefixes that map to the operator selection function.
    private static readonly string[] OperatorAttributePrefixes =
        ["Gobo", "Prism", "Iris", "Frost", "Effects", "Animation", "Blade", "Shaper", "Color"];

    /// <summary>Reads a .gdtf file (a ZIP containing description.xml) into a fixture profile.</summary>
    public static FixtureProfile ImportFixtureProfile(ILogger log, string filename)
    {
        // The archive stays open until the method returns, so the entry stream below can still be
        // read.
        using var zip = ZipFile.OpenRead(filename);
        var entry = zip.GetEntry("description.xml") ?? throw new ArgumentException("Not a valid GDTF file: description.xml is missing");
        XDocument doc;
        string source;
        using (var stream = entry.Open())
        using (var reader = new StreamReader(stream, System.Text.Encoding.UTF8))
        {
            // The raw text is kept so the ID fallback can hash exactly the bytes that were parsed.
            source = reader.ReadToEnd();
            doc = XDocument.Parse(source);
        }

        // Both a missing root and a missing FixtureType raise the same ArgumentException as a
        // missing description.xml.
        XElement fixtureType = doc.Root?.Element("FixtureType") ?? throw new ArgumentException("Invalid GDTF file: missing FixtureType node");
        var profile = new FixtureProfile
        {
            Personalities = new List<Personality>(),
            Name = (string?)fixtureType.Attribute("Name") ?? (string?)fixtureType.Attribute("LongName") ?? "Unknown",
            Manufacturer = (string?)fixtureType.Attribute("Manufacturer") ?? string.Empty,
            Comments = (string?)fixtureType.Attribute("Description")
        };
        // Without a FixtureTypeID, the ID is the lowercase hex SHA-256 of the XML text. The same
        // file content gives the same ID, and any change to the text gives a new one.
        var id = (string?)fixtureType.Attribute("FixtureTypeID");
        if (!string.IsNullOrEmpty(id))
            profile.ExternalId = "GDTF_" + id;
        else
        {
            using SHA256 sha256 = SHA256.Create();
            var bytes = sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(source));
            profile.ExternalId = "GDTF_" + Convert.ToHexStringLower(bytes);
        }

        XElement dmxModes = fixtureType.Element("DMXModes") ?? throw new ArgumentException("Invalid GDTF file: missing DMXModes node");
        // Every DMXMode is added as a personality, even one that ends up with no channels.
        foreach (XElement mode in dmxModes.Elements("DMXMode"))
        {
            var personality = new Personality
            {
                Channels = new List<FixtureChannel>(),
                Name = (string?)mode.Attribute("Name") ?? string.Empty
            };
            // A mode without DMXChannels is still added, with an empty channel list.
            XElement? channels = mode.Element("DMXChannels");
            if (channels != null)
                foreach (XElement dmxChannel in channels.Elements("DMXChannel"))
                    ImportDmxChannel(log, personality, dmxChannel);
            if (string.IsNullOrEmpty(personality.Name))
            {
                // generate the mode name when the GDTF one is unnamed
                var base_ = $"{personality.Channels.Count}Ch";
                // Counts earlier names starting with the base. Two unnamed 12-channel modes become
                // "12Ch" and "12Ch #2", and a third becomes "12Ch #3". Fine channels count toward
                // the number.
                var duplicates = profile.Personalities.Count(x => x.Name?.StartsWith(base_) == true);
                if (duplicates > 0)
                    base_ += $" #{duplicates + 1}";
                personality.Name = base_;
            }
            // Channels are appended per DMX channel in document order, with fine channels right
            // after their coarse one, so sorting by slot puts them in DMX order.
            personality.Channels = personality.Channels.OrderBy(x => x.Channel).ToList();
            profile.Personalities.Add(personality);
        }
        return profile;
    }

    private static void ImportDmxChannel(ILogger log, Personality personality, XElement dmxChannel)
    {
        var dmxBreak = (string?)dmxChannel.Attribute("DMXBreak");
        // Only an absent break, break "1" or "Overwrite" is imported. Channels on any other break
        // are logged and dropped.
        if (!string.IsNullOrEmpty(dmxBreak) && dmxBreak != "1" && dmxBreak != "Overwrite")
        {
            log.LogWarning("Skipping channel on DMX break {DMXBreak} (multi-break fixtures are not supported)", dmxBreak);
            return;
        }

        // Offsets are 1-based and converted to 0-based slots. "3,4" gives start 2 and fine slot 3.
        // Any offset after the second is ignored.
        var offsets = ParseOffset((string?)dmxChannel.Attribute("Offset"));
        if (offsets.Length == 0)
            return; // offset "None" => not part of the DMX mode
        var start = offsets[0] - 1;
        int? fine16 = offsets.Length > 1 ? offsets[1] - 1 : null;

        // Functions of all logical channels are flattened in document order, and that order
        // decides which segment wins a shared start value.
        var functions = dmxChannel.Elements("LogicalChannel")
            .SelectMany(lc => lc.Elements("ChannelFunction")).ToList();
        if (functions.Count == 0)
            return;

        // The channel name comes from the first logical channel's Attribute with spaces inserted.
        // When that is blank, the first function's Name is used unchanged.
        var name = Humanize((string?)dmxChannel.Element("LogicalChannel")?.Attribute("Attribute")) ?? (string?)functions[0].Attribute("Name");

        var segments = new List<Segment>();
        foreach (XElement channelFunction in functions)
        {
            var attribute = (string?)channelFunction.Attribute("Attribute") ?? string.Empty;
            var dmxFrom = ParseDmxByte((string?)channelFunction.Attribute("DMXFrom"));
            var functionName = (string?)channelFunction.Attribute("Name");

            if (attribute == "NoFeature")
            {
                // A gap takes no range itself, but its start still ends the previous segment's
                // range.
                segments.Add(Segment.Gap(dmxFrom)); // explicit quiet/padding — no mapped control
                continue;
            }

            var channelSets = channelFunction.Elements("ChannelSet").ToList();

            // A plain Shutter1 with named open/closed sets imports one segment per recognised set.
            if (IsPlainShutter(attribute) && channelSets.Count > 0)
            {
                // If no set name contains "Open" or "Closed", the function falls through to the
                // generic handling below.
                var emittedShutterSet = false;
                foreach (XElement set in channelSets)
                {
                    var f = MapShutterSetName((string?)set.Attribute("Name"));
                    if (f.HasValue)
                    {
                        var s = ParseDmxByte((string?)set.Attribute("DMXFrom"));
                        segments.Add(new Segment(s, f.Value, (string?)set.Attribute("Name"), null));
                        emittedShutterSet = true;
                    }
                }
                if (emittedShutterSet)
                    continue;
            }

            var function = MapAttribute(log, attribute);
            // Only sets with a non-blank name count toward the two-set minimum. Unnamed sets still
            // become gaps below.
            var namedSets = channelSets.Where(x => !string.IsNullOrWhiteSpace((string?)x.Attribute("Name"))).ToList();
            if (function is FixtureFunctions.OperatorSelect or FixtureFunctions.ColourWheelPosition
                && namedSets.Count >= 2)
            {
                // Wheel or operator attributes ending in "Shake" mark their set segments as
                // continuous. Otherwise the flag stays null.
                var shakeMachine = attribute.EndsWith("Shake", StringComparison.Ordinal) ? true : (bool?)null;
                foreach (XElement set in channelSets)
                {
                    var s = ParseDmxByte((string?)set.Attribute("DMXFrom"));
                    var setName = (string?)set.Attribute("Name");
                    segments.Add(string.IsNullOrWhiteSpace(setName)
                        ? Segment.Gap(s)
                        : new Segment(s, function, setName.Trim(), shakeMachine));
                }
                continue;
            }
            // Otherwise one segment starts at the function's DMXFrom and is named after the
            // function. It is flagged continuous when its physical range differs.
            segments.Add(new Segment(dmxFrom, function, Humanize(functionName), IsContinuous(channelFunction) ? true : null));
        }

        // Segments with the same start are merged: the first non-gap one wins, and a gap is kept
        // only when nothing else starts there. Afterwards every start value is unique.
        segments = segments.GroupBy(s => s.Start).Select(g => g.FirstOrDefault(s => !s.IsGap) ?? g.First()).OrderBy(s => s.Start).ToList();
        // Because starts are now unique, the record keys cannot collide under value equality.
        var nextStart = new Dictionary<Segment, byte>();
        for (int i = 0; i < segments.Count; i++)
            nextStart[segments[i]] = i + 1 < segments.Count ? (byte)(segments[i + 1].Start - 1) : (byte)255;
        // Gaps are dropped after their starts have set the ends. In the example above, the values
        // 20–29 are left uncovered.
        segments = segments.Where(s => !s.IsGap).ToList();
        if (segments.Count == 0)
            return;

        // One FixtureChannel per DMX channel. A single segment spans the full 0-255 range.
        var chan = new FixtureChannel
        {
            Name = name,
            Channel = start,
            Ranges = new List<FixtureChannelRangeInt>()
        };
        // The last constructor argument marks a fine channel. Coarse ranges pass false, and the
        // fine channels below pass true.
        const bool Coarse = false;
        if (segments.Count == 1)
        {
            var function = segments[0].Function;
            // A lone segment covers 0–255 whatever its own start value, and its name and
            // continuous flag are not carried over.
            chan.Ranges.Add(new FixtureChannelRangeInt(function, new FixtureRange { Start = 0, End = 255 }, Coarse));
            personality.Channels.Add(chan);
            // Fine channel at the second offset with the same function and the full range.
            if (fine16 != null)
            {
                // The fine channel shares the coarse channel's name and function, since a single
                // function spans both bytes.
                personality.Channels.Add(new FixtureChannel
                {
                    Name = name,
                    Channel = fine16.Value,
                    Ranges = new List<FixtureChannelRangeInt> { new FixtureChannelRangeInt(function, new FixtureRange { Start = 0, End = 255 }, true) }
                });
            }
        }
        else
        {
            foreach (var segment in segments)
            {
                // keep End at or after Start
                byte rangeEnd = Math.Max(segment.Start, nextStart[segment]);
                chan.Ranges.Add(new FixtureChannelRangeInt(segment.Function, new FixtureRange { Start = segment.Start, End = rangeEnd, Name = segment.Name, Continuous = segment.Continuous }, Coarse));
            }
            personality.Channels.Add(chan);
            if (fine16 != null)
            {
                // With several ranges, the fine byte has no single meaning, so it is added as one
                // unused full-range channel named with a " fine" suffix.
                personality.Channels.Add(new FixtureChannel
                {
                    Name = name + " fine",
                    Channel = fine16.Value,
                    Ranges = new List<FixtureChannelRangeInt>
                    {
                        new(FixtureFunctions.Unused, new FixtureRange { Start = 0, End = 255 }, true)
                    }
                });
            }
        }
    }

    private static bool IsContinuous(XElement channelFunction)
    {
        var physicalFrom = (string?)channelFunction.Attribute("PhysicalFrom");
        var physicalTo = (string?)channelFunction.Attribute("PhysicalTo");
        // PhysicalFrom "0" with PhysicalTo "1" gives true. Equal values, a missing attribute or an
        // unparsable number gives false. Parsing is culture-invariant, so "0.5" reads the same
        // everywhere.
        return physicalFrom != null && physicalTo != null
            && double.TryParse(physicalFrom, NumberStyles.Float, CultureInfo.InvariantCulture, out var from)
            && double.TryParse(physicalTo, NumberStyles.Float, CultureInfo.InvariantCulture, out var to)
            && from != to;
    }

    /// <summary>
    /// Inserts spaces at lower-to-upper case changes and at letter/digit boundaries, and turns
    /// underscores into spaces.
    /// </summary>
    public static string? Humanize(string? name)
    {
        // Null or whitespace input gives null, which lets callers fall back with ??.
        if (string.IsNullOrWhiteSpace(name))
            return null;
        var builder = new System.Text.StringBuilder(name.Length + 4);
        for (int i = 0; i < name.Length; i++)
        {
            var c = name[i];
            // No space is added next to an existing space or an underscore. "ColorAdd_R" becomes
            // "Color Add R", "Gobo1" becomes "Gobo 1", and "RGB" stays unchanged.
            if (i > 0 && c != ' ' && name[i - 1] != ' ' && name[i - 1] != '_')
            {
                var previous = name[i - 1];
                var splitCase = char.IsLower(previous) && char.IsUpper(c);
                var splitLetterDigit = char.IsLetter(previous) && char.IsDigit(c);
                var splitDigitLetter = char.IsDigit(previous) && char.IsLetter(c);
                if (splitCase || splitLetterDigit || splitDigitLetter)
                    builder.Append(' ');
            }
            builder.Append(c == '_' ? ' ' : c);
        }
        return builder.ToString();
    }

    /// <summary>
    /// Maps a GDTF ChannelFunction attribute to a <see cref="FixtureFunctions"/> value. Unknown
    /// attributes are logged and become <see cref="FixtureFunctions.Unused"/>.
    /// </summary>
    private static FixtureFunctions MapAttribute(ILogger log, string attribute)
    {
        // Matching is exact and case-sensitive. Attributes not listed fall through to the pattern
        // checks below.
        switch (attribute)
        {
            case "Dimmer":
                return FixtureFunctions.Dimmer;
            case "ColorAdd_R":
            case "ColorRGB_R":
                return FixtureFunctions.Red;
            case "ColorAdd_G":
            case "ColorRGB_G":
                return FixtureFunctions.Green;
            case "ColorAdd_B":
            case "ColorRGB_B":
                return FixtureFunctions.Blue;
            case "ColorAdd_W":
                return FixtureFunctions.White;
            case "ColorAdd_WW":
                return FixtureFunctions.WarmWhite;
            case "ColorAdd_CW":
                return FixtureFunctions.ColdWhite;
            case "ColorAdd_A":
                return FixtureFunctions.Amber;
            case "ColorAdd_UV":
                return FixtureFunctions.UV;
            case "ColorAdd_L":
            case "ColorAdd_Li":
                return FixtureFunctions.Lime;
            case "Pan":
                return FixtureFunctions.PanRotation;
            case "Tilt":
                return FixtureFunctions.TiltRotation;
            case "Zoom":
                return FixtureFunctions.BeamSize;
            case "Focus1":
            case "Focus2":
            case "Focus":
                return FixtureFunctions.UnitPosition;
            case "CTO":
            case "CTC":
            case "CTB":
            case "ColorTemperature":
                return FixtureFunctions.ColorTemperature;
            case "Shutter1":
                return FixtureFunctions.ShutterOpen;
            case "Shutter1Strobe":
            case "Shutter1StrobePulse":
                return FixtureFunctions.ShutterStrobe;
            case "Shutter1StrobeRandom":
                return FixtureFunctions.ShutterShake;
        }

        // ColorN colour wheels (Color1, Color2, ...). Checked before the operator prefixes,
        // which include "Color".
        if (attribute.Length > 5 && attribute.StartsWith("Color", StringComparison.Ordinal)
            && attribute.Substring(5).All(char.IsDigit))
            return FixtureFunctions.ColourWheelPosition;

        // Prefixes are matched ordinally, so case must match. "Gobo2" and "Prism1" both become
        // OperatorSelect.
        if (OperatorAttributePrefixes.Any(p => attribute.StartsWith(p, StringComparison.Ordinal)))
            return FixtureFunctions.OperatorSelect;

        log.LogWarning("Unknown/unsupported GDTF attribute: {Attribute}", attribute);
        return FixtureFunctions.Unused;
    }

    /// <summary>True for the plain Shutter1 attribute.</summary>
    private static bool IsPlainShutter(string attribute) => attribute == "Shutter1";

    /// <summary>
    /// Maps a shutter ChannelSet name containing "Closed" or "Open" to the matching shutter
    /// function. Returns null to skip the set.
    /// </summary>
    private static FixtureFunctions? MapShutterSetName(string? name)
    {
        if (string.IsNullOrEmpty(name))
            return null;
        // "Closed" is checked first, so a name containing both words maps to ShutterClosed.
        if (name.Contains("Closed", StringComparison.OrdinalIgnoreCase))
            return FixtureFunctions.ShutterClosed;
        if (name.Contains("Open", StringComparison.OrdinalIgnoreCase))
            return FixtureFunctions.ShutterOpen;
        return null;
    }

    /// <summary>"1" or "1,2" -> the positive 1-based offsets; "None" -> empty.</summary>
    private static int[] ParseOffset(string? offset)
    {
        if (string.IsNullOrWhiteSpace(offset) || offset.Equals("None", StringComparison.OrdinalIgnoreCase))
            return [];
        // Non-numeric, zero or negative parts are dropped, so "1,x" gives [1] and "0" gives an
        // empty array, which skips the channel.
        return offset.Split(',')
            .Select(p => int.TryParse(p.Trim(), out var v) ? v : 0)
            .Where(v => v > 0)
            .ToArray();
    }

    /// <summary>"value/n" -> the value shifted down by n-1 bytes and clamped to 0-255; no "/n" means one byte.</summary>
    private static byte ParseDmxByte(string? value)
    {
        // A blank or unparsable value gives 0.
        if (string.IsNullOrWhiteSpace(value))
            return 0;
        var parts = value.Split('/');
        if (!long.TryParse(parts[0].Trim(), out var raw))
            return 0;
        var index = 1;
        // A missing, non-numeric or non-positive byte count is treated as 1.
        if (parts.Length > 1 && int.TryParse(parts[1].Trim(), out var i) && i > 0)
            index = i;
        // "32768/2" shifts right by 8 to give 128, "65535/2" gives 255, and "300" clamps to 255.
        if (index > 1)
            raw >>= 8 * (index - 1);
        return (byte)Math.Clamp(raw, 0, 255);
    }

    /// <summary>
    /// Segments act as dictionary keys through record value equality. IsGap marks placeholders that
    /// only end the previous range.
    /// </summary>
    private sealed record Segment(
        byte Start,
        FixtureFunctions Function,
        string? Name,
        bool? Continuous,
        bool IsGap = false)
    {
        /// <summary>
        /// A gap has no name and an unused function, so it maps no control of its own.
        /// </summary>
        public static Segment Gap(byte start) => new(start, FixtureFunctions.Unused, null, null, true);
    }
}
