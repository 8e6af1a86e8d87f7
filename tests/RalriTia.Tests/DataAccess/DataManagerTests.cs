/*
 * Drives the data manager against a real SQLite database, created in a fresh temporary data folder
 * for each test. The first start builds the schema and default rows. Later starts must keep those
 * rows, apply outstanding migrations to older databases, and not duplicate records converted from
 * older tables. Round-trip tests save cues, outputs, users, fixture profiles, sounds and plugin
 * settings through the manager and read them back field by field. The manager is handed a dispatch
 * proxy as its configuration manager, which answers only the current host configuration getter and
 * rejects every other call.
 */
using System.Reflection;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.DataAccess;
using JalneTec.WelvaLio.Contract;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging.Abstractions;
using MainDbContext = JalneTec.RalriTia.DataModel.MainDbContext;

namespace RalriTia.Tests.DataAccess;

/// <summary>
/// xUnit creates a new instance for each test, so the constructor gives every test its own folder
/// and Dispose removes it afterwards.
/// </summary>
public class DataManagerTests : IDisposable
{
    private readonly HostConfig hostConfig;

    public DataManagerTests()
    {
        // A compact GUID in the folder name keeps separate tests and runs from sharing a database.
        hostConfig = new HostConfig(Path.Combine(Path.GetTempPath(), "ralritia-data-" + Guid.NewGuid().ToString("N")));
        // The configuration manager creates the data sub-folders before the database starts.
        Directory.CreateDirectory(hostConfig.CueFolder);
    }

    public void Dispose()
    {
        // Pooled SQLite connections can keep the database file open, so the pools are cleared
        // before the recursive delete.
        SqliteConnection.ClearAllPools();
        Directory.Delete(hostConfig.DataFolder, true);
    }

    /// <summary>
    /// Each call builds a new manager over the same folder, so calling it twice in one test starts
    /// again against the existing database.
    /// </summary>
    private async Task<DataManager> StartAsync()
    {
        var dataManager = new DataManager(NullLoggerFactory.Instance, ConfigManager.For(hostConfig));
        await dataManager.InitializeDatabase([], hostConfig);
        return dataManager;
    }

    [Fact]
    public async Task NewDataFolderGetsItsDatabaseAndASecondStartKeepsItsRows()
    {
        // The database folder is absent before the first start, so this test covers creating it
        // from nothing.
        Assert.False(Directory.Exists(hostConfig.DatabaseFolder));

        var first = await StartAsync();
        // A fresh database holds exactly one default output and one default user, which the second
        // start must neither drop nor duplicate.
        Assert.Equal("sACN Port 1", Assert.Single(await first.ListOutputs()).Name);
        Assert.Equal("Administrator", Assert.Single(await first.ListUsers()).Name);
        // This row is added between the two starts, so seeing it afterwards shows the second start
        // reused the database instead of recreating it.
        await first.SaveOutput(new Output { Name = "Art-Net", OutputType = StreamPortTypes.ArtNet, StartUniverseId = 2, StartCosmosId = 2, UniverseCount = 1 });

        var second = await StartAsync();
        // Order sorts the names, so the check does not depend on the order in which the manager
        // lists them.
        Assert.Equal(["Art-Net", "sACN Port 1"], (await second.ListOutputs()).Select(x => x.Name).Order());
        Assert.Single(await second.ListUsers());
        // Three roles exist after the restart, among them the Operator role that the user tests
        // look up by name.
        Assert.Equal(3, (await second.ListRoles()).Count);
    }

    [Fact]
    public async Task OlderDatabaseWithoutTheVisualizerTablesIsUpgraded()
    {
        // The first start creates a current database, which the block below rolls back by hand.
        await StartAsync();
        using (var db = new MainDbContext(hostConfig.DatabaseFolder))
        {
            // Dropping the three visualizer tables and emptying the migration history, then
            // recording one older migration, makes the file look like a database created before
            // those tables existed.
            db.Database.ExecuteSqlRaw("DROP TABLE VisualizerObject; DROP TABLE VisualizerPlacement; DROP TABLE VisualizerView; DELETE FROM __EFMigrationsHistory;");
            db.Database.ExecuteSqlRaw("INSERT INTO __EFMigrationsHistory (MigrationId, ProductVersion) VALUES ('20250101000000_Older', '9.0.0')");
        }
        // The context above left pooled connections behind; clearing them makes the next start
        // open the altered file fresh.
        SqliteConnection.ClearAllPools();

        // This start has to find the missing migration and apply it, recreating the visualizer
        // tables.
        var dataManager = await StartAsync();

        await dataManager.SaveVisualizerView(new VisualizerView { Name = "Stage", Code = "STAGE", CanvasAspect = 1.5 });
        Assert.Equal("Stage", Assert.Single(await dataManager.ListVisualizerViews()).Name);
        // The untouched default output is still the only output, so the upgrade kept the existing
        // rows.
        Assert.Single(await dataManager.ListOutputs());
        using var check = new MainDbContext(hostConfig.DatabaseFolder);
        // GetAppliedMigrations reads the history table, so the visualizer migration must now be
        // recorded there.
        Assert.Contains("20260831040411_Add_VisualizerTables", check.Database.GetAppliedMigrations());
    }

    [Fact]
    public async Task DatabaseWithAnOlderSatelliteStartsAgainWithoutDuplicateSurfaces()
    {
        // A satellite with one button is written straight through the context, and the following
        // starts must not produce more than one live control surface of the same name.
        await StartAsync();
        using (var db = new MainDbContext(hostConfig.DatabaseFolder))
        {
            db.Satellite.Add(new JalneTec.RalriTia.DataModel.Satellite
            {
                Name = "Desk", Type = "KeyDigital8", Address = "127.0.0.1", Port = 5000, Enabled = true, Created = DateTimeOffset.UtcNow,
                Buttons = [new JalneTec.RalriTia.DataModel.SatelliteButton
                {
                    ButtonIndex = 1,
                    TriggerAction = new JalneTec.RalriTia.DataModel.TriggerAction { Type = "CUE", PlayCode = "C1", Mode = "NORMAL", ControlValueOperation = "NONE", OutputEventOperation = "NONE", TargetState = "NONE" },
                    ButtonAppearance = new JalneTec.RalriTia.DataModel.ButtonAppearance { Icon = "", BackgroundColorOn = "", BackgroundColorOff = "", IndicatorColorOn = "", IndicatorColorOff = "" },
                }],
            });
            db.SaveChanges();
        }
        SqliteConnection.ClearAllPools();

        // Two starts with the pools cleared between them: the second start sees what the first did
        // with the satellite and must not repeat it.
        await StartAsync();
        SqliteConnection.ClearAllPools();
        await StartAsync();

        using var check = new MainDbContext(hostConfig.DatabaseFolder);
        // Only rows without a deletion stamp count, and at most one may exist, so repeating a
        // conversion on every start would fail here.
        Assert.True(check.ControlSurface.Count(x => x.Name == "Desk" && x.Deleted == null) <= 1);
    }

    [Fact]
    public async Task CueIsReadBackWithEveryField()
    {
        var dataManager = await StartAsync();
        // Every field is set away from its default, so a field dropped on save or on load shows up
        // as a mismatch.
        var cue = new Cue
        {
            Name = "Intro", Code = "INTRO", Description = "Opening look", Bytes = 1234, StoredBytes = 567,
            FileDurationMS = new Milliseconds(4500), PeriodMS = new Milliseconds(25), OnlyAdmin = true, Bounce = true,
            CueType = CueTypes.Capture, ContentHash = "abc", SoundLoop = 2, ExternalId = "ext-1", UsedCosmosIds = [1, 3],
            ChannelStart = 1, ChannelEnd = 512, InPointMS = 100, OutPointMS = 4000, RestartSoundAtLoop = true, Favorite = true,
            SoundOffsetMS = 50, PlaybackLayer = 2, Priority = 150, SoundVolume = 0.5, Dimmer = 0.75,
        };

        // The read goes through GetCue with the new id, so the values come from the database
        // rather than from the saved object.
        var saved = await dataManager.SaveCue(cue);
        var read = await dataManager.GetCue(saved.Id);

        // Tuples compare a group of fields in one assertion and report them all on failure;
        // durations are compared by their internal value.
        Assert.Equal(
            (cue.Name, cue.Code, cue.Description, cue.Bytes, cue.StoredBytes, cue.FileDurationMS.InternalValue, cue.PeriodMS.InternalValue, cue.OnlyAdmin, cue.Bounce, cue.CueType, cue.ContentHash, cue.SoundLoop, cue.ExternalId),
            (read.Name, read.Code, read.Description, read.Bytes, read.StoredBytes, read.FileDurationMS.InternalValue, read.PeriodMS.InternalValue, read.OnlyAdmin, read.Bounce, read.CueType, read.ContentHash, read.SoundLoop, read.ExternalId));
        // The cosmos id lists are compared apart from the tuples, because a tuple would compare
        // the lists by reference.
        Assert.Equal(cue.UsedCosmosIds, read.UsedCosmosIds);
        Assert.Equal(
            (cue.ChannelStart, cue.ChannelEnd, cue.InPointMS, cue.OutPointMS, cue.RestartSoundAtLoop, cue.Favorite, cue.SoundOffsetMS, cue.PlaybackLayer, cue.Priority, cue.SoundVolume, cue.Dimmer),
            (read.ChannelStart, read.ChannelEnd, read.InPointMS, read.OutPointMS, read.RestartSoundAtLoop, read.Favorite, read.SoundOffsetMS, read.PlaybackLayer, read.Priority, read.SoundVolume, read.Dimmer));
    }

    [Fact]
    public async Task OutputIsReadBackWithEveryFieldAndItsNameTrimmed()
    {
        var dataManager = await StartAsync();
        // The name carries spaces on both sides so that the trim on save can be checked.
        var output = new Output
        {
            Name = "  Truss  ", Code = "OUT9", Enabled = false, SubPort = 3, StartCosmosId = 7, OutputType = StreamPortTypes.KiNet,
            Destination = "dest", DestinationAddress = "127.0.0.1", OutputProtocol = OutputProtocols.KiNetV2PortOut, StartUniverseId = 5,
            UniverseCount = 2, ChannelOffset = 4, PortId = "port", DeviceId = "device", Options = new() { ["a"] = "b" },
            SendSync = true, SendPriority = 50, SourceDeviceKey = "key", SourceSelector = "sel", SourceCreatedUtc = new DateTimeOffset(2026, 1, 2, 3, 4, 5, TimeSpan.Zero),
        };

        var saved = await dataManager.SaveOutput(output);
        var read = await dataManager.GetOutput(saved.Id);

        // Saved as "  Truss  ", the name comes back as "Truss".
        Assert.Equal("Truss", read.Name);
        Assert.Equal(
            (output.Code, output.Enabled, output.SubPort, output.StartCosmosId, output.OutputType, output.Destination, output.DestinationAddress, output.OutputProtocol, output.StartUniverseId, output.UniverseCount, output.ChannelOffset),
            (read.Code, read.Enabled, read.SubPort, read.StartCosmosId, read.OutputType, read.Destination, read.DestinationAddress, read.OutputProtocol, read.StartUniverseId, read.UniverseCount, read.ChannelOffset));
        // Dictionary equality checks the same keys with the same values.
        Assert.Equal(output.Options, read.Options);
        Assert.Equal(
            (output.PortId, output.DeviceId, output.SendSync, output.SendPriority, output.SourceDeviceKey, output.SourceSelector, output.SourceCreatedUtc),
            (read.PortId, read.DeviceId, read.SendSync, read.SendPriority, read.SourceDeviceKey, read.SourceSelector, read.SourceCreatedUtc));
    }

    [Fact]
    public async Task UserIsReadBackWithEveryFieldAndFoundByItsToken()
    {
        var dataManager = await StartAsync();
        // Operator is one of the roles created on the first start.
        var role = (await dataManager.ListRoles()).Single(r => r.Name == "Operator");
        var user = new User
        {
            Name = "Stage Manager", Enabled = true, Pin = "4321", PasswordHash = "hash", WebAuthMethod = WebAuthMethods.Password,
            RoleId = role.RoleId, AutoLogOffMinutes = 15, SortOrder = 3, Tokens = [new UserToken { Name = "tablet", Token = "tok-1", Enabled = true }],
        };

        var saved = await dataManager.SaveUser(user);
        var read = await dataManager.GetUser(saved.Id);

        // The level is expected to stay null, because only the role id is set; the role itself
        // comes back loaded with its name.
        Assert.Equal(
            (user.Name, user.Enabled, user.Pin, user.PasswordHash, user.WebAuthMethod, user.RoleId, user.AutoLogOffMinutes, user.SortOrder, (UserLevels?)null),
            (read.Name, read.Enabled, read.Pin, read.PasswordHash, read.WebAuthMethod, read.RoleId, read.AutoLogOffMinutes, read.SortOrder, read.Level));
        Assert.Equal("Operator", read.Role.Name);
        // The token stored with the user leads back to the same user through its token string.
        Assert.Equal(saved.Id, (await dataManager.GetUserFromToken("tok-1")).UserId);
    }

    [Fact]
    public async Task PinOfADisabledOrDeletedUserDoesNotSignIn()
    {
        var dataManager = await StartAsync();
        var role = (await dataManager.ListRoles()).Single(r => r.Name == "Operator");
        // One user is disabled and the other is enabled but then deleted, so both ways of being
        // out of service are covered.
        await dataManager.SaveUser(new User { Name = "Former", Enabled = false, Pin = "5111", RoleId = role.RoleId });
        var deleted = await dataManager.SaveUser(new User { Name = "Gone", Enabled = true, Pin = "5222", RoleId = role.RoleId });
        await dataManager.DeleteUser(deleted.Id);

        // Neither PIN signs in, and AuthenticatePin returns null instead of a user.
        Assert.Null(await dataManager.AuthenticatePin("5111"));
        Assert.Null(await dataManager.AuthenticatePin("5222"));
    }

    [Fact]
    public async Task FixtureProfileIsReadBackWithItsPersonalitiesAndChannels()
    {
        var dataManager = await StartAsync();
        var range = new FixtureChannelRangeInt(FixtureFunctions.Blue, new FixtureRange { Start = 0, End = 255, Name = "Blue" });
        // The profile nests personality, channel and range, so reading it back has to load every
        // nested collection.
        var profile = new FixtureProfile
        {
            Name = "LED Bar", Manufacturer = "Maker", ExternalId = "bar-1", PanRange = 540, Comments = "four cells",
            Personalities = [new Personality { Name = "3ch", Channels = [new FixtureChannel { Name = "B", Channel = 2, Ranges = [range], FallbackValue = 9 }] }],
        };

        var saved = await dataManager.SaveFixtureProfile(profile);
        var read = await dataManager.GetFixtureProfile(saved.Id);

        // PanRange is read as a nullable decimal, hence the cast in the expected tuple.
        Assert.Equal(("LED Bar", "Maker", "bar-1", (decimal?)540, "four cells"), (read.Name, read.Manufacturer, read.ExternalId, read.PanRange, read.Comments));
        // Exactly one personality named 3ch, holding exactly one channel.
        var channel = Assert.Single(Assert.Single(read.Personalities, p => p.Name == "3ch").Channels);
        // The fallback value is a nullable byte, and the function and range name are read through
        // the channel's single range.
        Assert.Equal(("B", 2, (byte?)9, FixtureFunctions.Blue, "Blue"), (channel.Name, channel.Channel, channel.FallbackValue, Assert.Single(channel.Ranges).Function, channel.Ranges[0].Range.Name));
    }

    [Fact]
    public async Task PluginSettingIsPendingBackupUntilItsContentIsBackedUp()
    {
        var dataManager = await StartAsync();
        // Saving a setting makes it pending backup, listed under a type label built from the
        // plugin name.
        await dataManager.SavePluginSetting("Lights", "{\"a\":1}");
        var (typeLabel, setting) = Assert.Single(await dataManager.ListPendingBackupSettings());
        Assert.Equal("PluginSetting_Lights", typeLabel);

        // Recording a backup with the setting's current content hash removes it from the pending
        // list.
        await dataManager.SetGenericValueSettingBackup(typeLabel, setting.Id, setting.ContentHash);
        Assert.Empty(await dataManager.ListPendingBackupSettings());

        // Saving different content makes the setting pending again, and the listed value is the
        // new one.
        await dataManager.SavePluginSetting("Lights", "{\"a\":2}");
        Assert.Equal("{\"a\":2}", Assert.Single(await dataManager.ListPendingBackupSettings()).Setting.Value);
    }

    [Fact]
    public async Task SoundUsageListsTheCuesThatPlayTheSound()
    {
        var dataManager = await StartAsync();
        // The sound is saved first so that its id can be linked from a cue.
        var sound = await dataManager.SaveSound(new Sound { Name = "Bell", Code = "BELL", FileFormat = SoundFileFormats.Wav, Bytes = 1000 });
        await dataManager.SaveCue(new Cue { Name = "With bell", Code = "C1", CueType = CueTypes.Capture, SoundId = sound.Id });
        // This cue has no sound, so it must not appear in the usage list.
        await dataManager.SaveCue(new Cue { Name = "Silent", Code = "C2", CueType = CueTypes.Capture });

        // The usage list holds exactly the one cue that refers to the sound, with that cue's code
        // and name.
        var link = Assert.Single(await dataManager.GetSoundUsage(sound.Id));
        Assert.Equal(("C1", "With bell"), (link.CueCode, link.CueName));
        // ListSounds fills each sound's UsedBy with the same cue links.
        Assert.Equal(["C1"], Assert.Single(await dataManager.ListSounds()).UsedBy.Select(x => x.CueCode));
    }

    /// <summary>
    /// The configuration manager as the data layer sees it: only the host configuration.
    /// </summary>
    public class ConfigManager : DispatchProxy
    {
        /// <summary>
        /// Set by For straight after creation, because DispatchProxy.Create cannot pass constructor
        /// arguments.
        /// </summary>
        private HostConfig hostConfig;

        public static IConfigManager For(HostConfig hostConfig)
        {
            // Create builds a runtime type that implements the interface and derives from this
            // class, so the cast through object reaches this instance's field.
            var proxy = Create<IConfigManager, ConfigManager>();
            ((ConfigManager)(object)proxy).hostConfig = hostConfig;
            return proxy;
        }

        /// <summary>
        /// Property getters arrive as methods named get_ plus the property name; only
        /// CurrentHostConfig is answered, and any other member throws NotSupportedException with
        /// its name.
        /// </summary>
        protected override object Invoke(MethodInfo targetMethod, object[] args) =>
            targetMethod.Name == "get_CurrentHostConfig" ? hostConfig : throw new NotSupportedException(targetMethod.Name);
    }
}
