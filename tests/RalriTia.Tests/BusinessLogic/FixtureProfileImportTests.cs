/*
 * Tests that FixtureProfileImporter's Parse turns profile files of several kinds (.d4 XML, a GDTF
 * zip holding description.xml, exported JSON, encrypted .ssl2 XML and a binary property-list keyed
 * archive) into a FixtureProfile. It also checks that files which are not a profile of their kind
 * are refused with a readable error. Each test writes its input into a temporary folder owned by
 * the test-class instance, and Dispose deletes it again. Layout reduces each channel to a tuple,
 * so whole personalities can be compared in one assertion.
 */
using System.Globalization;
using System.IO.Compression;
using System.Text;
using Claunia.PropertyList;
using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.BusinessObject;
using Microsoft.Extensions.Logging.Abstractions;

namespace RalriTia.Tests.BusinessLogic;

public class FixtureProfileImportTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new class instance for every test, so each test gets its own freshly created
    /// temporary directory and cannot see another test's files.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory("profiles").FullName;

    /// <summary>
    /// The recursive delete also removes whatever files the test left in the folder; xUnit calls
    /// Dispose after each test.
    /// </summary>
    public void Dispose() => Directory.Delete(folder, true);

    /// <summary>
    /// Writes the bytes under the given name in the test folder and returns the full path. Writing
    /// the same name again within one test would overwrite the earlier file.
    /// </summary>
    private string Write(string name, byte[] content)
    {
        var path = Path.Combine(folder, name);
        File.WriteAllBytes(path, content);
        return path;
    }

    /// <summary>
    /// The tests steer the importer only through the file name and the bytes behind it. The
    /// NullLogger discards anything the importer logs.
    /// </summary>
    private static FixtureProfile Import(string path) => FixtureProfileFileImporter.Parse(NullLogger.Instance, path);

    /// <summary>Each channel as (number, function, fine) of its first range.</summary>
    private static (int, FixtureFunctions, bool)[] Layout(Personality personality) =>
        personality.Channels.Select(c => (c.Channel, c.Ranges[0].Function, c.Ranges[0].IsFine)).ToArray();

    [Fact]
    public void ImportsAvolitesPersonality()
    {
        // Pan is a two-byte attribute placed on offsets "3,4", so it should yield a coarse and a
        // fine channel from one attribute.
        var path = Write("par.d4", Encoding.UTF8.GetBytes("""
            <Fixture Name="Par" Company="Acme">
              <Control>
                <Attribute ID="Dimmer" Name="Dimmer"><Function ID="D" Name="Dimmer" Dmx="0~255" /></Attribute>
                <Attribute ID="Red" Name="Red"><Function ID="R" Name="Red" Dmx="0~255" /></Attribute>
                <Attribute ID="Pan" Name="Pan" Size="2"><Function ID="P" Name="Pan" Dmx="0~65535" /></Attribute>
              </Control>
              <Mode Name="4ch" Channels="4">
                <Include>
                  <Attribute ID="Dimmer" ChannelOffset="1" />
                  <Attribute ID="Red" ChannelOffset="2" />
                  <Attribute ID="Pan" ChannelOffset="3,4" />
                </Include>
              </Mode>
            </Fixture>
            """));

        var profile = Import(path);

        // The file's Company attribute is expected to land in Manufacturer.
        Assert.Equal(("Par", "Acme"), (profile.Name, profile.Manufacturer));
        // Assert.Single fails on zero or on several personalities and returns the only one.
        var personality = Assert.Single(profile.Personalities);
        Assert.Equal("4ch", personality.Name);
        // One-based offsets 1 to 4 become zero-based channels 0 to 3. Pan's second offset becomes
        // channel 3 with IsFine set. Red comes back as ColorAdd_R here, while the other formats
        // below expect FixtureFunctions.Red.
        Assert.Equal(new[] { (0, FixtureFunctions.Dimmer, false), (1, FixtureFunctions.ColorAdd_R, false), (2, FixtureFunctions.PositionPan, false), (3, FixtureFunctions.PositionPan, true) }, Layout(personality));
    }

    /// <summary>
    /// Wraps a single attribute in a one-channel mode, so a test varies only the attribute ID and
    /// its Function elements, which are spliced in through the interpolated raw string.
    /// </summary>
    private Personality ImportAvolitesAttribute(string id, string functions) => Assert.Single(Import(Write("one.d4", Encoding.UTF8.GetBytes($"""
        <Fixture Name="Spot" Company="Acme">
          <Control><Attribute ID="{id}" Name="{id}">{functions}</Attribute></Control>
          <Mode Name="1ch" Channels="1"><Include><Attribute ID="{id}" ChannelOffset="1" /></Include></Mode>
        </Fixture>
        """))).Personalities);

    [Fact]
    public void AvolitesPanTiltSpeedImportsAsSpeed()
    {
        // The attribute ID PT_Speed with a function named Speed is expected to map to SPEED.
        var personality = ImportAvolitesAttribute("PT_Speed", """<Function ID="S" Name="Speed" Dmx="0~255" />""");

        Assert.Equal(FixtureFunctions.SPEED, personality.Channels[0].Ranges[0].Function);
    }

    [Fact]
    public void AvolitesShutterOpenImportsAsShutterOpen()
    {
        // Two functions splitting the DMX span at 31/32 should give two ranges on the one channel,
        // in file order, each mapped from its own name.
        var personality = ImportAvolitesAttribute("Shutter", """<Function ID="C" Name="Shutter Closed" Dmx="0~31" /><Function ID="O" Name="Shutter Open" Dmx="32~255" />""");

        Assert.Equal(new[] { FixtureFunctions.ShutterClosed, FixtureFunctions.ShutterOpen }, personality.Channels[0].Ranges.Select(r => r.Function));
    }

    [Fact]
    public void AvolitesPhysicalValuesReadTheSameUnderACommaCulture()
    {
        // The physical values are written with a dot as decimal separator, and the mode has no
        // channels, so only the fixture-wide values are checked.
        var path = Write("spot.d4", Encoding.UTF8.GetBytes("""
            <Fixture Name="Spot" Company="Acme">
              <Control />
              <Mode Name="0ch"><Physical><Focus PanMax="540.5" TiltMax="270.5" /><Lens Degrees="12.5" /></Physical></Mode>
            </Fixture>
            """));
        // The current culture is saved so the finally block can restore it. Otherwise the comma
        // culture would leak into later tests running on the same thread.
        var culture = CultureInfo.CurrentCulture;
        // Under de-DE the decimal separator is a comma. The import can only yield 540.5 and not
        // some other number if the importer reads these values culture-independently.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var profile = Import(path);

            // PanMax, TiltMax and Lens Degrees are expected in PanRange, TiltRange and BeamSpread
            // respectively.
            Assert.Equal((540.5m, 270.5m, 12.5m), (profile.PanRange, profile.TiltRange, profile.BeamSpread));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ImportsGdtfModes()
    {
        var path = Path.Combine(folder, "spot.gdtf");
        // The archive is only complete on disk once the using blocks dispose the writer and then
        // the zip, which happens before Import opens the file.
        using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
        using (var writer = new StreamWriter(zip.CreateEntry("description.xml").Open()))
        {
            // Dimmer spans offsets "1,2", so it becomes a 16-bit pair. The shutter function
            // carries two ChannelSets, which become two ranges on channel 2.
            writer.Write("""
                <GDTF DataVersion="1.2">
                  <FixtureType Name="Spot" Manufacturer="Acme" FixtureTypeID="ABC">
                    <DMXModes>
                      <DMXMode Name="Basic">
                        <DMXChannels>
                          <DMXChannel Offset="1,2"><LogicalChannel Attribute="Dimmer"><ChannelFunction Attribute="Dimmer" DMXFrom="0/1" /></LogicalChannel></DMXChannel>
                          <DMXChannel Offset="3">
                            <LogicalChannel Attribute="Shutter1">
                              <ChannelFunction Attribute="Shutter1" DMXFrom="0/1" Name="Shutter">
                                <ChannelSet DMXFrom="0/1" Name="Closed" />
                                <ChannelSet DMXFrom="128/1" Name="Open" />
                              </ChannelFunction>
                            </LogicalChannel>
                          </DMXChannel>
                        </DMXChannels>
                      </DMXMode>
                    </DMXModes>
                  </FixtureType>
                </GDTF>
                """);
        }

        var profile = Import(path);

        // The GDTF FixtureTypeID "ABC" is expected back with a "GDTF_" prefix as the external id.
        Assert.Equal("GDTF_ABC", profile.ExternalId);
        var personality = Assert.Single(profile.Personalities);
        Assert.Equal("Basic", personality.Name);
        // Channel 2 is reported by its first range, the set named Closed, hence ShutterClosed.
        Assert.Equal(new[] { (0, FixtureFunctions.Dimmer, false), (1, FixtureFunctions.Dimmer, true), (2, FixtureFunctions.ShutterClosed, false) }, Layout(personality));
        // Each set ends one below the next set's start and the last runs to 255: the sets at 0 and
        // 128 give 0–127 and 128–255.
        Assert.Equal(new[] { (0, 127), (128, 255) }, personality.Channels[2].Ranges.Select(r => ((int)r.Range.Start, (int)r.Range.End)));
    }

    [Fact]
    public void ExportedJsonProfileImportsToTheSameModes()
    {
        // Built in memory, so JsonProfileExporter's output and the importer are tested against
        // each other as a round trip.
        var original = new FixtureProfile
        {
            Name = "Wash",
            Manufacturer = "Acme",
            Personalities = new List<Personality>
            {
                new()
                {
                    Name = "3ch",
                    Channels = new List<FixtureChannel>
                    {
                        new() { Channel = 0, Name = "Red", Ranges = new() { new(FixtureFunctions.Red, new FixtureRange { Start = 0, End = 255 }) } },
                        new() { Channel = 1, Name = "Green", Ranges = new() { new(FixtureFunctions.Green, new FixtureRange { Start = 0, End = 255 }) } },
                        new() { Channel = 2, Name = "Blue", Ranges = new() { new(FixtureFunctions.Blue, new FixtureRange { Start = 0, End = 255 }) } },
                    }
                }
            }
        };
        var path = Write("wash.json", Encoding.UTF8.GetBytes(JsonProfileExporter.Export(original)));

        var profile = Import(path);

        Assert.Equal(("Wash", "Acme"), (profile.Name, profile.Manufacturer));
        var personality = Assert.Single(profile.Personalities);
        Assert.Equal("3ch", personality.Name);
        // Comparing the Layout of the source and the import checks that channel numbers, functions
        // and fine flags all survive.
        Assert.Equal(Layout(original.Personalities[0]), Layout(personality));
    }

    /// <summary>
    /// SSLNAME holds brand and name separated by a slash, and the tests expect only "Bar" as the
    /// name. The empty SSLMODENAME is expected to come back as "2Ch", matching the two channels.
    /// </summary>
    private const string DaslightXml = """
        <?xml version="1.0" encoding="UTF-8"?>
        <DLMFILE VERSION="3" TYPE="SSLLIBRARY">
          <SSLLIBRARY SSLNAME="Acme/Bar" SSLLCUID="LC1">
            <SSLPROPERTIES SSLBRAND="Acme" />
            <SSLMODES SSLNBMODE="1">
              <SSLMODE SSLMODENAME="" SSLNBCHANNEL="2">
                <SSLCHANNEL SSLCHANNELTYPE="7" SSLCHANNELNAME="Dimmer" />
                <SSLCHANNEL SSLCHANNELTYPE="25" SSLCHANNELNAME="Red" />
              </SSLMODE>
            </SSLMODES>
          </SSLLIBRARY>
        </DLMFILE>
        """;

    /// <summary>
    /// Passes each UTF-8 byte in order through one keyed ARACrypt instance. The output therefore
    /// has exactly one byte per input byte.
    /// </summary>
    private static byte[] Encrypt(string text, string key)
    {
        var crypt = new ARACrypt();
        crypt.SetKey(key);
        return Encoding.UTF8.GetBytes(text).Select(crypt.TransformChar).ToArray();
    }

    [Fact]
    public void ImportsEncryptedDaslightProfile()
    {
        // This test and the next encrypt the same XML under two different keys, and both are
        // expected to import.
        var profile = Import(Write("bar.ssl2", Encrypt(DaslightXml, "DASLIGHT_KEY_PLACEHOLDER")));

        // SSLLCUID is expected to become the external id and SSLBRAND the manufacturer.
        Assert.Equal(("Bar", "Acme", "LC1"), (profile.Name, profile.Manufacturer, profile.ExternalId));
        var personality = Assert.Single(profile.Personalities);
        Assert.Equal("2Ch", personality.Name);
        Assert.Equal(new[] { (0, FixtureFunctions.Dimmer, false), (1, FixtureFunctions.Red, false) }, Layout(personality));
    }

    [Fact]
    public void ReadsDaslightProfileWithTheSunliteKey()
    {
        var profile = Import(Write("bar.ssl2", Encrypt(DaslightXml, "SUNLITE_KEY_PLACEHOLDER")));

        Assert.Equal(2, profile.Personalities[0].Channels.Count);
    }

    [Theory]
    [InlineData(false, "plain XML")]
    [InlineData(true, "ZIP archive")]
    public void RefusesDaslightFileThatIsNotEncrypted(bool zip, string reason)
    {
        // The first four bytes are the ZIP local-file-header signature. The other case is the XML
        // left unencrypted. Each must be refused with the reason named in the InlineData.
        var content = zip ? new byte[] { 0x50, 0x4B, 0x03, 0x04, 0, 0, 0, 0 } : Encoding.UTF8.GetBytes(DaslightXml);

        var error = Assert.Throws<UserFacingException>(() => Import(Write("bar.ssl2", content)));

        Assert.Contains(reason, error.Message);
    }

    [Fact]
    public void RefusesDaslightFileOfAnotherVersion()
    {
        // Only the DLMFILE version changes and the content is still properly encrypted, so the
        // refusal can come only from the version check.
        var path = Write("bar.ssl2", Encrypt(DaslightXml.Replace("VERSION=\"3\"", "VERSION=\"2\""), "DASLIGHT_KEY_PLACEHOLDER"));

        Assert.Throws<UserFacingException>(() => Import(path));
    }

    /// <summary>Builds a keyed archive the way the Lightkey files hold their profile.</summary>
    private sealed class KeyedArchive
    {
        /// <summary>
        /// Index 0 of the objects array holds "$null", as keyed archives reserve it, so every added
        /// object gets a UID of 1 or more.
        /// </summary>
        private readonly NSArray objects = new(new NSString("$null"));

        /// <summary>
        /// Appends the value and returns a UID of its index: the first Add after "$null" returns
        /// UID 1.
        /// </summary>
        public UID Add(NSObject value)
        {
            objects.Add(value);
            return new UID((ulong)(objects.Count - 1));
        }

        /// <summary>
        /// Each call takes two slots: first the class-name dictionary, which "$class" refers to,
        /// then the object dictionary itself, whose UID is returned.
        /// </summary>
        public UID Object(string className, params (string Key, NSObject Value)[] members)
        {
            var dictionary = new NSDictionary { ["$class"] = Add(new NSDictionary { ["$classname"] = new NSString(className) }) };
            foreach (var (key, value) in members)
                dictionary[key] = value;
            return Add(dictionary);
        }

        /// <summary>
        /// Arrays are archived as NSArray-class objects whose NS.objects hold the member UIDs.
        /// </summary>
        public UID Array(params UID[] items) => Object("NSArray", ("NS.objects", new NSArray(items)));

        /// <summary>
        /// The root object is placed under the "fixtureProfile" key of "$top", which is where the
        /// importer is expected to start.
        /// </summary>
        public byte[] Save(UID root) => BinaryPropertyListWriter.WriteToArray(new NSDictionary
        {
            ["$archiver"] = new NSString("NSKeyedArchiver"),
            ["$top"] = new NSDictionary { ["fixtureProfile"] = root },
            ["$objects"] = objects,
        });
    }

    [Fact]
    public void ImportsLightkeyProfile()
    {
        var archive = new KeyedArchive();
        // Builds one capability on a channel with a single LXSetting. When parameters are given,
        // they become an archived dictionary whose NS.keys are UIDs of added strings, paired by
        // position with NS.objects.
        UID Capability(string className, int channel, (string, NSObject)[] parameters = null)
        {
            var setting = parameters == null
                ? archive.Object("LXSetting")
                : archive.Object("LXSetting", ("params", archive.Object("NSDictionary",
                    ("NS.keys", new NSArray(parameters.Select(p => (NSObject)archive.Add(new NSString(p.Item1))).ToArray())),
                    ("NS.objects", new NSArray(parameters.Select(p => p.Item2).ToArray())))));
            return archive.Object(className, ("channel", new NSNumber(channel)), ("settings", archive.Array(setting)));
        }
        // Three capabilities: intensity on channel 0, and the colour components Red and RedFine on
        // channels 1 and 2.
        var personality = archive.Object("LXPersonality",
            ("customName", archive.Add(new NSString("Dim+RGB"))),
            ("capabilities", archive.Array(
                Capability("LXIntensityCapability", 0),
                Capability("LXColorComponentCapability", 1, [("componentName", archive.Add(new NSString("Red")))]),
                Capability("LXColorComponentCapability", 2, [("componentName", archive.Add(new NSString("RedFine")))]))));
        // The test expects the numeric type 1 to come back as FixtureType.LED.
        var root = archive.Object("LXFixtureProfile",
            ("name", archive.Add(new NSString("Par"))),
            ("manufacturer", archive.Add(new NSString("Acme"))),
            ("type", new NSNumber(1)),
            ("personalities", archive.Array(personality)));

        var profile = Import(Write("par.lightkeyfxt", archive.Save(root)));

        Assert.Equal(("Par", "Acme", FixtureType.LED), (profile.Name, profile.Manufacturer, profile.FixtureType));
        var imported = Assert.Single(profile.Personalities);
        Assert.Equal("Dim+RGB", imported.Name);
        // Channel numbers here are taken as already zero-based, and the RedFine component is
        // expected to become Red with IsFine set.
        Assert.Equal(new[] { (0, FixtureFunctions.Dimmer, false), (1, FixtureFunctions.Red, false), (2, FixtureFunctions.Red, true) }, Layout(imported));
    }

    [Theory]
    [InlineData("fixture.txt", "Unsupported fixture profile file")]
    [InlineData("other.json", "not a fixture profile")]
    [InlineData("par.d4", "missing Fixture root node")]
    [InlineData("spot.gdtf", "description.xml is missing")]
    public void RefusesFilesThatAreNoProfileOfTheirKind(string name, string reason)
    {
        string path;
        // Each case gets content that is valid for its container but not a profile. The .gdtf zip
        // holds only readme.txt. The .d4 file has the wrong root element. The .json and .txt files
        // get a plain object without the format marker, and for .txt the extension alone is
        // already unsupported.
        if (name.EndsWith(".gdtf"))
        {
            path = Path.Combine(folder, name);
            // The using declaration disposes the zip at the end of this block, so the archive is
            // written before Import reads it.
            using var zip = ZipFile.Open(path, ZipArchiveMode.Create);
            zip.CreateEntry("readme.txt");
        }
        else
            path = Write(name, Encoding.UTF8.GetBytes(name.EndsWith(".d4") ? "<Personality />" : "{\"name\":\"x\"}"));

        var error = Assert.Throws<UserFacingException>(() => Import(path));

        Assert.Contains(reason, error.Message);
    }

    [Fact]
    public void JsonProfileWithUnknownFieldListsTheProblem()
    {
        // Unlike other.json, this file carries the format marker, so it passes as a profile. The
        // unknown "colour" field is then reported as a validation error instead of a refusal.
        var path = Write("bad.json", Encoding.UTF8.GetBytes("{\"format\":\"jalnetec-fixture-profile\",\"colour\":1}"));

        var error = Assert.Throws<FixtureProfileValidationException>(() => Import(path));

        // Exactly one error is expected, and its text must start with "Invalid JSON".
        Assert.StartsWith("Invalid JSON", Assert.Single(error.Errors));
    }
}
