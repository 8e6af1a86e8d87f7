/*
 * Reads an encrypted Daslight or Sunlite SSL2 fixture profile and builds a FixtureProfile from it.
 * The raw bytes are decoded with the Daslight key first and, only if the result lacks the XML
 * prolog, with the Sunlite key. If neither decode works, the hex heads of all three byte arrays
 * are logged and the raw header is described in the exception. Otherwise the XML is deserialized
 * into DLMFILE, its version and type are checked, and its properties are copied. Each mode becomes
 * a personality, and each channel type is mapped to fixture functions, either as one full 0–255
 * range or as one range per preset.
 */
using JalneTec.RalriTia.BusinessObject;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace JalneTec.RalriTia.BusinessLogic;

public static class DaslightImporter
{
    /// <summary>
    /// Decoding a file with the wrong key still yields bytes, so the only way to tell a genuine
    /// profile apart from a mistake is to check the decoded result for the prolog, which a
    /// genuine file always opens with.
    /// </summary>
    private const string XmlDeclaration = "<?xml ";

    /// <summary>
    /// A new ARACrypt is created and keyed on every call, so the two attempts in
    /// ImportFixtureProfile do not share a cipher object. The output has the same length as the
    /// input, and bytes are transformed one at a time in file order.
    /// </summary>
    private static byte[] Decrypt(byte[] data, string key)
    {
        var crypt = new ARACrypt();
        crypt.SetKey(key);
        var result = new byte[data.Length];
        for (var i = 0; i < data.Length; i++)
        {
            result[i] = crypt.TransformChar(data[i]);
        }
        return result;
    }

    /// <summary>Tells whether the decoded bytes open with the XML prolog.</summary>
    private static bool StartsWithXmlDeclaration(byte[] data) =>
        data.AsSpan().StartsWith(Encoding.ASCII.GetBytes(XmlDeclaration));

    /// <summary>The first bytes of the data as hex, for the log.</summary>
    private static string HeadAsHex(byte[] data) =>
        data.Length == 0 ? "(nothing)" : Convert.ToHexString(data.AsSpan(0, Math.Min(data.Length, 16)));

    /// <summary>Says why a file could not possibly be a Daslight 3 profile, from its header only, never from the decoded output.</summary>
    private static string DescribeInvalidFile(byte[] data)
    {
        // The empty check comes first, so every later branch can assume at least one byte.
        if (data.Length == 0)
        {
            return "the file is empty";
        }
        // A file shorter than the six-character prolog cannot hold a profile. For example, a
        // 4-byte file gives "the file is only 4 bytes".
        if (data.Length < XmlDeclaration.Length)
        {
            return $"the file is only {data.Length} bytes";
        }
        // A UTF-8 byte order mark is skipped before the header is read as text.
        var head = data.AsSpan(0, Math.Min(data.Length, 64));
        // Only the text checks below use the BOM-stripped head. The ZIP check still reads the raw
        // data.
        if (head.StartsWith(new byte[] { 0xEF, 0xBB, 0xBF }))
        {
            head = head.Slice(3);
        }
        // ASCII decoding of at most 64 bytes is enough to match the short markers. Leading
        // whitespace is trimmed, so a page starting "  <html" is still recognised.
        var text = Encoding.ASCII.GetString(head).TrimStart();
        // The ZIP signature is matched at offset zero of the raw data, not after a BOM.
        if (data.AsSpan().StartsWith(new byte[] { 0x50, 0x4B, 0x03, 0x04 }))
        {
            return "the file is a ZIP archive, not a Daslight or Sunlite profile";
        }
        if (text.StartsWith("<!DOCTYPE html", StringComparison.OrdinalIgnoreCase)
            || text.StartsWith("<html", StringComparison.OrdinalIgnoreCase))
        {
            return "the file is a web page, not a Daslight or Sunlite profile";
        }
        // Plain text XML reaches this point because neither key turned it into a prolog. The
        // message tells the user the file was never encrypted.
        if (text.StartsWith("<?xml", StringComparison.OrdinalIgnoreCase))
        {
            return "the file is plain XML, not an encrypted Daslight or Sunlite profile";
        }
        // This is the fallback when no known header matches, including encrypted data that neither
        // key could decode.
        return $"the content ({data.Length} bytes) is not a Daslight or Sunlite profile, or it is encrypted in a way this version cannot read";
    }

    /// <summary>
    /// Throws ArgumentException or ArgumentOutOfRangeException for files it rejects, and
    /// FixtureProfileFileImporter wraps these for the user. The Sunlite key is tried only after the
    /// Daslight decode lacks the prolog.
    /// </summary>
    public static FixtureProfile ImportFixtureProfile(ILogger log, string filename)
    {
        var data = File.ReadAllBytes(filename);
        var decodedData = Decrypt(data, "DASLIGHT_KEY_PLACEHOLDER");
        if (!StartsWithXmlDeclaration(decodedData))
        {
            // Both hex heads are captured before decodedData is overwritten, so the warning can
            // show the raw bytes and each decode attempt side by side.
            var rawHead = HeadAsHex(data);
            var daslightHead = HeadAsHex(decodedData);
            decodedData = Decrypt(data, "SUNLITE_KEY_PLACEHOLDER");
            if (!StartsWithXmlDeclaration(decodedData))
            {
                log.LogWarning("SSL2 import rejected: {FileSize} bytes, starts with {RawHead} (hex); decoded with the Daslight key {DaslightHead}, with the Sunlite key {SunliteHead}",
                    data.Length, rawHead, daslightHead, HeadAsHex(decodedData));
                // The reason is worked out from the raw file header, not from either decode,
                // because a wrong key produces meaningless bytes.
                throw new ArgumentException($"Invalid SSL2 file: {DescribeInvalidFile(data)}");
            }
        }
        // The decoded bytes are read as UTF-8, and this same string is hashed below when the
        // profile has no id.
        var xml = Encoding.UTF8.GetString(decodedData);
        var serializer = new XmlSerializer(typeof(DasligthModels.DLMFILE));
        DasligthModels.DLMFILE? parsedDLMFILE;
        using (var reader = new StringReader(xml))
        {
            // The `as` cast yields null instead of throwing if the result is not a DLMFILE.
            // Malformed XML makes XmlSerializer throw InvalidOperationException, which the caller
            // wraps for the user.
            parsedDLMFILE = serializer.Deserialize(reader) as DasligthModels.DLMFILE;
        }
        // SSLLIBRARY and SSLPROPERTIES are dereferenced without further checks below, so both must
        // be present here.
        if (parsedDLMFILE == null || parsedDLMFILE.SSLLIBRARY == null || parsedDLMFILE.SSLLIBRARY.SSLPROPERTIES == null)
        {
            throw new ArgumentException("Invalid file, missing nodes");
        }
        // Only version 3 is read. ArgumentOutOfRangeException derives from ArgumentException, so
        // it is handled like the other rejections.
        if (parsedDLMFILE.VERSION != 3)
        {
            throw new ArgumentOutOfRangeException("Unsupported DLMFILE version");
        }
        if (parsedDLMFILE.TYPE != "SSLLIBRARY")
        {
            throw new ArgumentOutOfRangeException("Unsupported TYPE: " + parsedDLMFILE.TYPE);
        }
        var result = new FixtureProfile
        {
            Personalities = new List<Personality>(),
        };
        var sslLibrary = parsedDLMFILE.SSLLIBRARY;
        // The brand is preferred. When it is null or empty, the RDM manufacturer name is used, and
        // the result is never null.
        result.Manufacturer = sslLibrary.SSLPROPERTIES.SSLBRAND ?? string.Empty;
        if (string.IsNullOrEmpty(result.Manufacturer))
        {
            result.Manufacturer = sslLibrary.SSLPROPERTIES.SSLRDMMANUFACTURERNAME ?? string.Empty;
        }
        result.ExternalId = sslLibrary.SSLLCUID;
        // Without an SSLLCUID, the id becomes the SHA-256 of the decoded XML text as 64 lowercase
        // hex characters. Importing the same file twice therefore yields the same id.
        if (string.IsNullOrEmpty(result.ExternalId))
        {
            using (var sha256 = System.Security.Cryptography.SHA256.Create())
            {
                var hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(xml));
                result.ExternalId = Convert.ToHexStringLower(hashBytes);
            }
        }
        // Tilt, pan and beam values are copied as they are, only converted to decimal, with no
        // change of unit.
        result.TiltRange = (decimal)sslLibrary.SSLPROPERTIES.SSLAMPLITILT;
        result.TiltTime = (decimal)sslLibrary.SSLPROPERTIES.SSLTIMETILT;
        result.TiltCenter = (decimal)sslLibrary.SSLPROPERTIES.SSLTILTCENTER;
        result.PanRange = (decimal)sslLibrary.SSLPROPERTIES.SSLAMPLIPAN;
        result.PanTime = (decimal)sslLibrary.SSLPROPERTIES.SSLTIMEPAN;
        result.BeamSpread = (decimal)sslLibrary.SSLPROPERTIES.SSLBEAMOPENING;
        result.LightKeyBeamType = sslLibrary.SSLPROPERTIES.SSLBEAMTYPE;
        result.LightKeyType = sslLibrary.SSLPROPERTIES.SSLFIXTTYPE;
        result.Name = sslLibrary.SSLNAME ?? string.Empty;
        // Only the part after the last slash is kept. For example, "Moving Heads/Spot 60" becomes
        // "Spot 60".
        if (result.Name.Contains('/'))
        {
            var lastIndex = result.Name.LastIndexOf('/');
            result.Name = result.Name.Substring(lastIndex + 1);
        }
        // A library with no modes still yields a profile, with an empty personality list.
        if (sslLibrary.SSLMODES?.SSLMODE != null)
        {
            foreach (var mode in sslLibrary.SSLMODES.SSLMODE)
            {
                var personality = new Personality
                {
                    Channels = new List<FixtureChannel>(),
                    Name = mode.SSLMODENAME ?? string.Empty
                };
                // Unnamed modes are named by channel count, and earlier names with the same prefix
                // are counted. With three unnamed 16-channel modes, the first gets "16Ch" (count
                // 0), the second "16Ch #2" (count 1) and the third "16Ch #3" (count 2).
                if (string.IsNullOrEmpty(personality.Name))
                {
                    var personalityName = $"{mode.SSLNBCHANNEL}Ch";
                    var count = result.Personalities.Count(x => x.Name?.StartsWith(personalityName) ?? false);
                    if (count > 0)
                    {
                        personalityName += $" #{count + 1}";
                    }
                    personality.Name = personalityName;
                }
                // The counter advances for every source channel, including ones dropped below for
                // having no ranges. The remaining channels therefore keep their offsets within the
                // mode.
                var channelCounter = 0;
                if (mode.SSLCHANNEL != null)
                {
                    foreach (var channel in mode.SSLCHANNEL)
                    {
                        var fixtureChannel = new FixtureChannel
                        {
                            Name = channel.SSLCHANNELNAME,
                            Channel = channelCounter++,
                            Ranges = new List<FixtureChannelRangeInt>()
                        };
                        // A channel with a nonzero LSB is treated as fine. The flag only reaches
                        // the full-range function added below and the warning log.
                        var isFine = channel.SSLCHANNELLSB > 0;
                        FixtureFunctions? fineFixtureFunction = null;
                        // Some types set a single function that gets a full 0–255 range after the
                        // switch. The others turn the channel's presets into ranges.
                        switch (channel.SSLCHANNELTYPE)
                        {
                            case 7:
                                fineFixtureFunction = FixtureFunctions.Dimmer;
                                break;
                            case 23:
                                fineFixtureFunction = FixtureFunctions.DimmerFine;
                                break;
                            case 25:
                                fineFixtureFunction = FixtureFunctions.Red;
                                break;
                            case 26:
                                fineFixtureFunction = FixtureFunctions.Green;
                                break;
                            case 27:
                                fineFixtureFunction = FixtureFunctions.Blue;
                                break;
                            case 31:
                                fineFixtureFunction = FixtureFunctions.Amber;
                                break;
                            case 48:
                                fineFixtureFunction = FixtureFunctions.LemonEyes;
                                break;
                            case 14:
                                fineFixtureFunction = FixtureFunctions.Cyan;
                                break;
                            case 15: //usually Presets
                                // Each preset becomes a range whose function is chosen by its
                                // preset type. Unknown preset types are logged and skipped, so a
                                // channel whose presets are all unknown ends with no ranges and is
                                // dropped.
                                if (channel.SSLPRESETS != null && channel.SSLPRESETS.SSLPRESET != null)
                                {
                                    foreach (var sslChannelRange in channel.SSLPRESETS.SSLPRESET)
                                    {
                                        var sslChannelRangeToAdd = new FixtureRange
                                        {
                                            Start = (byte)sslChannelRange.SSLPRESETDMXSTART,
                                            End = (byte)sslChannelRange.SSLPRESETDMXEND,
                                            Name = sslChannelRange.SSLPRESETNAME,
                                            Default = sslChannelRange.SSLPRESETDEFAULTPRESET == 1,
                                            Continuous = sslChannelRange.SSLPRESETSHOWDIMMER == 1,
                                        };
                                        switch (sslChannelRange.SSLPRESETTYPE)
                                        {
                                            case 6: // Prism
                                                fixtureChannel.Ranges.Add(new FixtureChannelRangeInt(FixtureFunctions.Prism, sslChannelRangeToAdd));
                                                break;
                                            case 19: // Shutter
                                                fixtureChannel.Ranges.Add(new FixtureChannelRangeInt(FixtureFunctions.Shutter, sslChannelRangeToAdd));
                                                break;
                                            case 20: // Strobe > 1Hz
                                                fixtureChannel.Ranges.Add(new FixtureChannelRangeInt(FixtureFunctions.Strobe, sslChannelRangeToAdd));
                                                break;
                                            // The random flag picks between RandomSpark and Spark
                                            // for the same preset type.
                                            case 21: //Ramp Up Random -> Random Spark, Ramp up -> Spark
                                                if (sslChannelRange.SSLPRESETRANDOM == 1)
                                                {
                                                    fixtureChannel.Ranges.Add(new FixtureChannelRangeInt(FixtureFunctions.RandomSpark, sslChannelRangeToAdd));
                                                }
                                                else
                                                {
                                                    fixtureChannel.Ranges.Add(new FixtureChannelRangeInt(FixtureFunctions.Spark, sslChannelRangeToAdd));
                                                }
                                                break;
                                            // Disco presets are imported as Spark, the same as
                                            // non-random ramp-up presets.
                                            case 42: // Disco
                                                fixtureChannel.Ranges.Add(new FixtureChannelRangeInt(FixtureFunctions.Spark, sslChannelRangeToAdd));
                                                break;
                                            case 22: // Ramp Down -> Sawtooth, reversed
                                                fixtureChannel.Ranges.Add(new FixtureChannelRangeInt(FixtureFunctions.SawtoothReverse, sslChannelRangeToAdd));
                                                break;
                                            default:
                                                log.LogWarning("Unknown preset type {SSLPRESETTYPE}", sslChannelRange.SSLPRESETTYPE);
                                                break;
                                        }
                                    }
                                }
                                break;
                            case 18: // Macro
                                // Macro, intensity, colour and control channels give every preset
                                // the same function through AddRange.
                                AddRange(fixtureChannel, channel.SSLPRESETS, FixtureFunctions.Generic);
                                break;
                            case 0: // Intensity
                                AddRange(fixtureChannel, channel.SSLPRESETS, FixtureFunctions.Dimmer);
                                break;
                            case 37: // Colour
                                AddRange(fixtureChannel, channel.SSLPRESETS, FixtureFunctions.ColorMacro);
                                break;
                            case 5: // Control
                                AddRange(fixtureChannel, channel.SSLPRESETS, FixtureFunctions.Control);
                                break;
                            default:
                                // The channel number is logged one-based, and at most eight preset
                                // names are listed to keep the warning short.
                                log.LogWarning("Unknown/unsupported SSLCHANNELTYPE {SSLCHANNELTYPE}: channel {ChannelNumber} {ChannelName} (fine: {IsFine}, presets: " +
                                    "{PresetNames}) in mode {ModeName} of {Manufacturer} {ProfileName} is imported as Custom",
                                    channel.SSLCHANNELTYPE, fixtureChannel.Channel + 1, channel.SSLCHANNELNAME, isFine, string.Join(", ", channel.SSLPRESETS?.SSLPRESET
                                    ?.Take(8)?.Select(x => x.SSLPRESETNAME) ?? new List<string?>()), personality.Name, result.Manufacturer, result.Name);
                                AddRange(fixtureChannel, channel.SSLPRESETS, FixtureFunctions.Custom);
                                // A channel with no presets gets one continuous 0–255 Custom
                                // range, so it is kept instead of being dropped below.
                                if (fixtureChannel.Ranges.Count == 0)
                                {
                                    fixtureChannel.Ranges.Add(new FixtureChannelRangeInt(FixtureFunctions.Custom, new FixtureRange
                                    {
                                        Start = 0,
                                        End = 255,
                                        Continuous = true
                                    }));
                                }
                                break;
                        }
                        if (fineFixtureFunction.HasValue)
                        {
                            // The single-function types get one full 0–255 range, not marked
                            // continuous, carrying the fine flag.
                            fixtureChannel.Ranges.Add(new FixtureChannelRangeInt(fineFixtureFunction.Value, new FixtureRange
                            {
                                Start = 0,
                                End = 255,
                            }, isFine));
                        }
                        // Only channels with at least one range are added to the personality.
                        if (fixtureChannel.Ranges.Any())
                        {
                            personality.Channels.Add(fixtureChannel);
                        }
                    }
                }
                // A personality is added even when none of its channels survived.
                result.Personalities.Add(personality);
            }
        }
        return result;
    }

    /// <summary>
    /// Each preset becomes one range with the given function, copying its DMX start and end, name,
    /// default flag and continuous flag. Null presets, or a null preset list, add nothing.
    /// </summary>
    private static void AddRange(FixtureChannel fixtureChannel, DasligthModels.SSLMODESSLCHANNELSSLPRESETS? presets, FixtureFunctions fixtureFunction)
    {
        if (presets != null && presets.SSLPRESET != null)
        {
            foreach (var sslChannelRange in presets.SSLPRESET)
            {
                fixtureChannel.Ranges.Add(new FixtureChannelRangeInt(fixtureFunction, new FixtureRange
                {
                    Start = (byte)sslChannelRange.SSLPRESETDMXSTART,
                    End = (byte)sslChannelRange.SSLPRESETDMXEND,
                    Name = sslChannelRange.SSLPRESETNAME,
                    Default = sslChannelRange.SSLPRESETDEFAULTPRESET == 1,
                    Continuous = sslChannelRange.SSLPRESETSHOWDIMMER == 1,
                }));
            }
        }
    }
}
