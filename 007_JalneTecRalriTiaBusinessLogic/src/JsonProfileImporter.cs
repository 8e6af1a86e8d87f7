/*
 * Reads fixture profile JSON files, checks them against the format rules and turns them into
 * FixtureProfile objects. IsJsonProfile is a cheap sniff for picking candidate files.
 * ImportFixtureProfile reads the text, deserializes it strictly, runs Validate with a logger, logs
 * the file's own warnings, calls Build, and finally assigns a content-hash id when the file has
 * none. Validate and its helpers (ValidateBeams, ValidateChannelNumbering, ValidateChannel,
 * ValidateBeam) all append to one shared error list, so a single pass reports every broken rule.
 * Build depends on that list being empty, because it reads required fields with null-forgiving
 * operators and shifts the file's 1-based channel and beam numbers to 0-based.
 */
using JalneTec.RalriTia.BusinessObject.JsonProfile;
using JalneTec.RalriTia.BusinessObject;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace JalneTec.RalriTia.BusinessLogic;

public static partial class JsonProfileImporter
{
    /// The value that must be in the "format" field.
    public const string FormatIdentifier = "jalnetec-fixture-profile";

    /// <summary>
    /// Validate adds an error for any document whose "version" is not exactly this value.
    /// </summary>
    internal const int SupportedVersion = 1;

    /// Sniff reads the first 4kb of the file and checks it contains the format
    /// identifier, so .json files that are not fixture profiles can be ignored.
    public static bool IsJsonProfile(string filename)
    {
        // Any exception while opening or reading, such as a missing or locked file, yields false,
        // so the sniff never throws to its caller.
        try
        {
            using StreamReader reader = new(filename);
            // The buffer is 0x1000 = 4096 characters, not bytes, so the identifier must appear
            // within the first 4096 decoded characters.
            Char[] buffer = new Char[0x1000];
            // ReadBlock keeps reading until the buffer is full or the file ends, so read is below
            // 4096 only for shorter files; only the read characters become the string.
            Int32 read      = reader.ReadBlock(buffer, 0, buffer.Length);
            String content = new(buffer, 0, read);
            // This matches the quoted identifier anywhere in the window, case-insensitively, not
            // only as the "format" value. Validate later demands the exact field.
            return content.Contains($"\"{ FormatIdentifier }\"", StringComparison.OrdinalIgnoreCase);
        }
        catch
        {
            return false;
        }
    }

    /// Parses and validates a .json profile into a FixtureProfile.
    public static FixtureProfile ImportFixtureProfile(ILogger log, String filename)
    {
        // File errors from this read are not caught here and reach the caller unchanged, unlike
        // JSON errors, which become validation exceptions.
        String content = File.ReadAllText(filename);
        JsonProfileDocument? document;
        try
        {
            // MissingMemberHandling.Error turns any property unknown to JsonProfileDocument into a
            // JsonSerializationException. That type derives from JsonException, so the catch below
            // reports it as invalid JSON.
            document = JsonConvert.DeserializeObject<JsonProfileDocument>(content,
                new JsonSerializerSettings
                {
                    MissingMemberHandling = MissingMemberHandling.Error
                });
        }
        catch (JsonException exception)
        {
            throw new FixtureProfileValidationException(["Invalid JSON: " + exception.Message]);
        }

        // Newtonsoft returns null rather than throwing for empty text or a literal null, so that
        // case is reported separately.
        if (document == null)
            throw new FixtureProfileValidationException(["Invalid JSON: the file is empty."]);

        // Passing the logger turns on the advisory mode-name check inside Validate. It only logs
        // and never adds errors.
        List<String> errors = Validate(document, log);
        if (errors.Count > 0)
            throw new FixtureProfileValidationException(errors);

        // The file's warnings are logged here and also copied into the profile's comments by
        // BuildComments.
        foreach (String warning in document.Warnings ?? new List<String>())
            log.LogInformation("Profile {Name} import warning: {Warning}", document.Name, warning);

        // Build calls Validate again without a logger; with the same document the error list is
        // the same empty list, so it does not throw here.
        FixtureProfile profile = Build(document);

        // Fall back to a deterministic id derived from the content.
        if (String.IsNullOrWhiteSpace(profile.ExternalId))
            profile.ExternalId = GetContentExternalId(content);

        return profile;
    }

    /// Builds a profile from a document, validating it first.
    /// The profile being replaced, whose identity and mechanical config are
    ///   preserved so re-importing a file updates rather than duplicates.
    public static FixtureProfile Build(JsonProfileDocument document, FixtureProfile? existing = null)
    {
        // Build is public and can be called without ImportFixtureProfile, so it validates on its
        // own; the null-forgiving reads below rely on that pass.
        ArgumentNullException.ThrowIfNull(document);
        List<String> errors = Validate(document);
        if (errors.Count > 0)
            throw new FixtureProfileValidationException(errors);

        // Personalities are built one per mode in file order. A missing or unknown dimmer curve
        // parses to null and falls back to the enum default.
        FixtureProfile profile = new()
        {
            Name         = document.Name!.Trim(),
            Manufacturer = document.Manufacturer!.Trim(),
            Comments     = BuildComments(document),
            // Keep the replaced profile's id when the file carries none.
            ExternalId   = !String.IsNullOrWhiteSpace(document.ExternalId) ? document.ExternalId
                           : existing?.ExternalId,
            FixtureType  = document.FixtureType!.ParseWireName<FixtureType>(),
            Beams        = GetBeams(document.Beams),
            DimmerCurve  = DimmerCurves.Parse(document.DimmerCurve) ?? default,
            BeamSpread   = document.BeamAngle,
            PanRange     = document.PanRange,
            TiltRange    = document.TiltRange,
            Personalities = document.Modes!.Select(GetPersonality).ToList()
        };

        // Copying FixtureProfileId makes the result replace the stored record instead of creating
        // a second one.
        if (existing != null)
        {
            // The format does not model these, so they are kept from the replaced profile.
            profile.FixtureProfileId      = existing.FixtureProfileId;
            profile.PanTime               = existing.PanTime;
            profile.TiltTime              = existing.TiltTime;
            profile.TiltCenter            = existing.TiltCenter;
            profile.LightKeyBeamShape     = existing.LightKeyBeamShape;
            profile.LightKeyType          = existing.LightKeyType;
            profile.LightKeyBeamType      = existing.LightKeyBeamType;
            profile.LightKeyColorMergeMode= existing.LightKeyColorMergeMode;
            profile.LightKeyIntensityMergeMode = existing.LightKeyIntensityMergeMode;
        }

        return profile;
    }

    /// Deterministic "AI_" identifier for a file that did not carry one.
    private static String GetContentExternalId(String content)
    {
        // The hash covers the full UTF-8 text, so identical files get the same id, while any
        // change, even whitespace, gives a new one. The result is "AI_" plus 64 lowercase hex
        // characters.
        Byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(content));
        return "AI_" + Convert.ToHexStringLower(hash);
    }

    /// Comments plus any import warnings, so both travel with the profile wherever it is shared.
    private static String? BuildComments(JsonProfileDocument data)
    {
        // With no warnings the comments pass through unchanged, including null.
        if (data.Warnings == null || data.Warnings.Count == 0) return data.Comments;

        // Example: Comments "Dim" and Warnings ["a"] give "Dim", a blank line, "Import warnings:",
        // then "- a". TrimEnd drops the final newline that AppendLine leaves.
        StringBuilder builder = new();
        if (!String.IsNullOrWhiteSpace(data.Comments))
            builder.AppendLine(data.Comments).AppendLine();
        builder.AppendLine("Import warnings:");
        foreach (String warning in data.Warnings)
            builder.AppendLine($"- { warning }");
        return builder.ToString().TrimEnd();
    }

    private static FixtureBeams? GetBeams(JsonProfileBeams? beams)
    {
        if (beams == null)
            return null;

        // Validate reports a null or unknown layout as an error, so by this point the layout
        // parses; the default only covers a null parse result.
        BeamLayout layout = beams.Layout!.ParseWireName<BeamLayout>() ?? default;
        // Count is safe to unwrap because ValidateBeams rejects counts outside 1..1024. Row
        // segments are kept only for the Rows layout and ring counts only for Rings; otherwise
        // they are null.
        return new FixtureBeams
        {
            Count        = beams.Count!.Value,
            Layout       = layout,
            RowSegments  = layout == BeamLayout.Rows    ? beams.RowSegments?.ToList()  : null,
            BeamsByRing  = layout == BeamLayout.Rings   ? beams.BeamsByRing?.ToList()   : null
        };
    }

    private static Personality GetPersonality(JsonProfileMode mode)
    {
        Personality personality = new()
        {
            Name     = mode.Name!.Trim(),
            Channels = new List<FixtureChannel>()
        };

        // Sorting by channel number puts Channels in DMX order whatever order the file lists them
        // in.
        foreach (JsonProfileChannel channel in mode.Channels!.OrderBy(x => x.Channel))
        {
            FixtureChannel current = new()
            {
                // The server is 0-based internally.
                Channel = channel.Channel!.Value - 1,
                Name    = channel.Name,
                Ranges  = new List<FixtureChannelRangeInt>()
            };

            if (channel.Function != null)
            {
                // Channel-level function covers the whole 0..255.
                FixtureFunctions function = ParseFunction(channel.Function)!.Value;
                // The cast cannot truncate because Validate keeps fallback within 0..255.
                current.FallbackValue = channel.Fallback == null ? null : (Byte)channel.Fallback.Value;
                // Beam numbers are de-duplicated and shifted to 0-based, so [1, 1, 3] yields
                // ranges for beams 0 and 2. A missing or empty list yields one range with a null
                // beam. These ranges set no Start or End, because the function spans the whole
                // channel.
                IEnumerable<Int32?> beams = channel.Beam is { Count: > 0 }
                    ? channel.Beam.Distinct().Select(b => (Int32?)(b - 1))
                    : [null];
                foreach (Int32? beam in beams)
                    current.Ranges.Add(new FixtureChannelRangeInt(function, new FixtureRange
                    {
                        Continuous = channel.Continuous,
                        Inverted   = channel.Inverted ?? false
                    }, channel.Fine ?? false) { Beam = beam });
                // continue skips the ranges branch, which Validate forbids alongside "function".
                personality.Channels.Add(current);
                continue;
            }

            // Ranges are ordered by start value, then by beam, with a null beam sorting as 0,
            // ahead of beam 1. Validate has rejected null ranges, so x.From is safe.
            foreach (JsonProfileRange range in channel.Ranges!.OrderBy(x => x.From).ThenBy(x => x.Beam ?? 0))
            {
                // A range without its own function becomes Generic.
                FixtureFunctions function = range.Function == null ? FixtureFunctions.Generic
                                    : ParseFunction(range.Function)!.Value;

                // From and To are non-null and within 0..255 after validation, so the byte casts
                // are exact. Range beams shift from 1-based to 0-based, and the fine flag is
                // always false for ranges.
                current.Ranges.Add(new FixtureChannelRangeInt(function, new FixtureRange
                {
                    Start      = (Byte)range.From!.Value,
                    End        = (Byte)range.To!.Value,
                    Name       = range.Name,
                    Default    = range.Default,
                    Continuous = range.Continuous,
                    Inverted   = range.Inverted ?? false,
                    Color      = NormalizeColor(range.Color)
                }, false) { Beam = range.Beam == null ? null : range.Beam.Value - 1 });
            }

            personality.Channels.Add(current);
        }

        return personality;
    }

    /// <summary>
    /// Example: " #ff8800 " becomes "#FF8800", and a blank color becomes null.
    /// </summary>
    private static String? NormalizeColor(String? color)
        => String.IsNullOrWhiteSpace(color) ? null : color.Trim().ToUpperInvariant();

    /// Returns every rule the document breaks; an empty list means it can be imported.
    public static List<String> Validate(JsonProfileDocument data, ILogger? log = null)
    {
        // Errors accumulate rather than stopping at the first, so one pass reports everything.
        ArgumentNullException.ThrowIfNull(data);

        List<String> errors = new();

        // --- Header ---

        if (!String.Equals(data.Format, FormatIdentifier, StringComparison.OrdinalIgnoreCase))
            errors.Add("\"format\" is missing or not the exact format identifier required by the DMX Core fixture profile specification.");

        if (data.Version != SupportedVersion)
            errors.Add($"\"version\" must be { SupportedVersion }.");

        if (String.IsNullOrWhiteSpace(data.Name))
            errors.Add($"\"name\" is required: a short model description.");

        if (String.IsNullOrWhiteSpace(data.Manufacturer))
            errors.Add("\"manufacturer\" is required: use \"Unknown\" if the manual does not name one.");

        // fixtureType is optional and is checked only when present.
        if (data.FixtureType != null && data.FixtureType.ParseWireName<FixtureType>() == null)
            errors.Add($"\"fixtureType\" \"{ data.FixtureType }\" is not known. Valid values: { GetWireNames<FixtureType>() }.");

        // A blank dimmerCurve counts as absent and is not an error.
        if (!String.IsNullOrWhiteSpace(data.DimmerCurve) && DimmerCurves.Parse(data.DimmerCurve) == null)
            errors.Add($"\"dimmerCurve\" \"{ data.DimmerCurve }\" is not known. Valid values: { String.Join(", ", Enum.GetValues<DimmerCurve>().Select(x => DimmerCurves.ToWireName(x))) }.");

        // Bounds are inclusive: 360 passes and 361 fails. Pan and tilt below allow up to 1080.
        if (data.BeamAngle is < 0 or > 360)
            errors.Add($"\"beamAngle\" must be 0-360 degrees (got { data.BeamAngle }).");

        if (data.PanRange is < 0 or > 1080)
            errors.Add($"\"panRange\" must be 0-1080 degrees (got { data.PanRange }).");

        if (data.TiltRange is < 0 or > 1080)
            errors.Add($"\"tiltRange\" must be 0-1080 degrees (got { data.TiltRange }).");

        // Zero means no usable beams object, either absent or with a bad count. Any later "beam"
        // reference then gets the "needs a top-level beams object" error.
        int beamCount = ValidateBeams(data.Beams, errors);

        // --- Modes ---

        if (data.Modes is not { Count: > 0 })
        {
            // The remaining checks walk the modes, so returning here avoids null access and still
            // reports the header errors found so far.
            errors.Add("\"modes\" is required and must contain at least one channel mode.");
            return errors;
        }

        // Names are trimmed and compared case-insensitively, so "6CH" and " 6ch" count as
        // duplicates.
        HashSet<String> seen = new(StringComparer.OrdinalIgnoreCase);
        for (int m = 0; m < data.Modes.Count; m++)
        {
            // A JSON null inside "modes" arrives as a null element and is reported rather than
            // dereferenced.
            JsonProfileMode? mode = data.Modes[m];
            String path = $"modes[{ m }]";

            if (mode == null)
            {
                errors.Add($"{ path }: must be a mode object.");
                continue;
            }

            if (String.IsNullOrWhiteSpace(mode.Name))
                errors.Add($"{ path }: \"name\" is required and must be unique within the file (e.g. \"6ch\").");
            else if (!seen.Add(mode.Name.Trim()))
                errors.Add($"{ path }: duplicate mode name \"{ mode.Name }\"; every mode needs a unique name.");

            // The branches are ordered so that the numbering and channel checks run only when
            // channelCount is present, the list is non-empty and it has no null entries. The
            // helpers therefore never see a null channel.
            if (mode.ChannelCount == null)
                errors.Add($"{ path }: \"channelCount\" is required and must equal the number of entries in \"channels\".");
            else if (mode.Channels is not { Count: > 0 })
                errors.Add($"{ path }: \"channels\" is required and must contain one entry per DMX channel.");
            else if (mode.Channels.Any(x => x == null))
                errors.Add($"{ path }: \"channels\" must only contain channel objects.");
            else
            {
                if (mode.ChannelCount.Value != mode.Channels.Count)
                    errors.Add($"{ path }: \"channelCount\" is { mode.ChannelCount.Value } but \"channels\" has { mode.Channels.Count } entries; they must match.");

                ValidateChannelNumbering(mode, path, errors);

                // Advisory only: many real-world profiles have long but inconsistent mode names
                // ("3 Channel (Basic)", "Lite 6 Channel"), so never fail on name vs. count.
                if (log != null && !String.IsNullOrWhiteSpace(mode.Name))
                {
                    // The pattern needs leading digits, optional spaces, then "ch". "12 Channel"
                    // matches with 12, but "Lite 6 Channel" does not. With channelCount 10, "12
                    // Channel" only logs a warning.
                    Match match = ModeNameChannelCountRegex().Match(mode.Name);
                    if (match.Success && Int32.TryParse(match.Groups[1].Value, out int nameCount)
                        && nameCount != mode.ChannelCount.Value)
                        log.LogWarning("Mode name {ModeName} suggests {NameCount} channels but channelCount is {ChannelCount}",
                            mode.Name, nameCount, mode.ChannelCount.Value);
                }

                // The null-forgiving operator relies on the no-null-entries check above.
                for (int c = 0; c < mode.Channels.Count; c++)
                    ValidateChannel(mode.Channels[c]!, $"{ path }.channels[{ c }]", beamCount, errors);
            }
        }

        return errors;
    }

    /// Validates the top-level beam description and returns the number of beams.
    private static int ValidateBeams(JsonProfileBeams? beams, List<String> errors)
    {
        // A profile without beams is valid; zero tells channel checks that no beam references are
        // allowed.
        if (beams == null) return 0;

        // A null count also fails this pattern. The early return skips the layout and segment
        // checks, which would only repeat the same problem.
        if (beams.Count is not (>= 1 and <= 1024))
        {
            errors.Add("beams: \"count\" is required: the number of light beams (pixels, cells), 1-1024.");
            return 0;
        }

        // An unknown layout is reported, but checking continues so segment errors are reported
        // too.
        BeamLayout? layout = beams.Layout?.ParseWireName<BeamLayout>();
        if (layout == null)
            errors.Add("beams: \"layout\" must be one of " + GetWireNames<BeamLayout>() + ".");

        if (layout == BeamLayout.Rows && beams.BeamsByRing != null)
            errors.Add("beams: \"beamsByRing\" is only valid with \"layout\": \"RINGS\"; use \"rowSegments\" for rows.");
        if (layout == BeamLayout.Rings && beams.RowSegments != null)
            errors.Add("beams: \"rowSegments\" is only valid with \"layout\": \"ROWS\"; use \"beamsByRing\" for rings.");

        // Each row needs at least one beam, and the rows must sum to count. For count 12, [4, 4,
        // 4] passes and [4, 4] fails with a sum of 8.
        if (beams.RowSegments != null)
        {
            if (beams.RowSegments.Count == 0 || beams.RowSegments.Any(x => x < 1))
                errors.Add("beams: \"rowSegments\" lists the number of beams in each row; every row needs at least one beam.");
            else if (beams.RowSegments.Sum() != beams.Count)
                errors.Add($"beams: \"rowSegments\" adds up to { beams.RowSegments.Sum() } but \"count\" is { beams.Count }; they must match.");
        }

        // Unlike rows, a ring may hold zero beams; only negative counts and a wrong sum are
        // errors.
        if (beams.BeamsByRing != null)
        {
            if (beams.BeamsByRing.Count == 0 || beams.BeamsByRing.Any(x => x < 0))
                errors.Add("beams: \"beamsByRing\" lists the number of beams in each ring, outer to inner; counts cannot be negative.");
            else if (beams.BeamsByRing.Sum() != beams.Count)
                errors.Add($"beams: \"beamsByRing\" adds up to { beams.BeamsByRing.Sum() } but \"count\" is { beams.Count }; they must match.");
        }

        // The count is returned even if layout errors were added, so beam references are still
        // range-checked against it.
        return beams.Count ?? 0;
    }

    private static void ValidateBeam(Int32 beam, Int32 beamCount, String path, List<String> errors)
    {
        // beamCount 0 means the top-level beams object is missing or invalid, so no beam number
        // can be checked.
        if (beamCount == 0)
        {
            errors.Add($"{ path }: \"beam\" { beam } needs a top-level \"beams\" object that declares how many beams the fixture has.");
            return;
        }

        // Beams are 1-based: with beamCount 8, beam 8 passes while 0 and 9 fail.
        if (beam is < 1 || beam > beamCount)
            errors.Add($"{ path }: \"beam\" { beam } is outside 1..{ beamCount }; beams are numbered from 1 like channels.");
    }

    /// Every channel number 1..channelCount must appear exactly once.
    private static void ValidateChannelNumbering(JsonProfileMode mode, String path, List<String> errors)
    {
        // Channels without a number are skipped here; ValidateChannel reports them individually.
        List<Int32> channelNumbers = mode.Channels!
            .Where(x => x.Channel != null)
            .Select(x => x.Channel!.Value)
            .ToList();

        // Example: numbers [1, 2, 2, 3] report "channel 2 appears 2 times".
        foreach (IGrouping<Int32, Int32> duplicate in channelNumbers.GroupBy(x => x).Where(g => g.Count() > 1))
            errors.Add($"{ path }: channel { duplicate.Key } appears { duplicate.Count() } times; every channel number must appear exactly once.");

        if (mode.ChannelCount != null)
        {
            // Example: channelCount 4 with numbers [1, 2, 2, 5] gives missing [3, 4] and
            // out-of-range [5]. Up to 20 missing numbers are listed; above that only the total and
            // the first are reported.
            List<Int32> missing = Enumerable.Range(1, mode.ChannelCount.Value).Except(channelNumbers).ToList();
            if (missing.Count > 0 && missing.Count <= 20)
                errors.Add($"{ path }: missing channel number(s) { String.Join(", ", missing) }; channels must be numbered 1..{ mode.ChannelCount.Value } exactly as printed in the manual.");
            else if (missing.Count > 20)
                errors.Add($"{ path }: { missing.Count } channel numbers missing from 1..{ mode.ChannelCount.Value } (first missing: { missing[0] }); channels must be numbered 1..{ mode.ChannelCount.Value }.");

            // Distinct keeps a repeated out-of-range number from being listed twice.
            List<Int32> outOfRange = channelNumbers.Where(x => x < 1 || x > mode.ChannelCount.Value).Distinct().ToList();
            if (outOfRange.Count > 0)
                errors.Add($"{ path }: channel number(s) { String.Join(", ", outOfRange) } are outside 1..{ mode.ChannelCount.Value }.");
        }
    }

    /// <summary>
    /// Each channel must use exactly one of two shapes: "function" for one function across 0..255,
    /// or "ranges". The early returns stop checks that would not make sense for a malformed shape.
    /// </summary>
    private static void ValidateChannel(JsonProfileChannel channel, String path, Int32 beamCount, List<String> errors)
    {
        if (channel.Channel == null)
        {
            errors.Add($"{ path }: \"channel\" is required: the 1-based channel number exactly as printed in the manual.");
            return;
        }

        if (channel.Function != null && channel.Ranges != null)
        {
            errors.Add($"{ path } (channel { channel.Channel }): use either \"function\" or \"ranges\", not both.");
            return;
        }

        if (channel.Function == null && channel.Ranges == null)
        {
            errors.Add($"{ path } (channel { channel.Channel }): needs either \"function\" (single function across 0-255) or \"ranges\" (multiple value ranges).");
            return;
        }

        if (channel.Function != null)
        {
            // Channel-level function covers the whole 0..255 (no ranges needed).
            if (ParseFunction(channel.Function) == null)
                errors.Add($"{ path } (channel { channel.Channel }): unknown function \"{ channel.Function }\". Valid values: { GetFunctionVocabulary() }.");
            if (channel.Fallback is < 0 or > 255)
                errors.Add($"{ path } (channel { channel.Channel }): \"fallback\" must be a DMX value 0-255 (got { channel.Fallback }).");
            // Repeated beam numbers are checked, not rejected here; Build de-duplicates them.
            foreach (Int32 beam in channel.Beam ?? [])
                ValidateBeam(beam, beamCount, $"{ path } (channel { channel.Channel })", errors);
            return;
        }

        // Fine, continuous, inverted, fallback and beam set at channel level belong only to the
        // function shape, so each one is an error here.
        if (channel.Fine == true)
            errors.Add($"{ path } (channel { channel.Channel }): \"fine\" is only valid together with \"function\", not with \"ranges\".");
        if (channel.Continuous == true)
            errors.Add($"{ path } (channel { channel.Channel }): \"continuous\" on the channel is only valid together with \"function\"; with \"ranges\", set it on the individual range instead.");
        if (channel.Inverted == true)
            errors.Add($"{ path } (channel { channel.Channel }): \"inverted\" on the channel is only valid together with \"function\"; with \"ranges\", set it on the individual range instead.");
        if (channel.Fallback != null)
            errors.Add($"{ path } (channel { channel.Channel }): \"fallback\" is only valid together with \"function\"; with \"ranges\", mark the resting range \"default\": true instead.");
        if (channel.Beam != null)
            errors.Add($"{ path } (channel { channel.Channel }): \"beam\" on the channel is only valid together with \"function\"; with \"ranges\", set it on the individual range instead.");

        if (channel.Ranges is not { Count: > 0 })
        {
            errors.Add($"{ path } (channel { channel.Channel }): \"ranges\" must contain at least one range.");
            return;
        }

        // At most one range may be the resting default; the count is checked after the loop.
        int defaultCount = 0;
        for (int r = 0; r < channel.Ranges.Count; r++)
        {
            JsonProfileRange? range = channel.Ranges[r];
            String rangePath = $"{ path }.ranges[{ r }] (channel { channel.Channel })";

            if (range == null)
            {
                errors.Add($"{ rangePath }: must be a range object.");
                continue;
            }

            // Without both bounds, the value, name and other checks for this range are skipped.
            if (range.From == null || range.To == null)
            {
                errors.Add($"{ rangePath }: \"from\" and \"to\" are required DMX values 0-255 as printed in the manual.");
                continue;
            }

            // The order check runs only when both bounds are within 0..255, so a range that is out
            // of bounds gets one error, not two.
            if (range.From is < 0 or > 255 || range.To is < 0 or > 255)
                errors.Add($"{ rangePath }: \"from\"/\"to\" must be within 0-255 (got { range.From }-{ range.To }).");
            else if (range.From > range.To)
                errors.Add($"{ rangePath }: \"from\" ({ range.From }) must not be greater than \"to\" ({ range.To }).");

            if (String.IsNullOrWhiteSpace(range.Name))
                errors.Add($"{ rangePath }: \"name\" is required: a short label from the manual's explanation text.");

            if (range.Function != null && ParseFunction(range.Function) == null)
                errors.Add($"{ rangePath }: unknown function \"{ range.Function }\". Valid values: { GetFunctionVocabulary() }.");

            // The value is trimmed before matching, so "#ff8800 " passes; exactly six hex digits
            // are required, so "#FFF" fails.
            if (range.Color != null && !ColorRegex().IsMatch(range.Color.Trim()))
                errors.Add($"{ rangePath }: \"color\" must be a hex color like \"#FF8800\" (got \"{ range.Color }\").");

            if (range.Beam != null)
                ValidateBeam(range.Beam.Value, beamCount, rangePath, errors);

            if (range.Default == true)
                defaultCount++;
        }

        if (defaultCount > 1)
            errors.Add($"{ path } (channel { channel.Channel }): at most one range can have \"default\": true (found { defaultCount }).");

        // Ranges of the same beam must not overlap.
        foreach (IGrouping<Int32?, JsonProfileRange> group in channel.Ranges.Where(x => x != null)
                     .GroupBy(x => x.Beam))
        {
            // Ranges are grouped by beam, so different beams may reuse the same values, and
            // null-beam ranges form their own group. Only well-formed ranges are compared, sorted
            // by start. Adjacent ranges overlap when the next start is at or below the previous
            // end: 0-10 and 10-20 overlap, while 0-10 and 11-20 do not.
            List<JsonProfileRange> sorted = group.Where(x => x.From != null && x.To != null && x.From <= x.To)
                                               .OrderBy(x => x.From!.Value).ToList();
            for (int r = 1; r < sorted.Count; r++)
                if (sorted[r].From!.Value <= sorted[r - 1].To!.Value)
                    errors.Add($"{ path } (channel { channel.Channel }): ranges { sorted[r - 1].From }-{ sorted[r - 1].To } and { sorted[r].From }-{ sorted[r].To } overlap; " +
                               "if the manual prints overlapping boundaries, move the later range's \"from\" up by one and note it in \"warnings\".");
        }
    }

    private static FixtureFunctions? ParseFunction(String value)
    {
        // Enum.TryParse also accepts numeric strings such as "5", so text starting with a digit or
        // a minus sign is rejected before parsing.
        if (value.Length == 0 || Char.IsDigit(value[0]) || value[0] == '-')
            return null;    // the server's enum also accepts numbers, but the format is names only

        // Matching ignores case, and Unknown is refused even when named explicitly.
        return Enum.TryParse(value, true, out FixtureFunctions function) && function != FixtureFunctions.Unknown
            ? function
            : null;
    }

    /// The list of FixtureFunctions names accepted in a "function" field.
    public static String GetFunctionVocabulary()
        => String.Join(", ", Enum.GetNames<FixtureFunctions>().Where(x => x != nameof(FixtureFunctions.Unknown)));

    /// <summary>
    /// Lists each enum value's wire name, for the "Valid values" part of error messages.
    /// </summary>
    private static String GetWireNames<TEnum>() where TEnum : struct, Enum
        => String.Join(", ", Enum.GetValues<TEnum>().Select(x => x.ToWireName()));

    [GeneratedRegex(@"^(\d+)\s*ch", RegexOptions.IgnoreCase)]
    private static partial Regex ModeNameChannelCountRegex();

    /// <summary>
    /// The anchors make the whole string match: "#FF8800" passes, while "FF8800" and "#FF88001"
    /// fail.
    /// </summary>
    [GeneratedRegex(@"^#[0-9A-Fa-f]{6}$")]
    private static partial Regex ColorRegex();
}
