/*
 * Reads a fixture profile from a keyed-archive property list file and maps it onto FixtureProfile,
 * Personality and FixtureChannel objects. ImportFixtureProfile parses the file, unarchives the
 * "fixtureProfile" root into nested dictionaries, and pulls typed values out of them with the
 * small Get* helpers, which return null when a key is missing or holds the wrong shape. The beam
 * layout is read before anything else, because the fixture type and each capability's beam indexes
 * depend on it. Capabilities are grouped into channels by channel number. Each setting becomes a
 * range whose function comes from GetFixtureChannel, and that range is repeated per beam for
 * capabilities that apply to several beams.
 */
using Claunia.PropertyList;
using JalneTec.RalriTia.BusinessObject;
using Microsoft.Extensions.Logging;
using NSKeyedUnarchiver;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace JalneTec.RalriTia.BusinessLogic
{
    public static class LightkeyImporter
    {
        /// <summary>
        /// Exclusive upper bound for beam indexes read from index sets. It also caps how many
        /// entries one range can add: a length of two billion still adds at most 1024 indexes.
        /// </summary>
        private const int MaxBeamIndex = 1024;

        /// <summary>
        /// Returns null for a missing key, for a value that is not a string, and for the literal
        /// "$null" marker, so callers see all three the same way.
        /// </summary>
        private static string GetString(IDictionary<string, object> data, string key)
            => !data.TryGetValue(key, out var value) ? null : value is string s ? (s == "$null" ? (string?)null : s) : null;

        /// <summary>
        /// Accepts int, long, short or byte, and narrows a long with a plain cast. Any other type,
        /// such as a double, yields null.
        /// </summary>
        private static int? GetInt(IDictionary<string, object> data, string key)
            => !data.TryGetValue(key, out var value) ? null : value is int i ? i : value is long l ? (int)l : value is short s ? s : value is byte b ? b : null;

        private static bool? GetBool(IDictionary<string, object> data, string key)
            => !data.TryGetValue(key, out var value) ? null : value is bool b ? b : null;

        /// <summary>
        /// Only floating and decimal values are read, so a number stored as an integer type yields
        /// null here. Converting a double that is NaN, infinite or outside decimal's range throws
        /// OverflowException.
        /// </summary>
        private static decimal? GetDecimal(IDictionary<string, object> data, string key)
            => !data.TryGetValue(key, out var value) ? null : value is double d ? (decimal)d : value is float f ? (decimal)f : value is decimal dc ? dc : null;

        /// <summary>
        /// A value that is not a dictionary carries no class information and yields null.
        /// </summary>
        private static string? GetClassName(object data)
        {
            if (data is IDictionary<string, object> dictionary)
                return GetClassName(dictionary);

            return null;
        }

        /// <summary>
        /// Unarchived objects keep their class as a nested "$class" dictionary, and the name is
        /// read from its "$classname" entry.
        /// </summary>
        private static string? GetClassName(IDictionary<string, object> data)
        {
            if (data.TryGetValue("$class", out var classValue) && classValue is IDictionary<string, object> classDictionary)
                return GetString(classDictionary, "$classname");

            return null;
        }

        /// <summary>
        /// The value must be an NSUUID object that holds its raw bytes. Guid(byte[]) throws
        /// ArgumentException unless there are exactly 16 bytes, and it reads the first three groups
        /// little-endian, so the Guid's text form can differ from the byte order as stored.
        /// </summary>
        private static Guid? GetGuid(IDictionary<string, object> data, string key)
        {
            if (data.TryGetValue(key, out var value) &&
                value is IDictionary<string, object> subdata &&
                GetClassName(subdata) == "NSUUID" &&
                subdata.TryGetValue("NS.uuidbytes", out value) &&
                value is byte[] bytes)
            {
                return new Guid(bytes);
            }
            return null;
        }

        /// <summary>
        /// The class name must be exactly NSArray or NSSet, and any other class yields null. The
        /// raw element array is returned without any conversion of its elements.
        /// </summary>
        private static object[]? GetArray(IDictionary<string, object> data, string key)
        {
            if (data.TryGetValue(key, out var value) &&
                value is IDictionary<string, object> subdata &&
                GetClassName(subdata) is "NSArray" or "NSSet" &&
                subdata.TryGetValue("NS.objects", out value) &&
                value is object[] array)
            {
                return array;
            }
            return null;
        }

        /// <summary>
        /// Pairs NS.keys with NS.objects position by position into a new dictionary. Entries whose
        /// key is not a string are skipped. A repeated string key makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        private static Dictionary<string, object>? GetDictionary(IDictionary<string, object> data, string key)
        {
            if (data.TryGetValue(key, out var value) &&
                value is IDictionary<string, object> subdata &&
                GetClassName(subdata) == "NSDictionary" &&
                subdata.TryGetValue("NS.objects", out var objectsValue) &&
                objectsValue is object[] objectsArray &&
                subdata.TryGetValue("NS.keys", out var keysValue) &&
                keysValue is object[] keysArray)
            {
                // Positional pairing only works when both arrays match, so a mismatch is treated
                // as a malformed archive.
                if (objectsArray.Length != keysArray.Length)
                    throw new ArgumentException("Keys and values should always have the same length");

                var result = new Dictionary<string, object>();
                for (int i = 0; i < objectsArray.Length; i++)
                {
                    if (keysArray[i] is string key2)
                        result.Add(key2, objectsArray[i]);
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// Reads the setting's "$0" entry as a two-element old-style array holding the start and
        /// end values. It returns null if the count is not 2 or if either element is not an
        /// integer.
        /// </summary>
        private static (int start, int end)? GetRange(IDictionary<string, object> data)
        {
            if (data.TryGetValue("$0", out var value) &&
                value is IDictionary<string, object> subdata &&
                GetClassName(subdata) == "_NSKeyedCoderOldStyleArray" &&
                GetInt(subdata, "NS.count") == 2)
            {
                var start = GetInt(subdata, "$0");
                var end = GetInt(subdata, "$1");
                if (start != null && end != null)
                    return (start.Value, end.Value);
            }
            return null;
        }

        /// <summary>
        /// A set with one range stores NSLocation and NSLength directly. A set with several ranges
        /// packs location/length pairs as varints in NSRangeData. For example, location 3 and
        /// length 2 give [3, 4]. Indexes outside 0..MaxBeamIndex-1 are dropped, and an empty result
        /// becomes null.
        /// </summary>
        public static List<int>? GetIndexSet(IDictionary<string, object> data, string key)
        {
            if (!data.TryGetValue(key, out var value) || value is not IDictionary<string, object> subdata)
                return null;

            var className = GetClassName(subdata);
            if (className != "NSIndexSet" && className != "NSMutableIndexSet")
                return null;

            var result = new List<int>();
            // A missing range count counts as 0, which matches neither branch, so the method
            // returns null.
            var rangeCount = GetInt(subdata, "NSRangeCount") ?? 0;

            if (rangeCount == 1)
            {
                var location = GetInt(subdata, "NSLocation");
                var length = GetInt(subdata, "NSLength");
                if (location != null && length != null)
                    AddIndexRange(result, location.Value, length.Value);
            }
            else if (rangeCount > 1 &&
                     subdata.TryGetValue("NSRangeData", out var rangeDataValue))
            {
                var rangeData = rangeDataValue as byte[];

                // NSRangeData may arrive as a bare byte array or as a data object whose bytes sit
                // under "NS.data". Both forms are accepted.
                if (rangeData == null && rangeDataValue is IDictionary<string, object> rangeDict &&
                    rangeDict.TryGetValue("NS.data", out var dataObj))
                {
                    rangeData = dataObj as byte[];
                }

                if (rangeData != null)
                {
                    var values = DecodeVarints(rangeData);
                    // Decoded values alternate location and length, and a trailing unpaired value
                    // is ignored. For example, bytes 00 02 05 01 decode to [0, 2, 5, 1], which
                    // adds 0, 1 and then 5.
                    for (int i = 0; i + 1 < values.Count; i += 2)
                        AddIndexRange(result, values[i], values[i + 1]);
                }
            }

            // Ranges may overlap or arrive out of order, so duplicates are removed and the result
            // is sorted.
            return result.Count > 0
                ? result.Distinct().OrderBy(x => x).ToList()
                : null;
        }

        /// <summary>
        /// Skips ranges with a negative location, a non-positive length, or a start at or past
        /// MaxBeamIndex, and clamps the end to MaxBeamIndex. For example, location 1020 with length
        /// 10 adds 1020 through 1023.
        /// </summary>
        private static void AddIndexRange(List<int> result, long location, long length)
        {
            // Bound and clamp to MaxBeamIndex
            if (location < 0 || length <= 0 || location >= MaxBeamIndex) return;
            for (long i = location, end = Math.Min(location + length, MaxBeamIndex); i < end; i++)
                result.Add((int)i);
        }

        /// <summary>
        /// Decodes little-endian base-128 varints: each byte adds its low seven bits, and a set
        /// high bit means more bytes follow. For example, AC 02 gives 0x2C | (2 &lt;&lt; 7) = 300.
        /// A value left unfinished at the end of the input is dropped.
        /// </summary>
        private static List<long> DecodeVarints(byte[] bytes)
        {
            var result = new List<long>();
            long x = 0;
            int j = 0;
            foreach (var b in bytes)
            {
                // Prevent overflow: long has 64 bits, so max j value is 63
                if (j > 56) break; // Stop if we'd exceed the long capacity

                x |= (long)(b & 0x7f) << j;
                j += 7;
                if ((b & 0x80) == 0)
                {
                    result.Add(x);
                    x = 0;
                    j = 0;
                }
            }
            return result;
        }

        private static List<int>? GetIntArray(IDictionary<string, object> data, string key)
        {
            // Accepts an NSArray/NSSet wrapper or a bare object array stored directly under the
            // key.
            var array = GetArray(data, key) ?? (data.TryGetValue(key, out var value) && value is object[] directArray ? directArray : null);
            if (array == null) return null;

            var result = new List<int>();
            // Only long and int elements are kept, and anything else is silently dropped, so the
            // list can be shorter than the archived array.
            foreach (var item in array)
            {
                if (item is long longVal) result.Add((int)longVal);
                else if (item is int intVal) result.Add(intVal);
            }
            return result;
        }

        /// <summary>
        /// Maps the beam layout object to FixtureBeams. Layouts that describe one beam or none
        /// yield null, so a single-beam fixture has no Beams and skips all beam-index handling
        /// later on.
        /// </summary>
        private static FixtureBeams? GetBeams(IDictionary<string, object> plist)
        {
            if (!plist.TryGetValue("beamLayout", out var value) || value is not IDictionary<string, object> subdata)
                return null;

            switch (GetClassName(subdata))
            {
                case "LXRowsBeamLayout":
                    var rowSegments = GetIntArray(subdata, "rowSegments");
                    // Each row must hold at least one beam and the total must exceed 1. For
                    // example, [4, 4] gives 8 beams in two rows, while [1] gives null.
                    if (rowSegments == null || rowSegments.Sum() <= 1 || rowSegments.Any(x => x < 1))
                    {
                        return null;
                    }

                    return new FixtureBeams
                    {
                        Count = rowSegments.Sum(),
                        Layout = BeamLayout.Rows,
                        RowSegments = rowSegments
                    };
                 
                case "LXRingsBeamLayout":
                    var beamsByRing = GetIntArray(subdata, "beamsByRing");
                    // Unlike rows, a ring may hold zero beams, but the total must still exceed 1.
                    // For example, [1, 0, 6] gives 7 beams.
                    if (beamsByRing == null || beamsByRing.Sum() <= 1 || beamsByRing.Any(x => x < 0))
                    {
                        return null;
                    }

                    return new FixtureBeams
                    {
                        Count = beamsByRing.Sum(),
                        Layout = BeamLayout.Rings,
                        BeamsByRing = beamsByRing
                    };
            }
            return null;
        }

        /// <summary>
        /// An explicit type value of 1 takes precedence over any classification derived from the
        /// beams.
        /// </summary>
        private static FixtureType? GetFixtureType(int? lightkeyType, FixtureBeams? beams)
        {
            if (lightkeyType == 1)
                return FixtureType.LED;

            // With no explicit LED type, one row counts as a pixel bar and several row segments as a
            // matrix; ring layouts get no type.
            if (beams != null && beams.Layout == BeamLayout.Rows && beams.RowSegments != null)
                return beams.RowSegments.Count > 1
                    ? FixtureType.Matrix
                    : FixtureType.ArrayPixelBar;

            return null;
        }

        /// <summary>
        /// Only these capabilities are repeated per beam when a capability lists several beam
        /// indexes. All others collapse to one range with no beam.
        /// </summary>
        private static bool IsPerBeamCapability(string? className)
            => className is "LXColorComponentCapability" or "LXIntensityCapability" or "LXIntensityFineCapability";

        /// <summary>
        /// Gives each per-beam entry its own FixtureRange, so setting one beam's range does not
        /// touch another's. Only the properties assigned here carry over.
        /// </summary>
        private static FixtureRange CloneRange(FixtureRange source) => new()
        {
            Start = source.Start,
            End = source.End,
            Name = source.Name,
            Default = source.Default,
            Continuous = source.Continuous,
            SwitchOn = source.SwitchOn,
            Inverted = source.Inverted,
            Color = source.Color
        };

        /// <summary>
        /// The unarchived root must be a dictionary, or the cast throws InvalidCastException. The
        /// profile must also contain a personalities array, and each personality a capabilities
        /// array; otherwise OfType receives null and throws ArgumentNullException.
        /// </summary>
        public static FixtureProfile ImportFixtureProfile(ILogger log, string filename)
        {
            var root = PropertyListParser.Parse(filename);
            var parse_res = NSKeyedUnarchiver.Unarchiver.DeepParse(root, "fixtureProfile");
            var plist = (IDictionary<string, object>)parse_res;

            var fixtureProfile = new FixtureProfile
            {
                Name = GetString(plist, "name"),
                Manufacturer = GetString(plist, "manufacturer"),
                ExternalId = $"LK_{GetGuid(plist, "UUID")}",

                LightKeyType = GetInt(plist, "type"),
                LightKeyBeamType = GetInt(plist, "beamType"),
                PanTime = GetDecimal(plist, "panTime"),
                PanRange = GetDecimal(plist, "panRange"),
                TiltRange = GetDecimal(plist, "tiltRange"),
                TiltCenter = GetDecimal(plist, "tiltCenter"),
                Comments = GetString(plist, "comments"),
                LightKeyBeamShape = GetInt(plist, "beamShape"),
                TiltTime = GetDecimal(plist, "tiltTime"),
                BeamSpread = GetDecimal(plist, "beamSpread"),
                LightKeyColorMergeMode = GetInt(plist, "colorMergeMode"),
                LightKeyIntensityMergeMode = GetInt(plist, "intensityMergeMode"),
                Beams = GetBeams(plist),
                Personalities = new List<Personality>()
            };
            // Set after the initializer because it reads LightKeyType and Beams from the object
            // just built.
            fixtureProfile.FixtureType = GetFixtureType(fixtureProfile.LightKeyType, fixtureProfile.Beams);

            foreach (var cmode in GetArray(plist, "personalities")!.OfType<IDictionary<string, object>>())
            {
                // Entries of any other class in the personalities array are ignored.
                if (GetClassName(cmode) != "LXPersonality")
                    continue;

                var personality = new Personality
                {
                    Channels = new List<FixtureChannel>(),
                    Name = GetString(cmode, "customName")
                };

                foreach (var functions in GetArray(cmode, "capabilities")!.OfType<IDictionary<string, object>>())
                {
                    var className = GetClassName(functions);
                    var channel = GetInt(functions, "channel");
                    var channelName = GetString(functions, "customName");
                    // Beam indexes are read only when the profile has a multi-beam layout;
                    // otherwise every range gets a null beam.
                    var beamIndexes = fixtureProfile.Beams == null ? null : GetIndexSet(functions, "beamIndexes");
                    if (beamIndexes != null)
                    {
                        // Indexes at or past the beam count are dropped. For example, with 8
                        // beams, [0, 5, 9] becomes [0, 5].
                        beamIndexes = beamIndexes.Where(x => x < fixtureProfile.Beams.Count).ToList();
                    }

                    // No indexes gives one entry with a null beam. A single index is kept for any
                    // capability. Several indexes expand per beam only for per-beam capabilities.
                    // For example, [2, 3] gives [2, 3] for intensity but [null] for pan.
                    var beamIndexesOrDefault = beamIndexes switch
                    {
                        null or { Count: 0 } => new List<int?> { null },
                        [var first] => new List<int?> { first },
                        _ when IsPerBeamCapability(className) => beamIndexes.Select(x => (int?)x).ToList(),
                        _ => [null]
                    };

                    var settings = GetArray(functions, "settings");
                    // A capability without settings or without a channel number adds nothing, not
                    // even an empty channel.
                    if (settings != null && channel.HasValue)
                    {
                        // Capabilities that share a channel number merge into one FixtureChannel.
                        // Its name comes from the first capability seen on that channel.
                        var fixtureChannel = personality.Channels.FirstOrDefault(x => x.Channel == channel.Value);
                        if (fixtureChannel == null)
                        {
                            fixtureChannel = new FixtureChannel
                            {
                                Name = channelName,
                                Channel = channel ?? 0,
                                Ranges = new List<FixtureChannelRangeInt>()
                            };
                            personality.Channels.Add(fixtureChannel);
                        }

                        foreach (var setting in settings.OfType<IDictionary<string, object>>())
                        {
                            var sclassName = GetClassName(setting);
                            var range = GetRange(setting);
                            // A setting without a readable range covers the full 0–255 DMX span.
                            byte rangeStart = (byte?)range?.start ?? 0;
                            byte rangeEnd = (byte?)range?.end ?? 255;

                            if (sclassName == "LXSetting")
                            {
                                var parameters = GetDictionary(setting, "params");
                                // A missing params dictionary is replaced by an empty one, so
                                // capabilities that need no parameters still map.
                                var range1 = GetFixtureChannel(log, className, parameters ?? new Dictionary<string, object>());
                                if (range1 != null)
                                {
                                    // The range returned by GetFixtureChannel has no bounds, and
                                    // the setting's own range is applied here.
                                    var (range2, func, fine) = range1.Value;
                                    range2.Start = rangeStart;
                                    range2.End = rangeEnd;

                                    if (parameters != null) {
                                        // A negative transformation marks the range inverted. A
                                        // missing value compares as false under lifted operators
                                        // and leaves it unchanged.
                                        var transformation = GetInt(parameters, "transformation");
                                        if (transformation < 0) {
                                            range2.Inverted = true;
                                        }
                                    }

                                    // Adds one entry per beam from beamIndexesOrDefault, each with
                                    // its own copy of the range and that beam number, or null for
                                    // the whole fixture.
                                    foreach (var pertBeam in beamIndexesOrDefault)
                                    {
                                        fixtureChannel.Ranges.Add(new FixtureChannelRangeInt(func, CloneRange(range2), fine)
                                        {
                                            Beam = pertBeam
                                        });
                                    }
                                }
                            }
                            else
                            {
                                // The channel stays in the personality even when all its settings
                                // are skipped, so it can end up with no ranges.
                                log.LogWarning("Unknown setting class: {ClassName}", sclassName);
                            }
                        }
                    }
                }

                // Sorted so that the output order follows channel numbers, whatever order the
                // capabilities were archived in.
                personality.Channels = personality
                    .Channels
                    .OrderBy(x => x.Channel)
                    .ToList();

                // An unnamed personality is named after its channel count. If earlier names
                // already start with that text, a counter is appended. For example, two unnamed
                // 8-channel personalities become "8Ch" and "8Ch #2". A custom name starting with
                // "8Ch" also counts toward the number.
                if (string.IsNullOrEmpty(personality.Name))
                {
                    var personalityName = $"{personality.Channels.Count}Ch";
                    var personalityCount = fixtureProfile.Personalities.Count(x => x.Name?.StartsWith(personalityName) ?? false);
                    if (personalityCount > 0)
                    {
                        personalityName += $" #{personalityCount + 1}";
                    }

                    personality.Name = personalityName;
                }

                fixtureProfile.Personalities.Add(personality);
            }

            return fixtureProfile;
        }

        /// <summary>
        /// Turns a capability class and its setting parameters into a range, a function and a fine
        /// flag. The range has only its name-like properties filled, and the caller sets its
        /// bounds. It returns null for unknown classes, components or modes, and the caller then
        /// skips that setting.
        /// </summary>
        private static (FixtureRange range, FixtureFunctions function, bool fine)? GetFixtureChannel(ILogger log, string? className, IDictionary<string, object> parameters)
        {
            switch (className)
            {
                case "LXColorComponentCapability":
                    var componentName = GetString(parameters, "componentName");
                    var fine = false;
                    FixtureFunctions? function = null;
                    // Each "…Fine" component maps to the same function as its coarse counterpart,
                    // with fine set to true.
                    switch (componentName)
                    {
                        case "Red":
                            function = FixtureFunctions.Red;
                            break;
                        case "Green":
                            function = FixtureFunctions.Green;
                            break;
                        case "Blue":
                            function = FixtureFunctions.Blue;
                            break;
                        case "CoolWhite":
                            function = FixtureFunctions.WhiteCool;
                            break;
                        case "WarmWhite":
                            function = FixtureFunctions.WhiteWarm;
                            break;
                        case "Amber":
                            function = FixtureFunctions.Amber;
                            break;
                        case "RedFine":
                            function = FixtureFunctions.Red;
                            fine = true;
                            break;
                        case "GreenFine":
                            function = FixtureFunctions.Green;
                            fine = true;
                            break;
                        case "BlueFine":
                            function = FixtureFunctions.Blue;
                            fine = true;
                            break;
                        case "CoolWhiteFine":
                            function = FixtureFunctions.WhiteCool;
                            fine = true;
                            break;
                        case "WarmWhiteFine":
                            function = FixtureFunctions.WhiteWarm;
                            fine = true;
                            break;
                        case "AmberFine":
                            function = FixtureFunctions.Amber;
                            fine = true;
                            break;
                        case "Lime":
                            function = FixtureFunctions.Lime;
                            break;
                        case "LimeFine":
                            function = FixtureFunctions.Lime;
                            fine = true;
                            break;
                        case "Cyan":
                        case "Magenta":
                        case "Yellow":
                            // The component name doubles as the enum member name, so
                            // FixtureFunctions must contain members with exactly these names, or
                            // Enum.Parse throws.
                            function = Enum.Parse<FixtureFunctions>(componentName);
                            break;
                        case "CyanFine":
                        case "MagentaFine":
                        case "YellowFine":
                            // Drops the last four characters, "Fine", so "CyanFine" parses as
                            // Cyan.
                            function = Enum.Parse<FixtureFunctions>(componentName[..^4]);
                            fine = true;
                            break;
                        default:
                            // An unknown or missing component falls through to return null, after
                            // logging.
                            log.LogWarning("Unknown component: {ComponentName}", componentName);
                            break;
                    }
                    if (function.HasValue)
                    {
                        return (new FixtureRange(), function.Value, fine);
                    }
                    break;

                case "LXShutterStrobeCapability":
                    var mode = GetInt(parameters, "mode");
                    var style = GetInt(parameters, "style");
                    var minSpeed = GetInt(parameters, "minSpeed");
                    var maxSpeed = GetInt(parameters, "maxSpeed");
                    if (mode != null)
                    {
                        // Modes 6 to 9 and any unlisted value break out of the switch, reach the
                        // warning below and yield null, as does a missing mode.
                        switch (mode.Value)
                        {
                            case 6: break;
                            case 7: break;
                            case 8: break;
                            case 9: break;
                            case 0: return (new FixtureRange(), FixtureFunctions.ShutterOpen, false);
                            case 1: return (new FixtureRange(), FixtureFunctions.ShutterClosed, false);
                            case 2: return (new FixtureRange(), FixtureFunctions.Strobe, false);
                            case 3: return (new FixtureRange(), FixtureFunctions.StrobeRandom, false);
                            case 4: return (new FixtureRange(), FixtureFunctions.StrobePulseClosed, false);
                            case 5: return (new FixtureRange(), FixtureFunctions.StrobeRampUp, false);
                            case 10: return (new FixtureRange(), FixtureFunctions.StrobeRampDown, false);
                            case 20: return (new FixtureRange(), FixtureFunctions.StrobeRampUpDown, false);
                        }
                    }
                    log.LogWarning("Unknown strobe mode: {StrobeMode}", mode);
                    break;

                case "LXCustomCapability":
                    {
                        var range = new FixtureRange
                        {
                            Name = GetString(parameters, "name"),
                            Default = GetBool(parameters, "default"),
                            Continuous = GetBool(parameters, "continuous"),
                        };
                        return (range, FixtureFunctions.Generic, false);
                    }

                case "LXPrismAngleCapability":
                    {
                        var range = new FixtureRange
                        {
                            Name = GetString(parameters, "name"),
                            Continuous = GetBool(parameters, "continuous"),
                        };
                        return (range, FixtureFunctions.PrismRotation, false);
                    }

                case "LXTiltCapability":
                    return (new FixtureRange(), FixtureFunctions.Tilt, false);
                case "LXTiltFineCapability":
                    return (new FixtureRange(), FixtureFunctions.Tilt, true);
                case "LXIntensityFineCapability":
                    return (new FixtureRange(), FixtureFunctions.Dimmer, true);
                case "LXPanCapability":
                    return (new FixtureRange(), FixtureFunctions.Pan, false);
                case "LXPanFineCapability":
                    return (new FixtureRange(), FixtureFunctions.Pan, true);
                case "LXGoboCapability":
                    {
                        var range = new FixtureRange
                        {
                            Name = GetString(parameters, "name"),
                            Default = GetBool(parameters, "default"),
                            Continuous = GetBool(parameters, "continuous"),
                        };
                        return (range, FixtureFunctions.Gobo, false);
                    }

                case "LXFocusCapability":
                    return (new FixtureRange(), FixtureFunctions.Focus, false);

                case "LXPrismCapability":
                    {
                        var range = new FixtureRange
                        {
                            Name = GetString(parameters, "name"),
                            Default = GetBool(parameters, "default"),
                            Continuous = GetBool(parameters, "continuous"),
                        };
                        return (range, FixtureFunctions.Prism, false);
                    }

                case "LXPrismRotationCapability":
                    {
                        var range = new FixtureRange
                        {
                            Name = GetString(parameters, "name"),
                            Continuous = GetBool(parameters, "continuous"),
                        };
                        return (range, FixtureFunctions.PrismRotation, false);
                    }

                case "LXColorFilterCapability":
                    {
                        // The filter name is taken from componentName first and falls back to
                        // name.
                        var filterName = GetString(parameters, "componentName") ??
                                         GetString(parameters, "name");

                        // Only the three subtractive colours get dedicated functions, and every
                        // other filter becomes Generic.
                        var filterFunction = filterName switch
                        {
                            "Cyan" => FixtureFunctions.FilterCyan,
                            "Magenta" => FixtureFunctions.FilterMagenta,
                            "Yellow" => FixtureFunctions.FilterYellow,
                            _ => FixtureFunctions.Generic
                        };

                        return (new FixtureRange
                        {
                            Name = filterFunction == FixtureFunctions.Generic ? filterName : null,
                            Default = GetBool(parameters, "default"),
                            Continuous = GetBool(parameters, "continuous"),
                        }, filterFunction, false);
                    }

                case "LXIntensityCapability":
                    return (new FixtureRange(), FixtureFunctions.Dimmer, false);

                case "LXCommandCapability":
                    {
                        var range = new FixtureRange
                        {
                            Name = GetString(parameters, "name"),
                        };
                        return (range, FixtureFunctions.Command, false);
                    }

                case "LXColorWheelCapability":
                    {
                        var wheelMode = GetInt(parameters, "mode");
                        var range = new FixtureRange
                        {
                            Name = GetString(parameters, "name"),
                            Continuous = wheelMode == 1,
                        };
                        return (range, FixtureFunctions.ColorWheel, false);
                    }

                case "LXFogCapability":
                    return (new FixtureRange(), FixtureFunctions.Fog, false);

                case "LXOnOffCapability":
                    {
                        var on = GetBool(parameters, "on");
                        // Without an "on" value the state is unknown, so the method returns null
                        // and the caller skips this setting.
                        if (on == null) break;
                        var range = new FixtureRange
                        {
                            Name = on.Value ? "On" : "Off",
                            SwitchOn = on
                        };
                        return (range, FixtureFunctions.Switch, false);
                    }

                case "LXZoomCapability":
                    return (new FixtureRange(), FixtureFunctions.Zoom, false);

                case "LXLampCapability":
                    // A missing "on" value maps to LampOff, just like an explicit false.
                    return GetBool(parameters, "on") == true
                        ? (new FixtureRange(), FixtureFunctions.LampOn, false)
                        : (new FixtureRange(), FixtureFunctions.LampOff, false);

                default:
                    // Also reached when the capability has no class name, in which case the
                    // warning logs a null.
                    log.LogWarning("Unknown class: {ClassName}", className);
                    break;
            }
            return null;
        }
    }
}
