/*
 * Maps the program's entities to tables in one SQLite file through Entity Framework Core. The
 * constructors fix the file path from a folder plus DatabaseFilename. OnConfiguring uses that path
 * only when no options were passed in: it creates the folder, installs the compiled model and the
 * interceptors, and opens SQLite at the absolute path. OnModelCreating declares table names,
 * relationships, delete behaviour, column defaults and indexes. With UseModel set, EF takes the
 * compiled model instead of calling OnModelCreating, so edits here reach that path only once
 * MainDbContextModel is regenerated.
 */
using JalneTec.RalriTia.DataModel.CompiledModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using System.IO;

namespace JalneTec.RalriTia.DataModel;

public class MainDbContext : DbContext
{
    /// <summary>
    /// Both constructors join this name to a folder, so every context built here points at a file
    /// with this name.
    /// </summary>
    public const string DatabaseFilename = "MainDb.sqlite";
    /// <summary>
    /// Set once in a constructor and never changed. It may be relative; OnConfiguring resolves it
    /// to a full path.
    /// </summary>
    private readonly string databasePath;

    /// <summary>
    /// The `default!` only silences nullable warnings; the DbContext base constructor assigns the
    /// sets. Entities given no ToTable call below, such as Audit, get their table name from EF
    /// convention, which uses the DbSet property name.
    /// </summary>
    public DbSet<Audit> Audit { get; set; } = default!;
    public DbSet<Output> Output { get; set; } = default!;
    public DbSet<Cue> Cue { get; set; } = default!;
    public DbSet<Sound> Sound { get; set; } = default!;
    public DbSet<Timeline> Timeline { get; set; } = default!;
    public DbSet<TimelineEvent> TimelineEvent { get; set; } = default!;
    public DbSet<TimelineTrack> TimelineTrack { get; set; } = default!;
    public DbSet<TriggerAction> TriggerAction { get; set; } = default!;
    public DbSet<Preset> Preset { get; set; } = default!;
    public DbSet<Schedule> Schedule { get; set; } = default!;
    public DbSet<InputTrigger> InputTrigger { get; set; } = default!;
    public DbSet<OutputEvent> OutputEvent { get; set; } = default!;
    public DbSet<ControlValue> ControlValue { get; set; } = default!;
    public DbSet<Script> Script { get; set; } = default!;
    public DbSet<InstalledPlugin> InstalledPlugin { get; set; } = default!;
    public DbSet<DeviceDetails> DeviceDetails { get; set; } = default!;
    public DbSet<ScheduleSnooze> ScheduleSnooze { get; set; } = default!;
    public DbSet<User> User { get; set; } = default!;
    public DbSet<UserToken> UserToken { get; set; } = default!;
    public DbSet<Role> Role { get; set; } = default!;
    public DbSet<Api> Api { get; set; } = default!;
    public DbSet<Satellite> Satellite { get; set; } = default!;
    public DbSet<SatelliteButton> SatelliteButton { get; set; } = default!;
    public DbSet<ButtonAppearance> ButtonAppearance { get; set; } = default!;
    public DbSet<PluginSetting> PluginSetting { get; set; } = default!;
    public DbSet<CustomMenuSetting> CustomMenuSetting { get; set; } = default!;
    public DbSet<Panel> Panel { get; set; } = default!;

    public DbSet<FixtureProfile> FixtureProfile { get; set; } = default!;
    public DbSet<FixtureInstance> FixtureInstance { get; set; } = default!;
    public DbSet<Zone> Zone { get; set; } = default!;

    public DbSet<CueFadeMask> CueFadeMask { get; set; } = default!;
    public DbSet<ChannelRule> ChannelRule { get; set; } = default!;

    public DbSet<InputMapping> InputMapping { get; set; } = default!;

    public DbSet<Effect> Effect { get; set; } = default!;

    public DbSet<ColorPalette> ColorPalette { get; set; } = default!;
    public DbSet<ColorPaletteGroup> ColorPaletteGroup { get; set; } = default!;

    public DbSet<MusicShow> MusicShow { get; set; } = default!;

    public DbSet<MonitoredDevice> MonitoredDevice { get; set; } = default!;
    public DbSet<MonitoredAttribute> MonitoredAttribute { get; set; } = default!;

    public DbSet<ControlSurface> ControlSurface { get; set; } = default!;
    public DbSet<ControlSurfaceBank> ControlSurfaceBank { get; set; } = default!;
    public DbSet<ControlSurfaceSection> ControlSurfaceSection { get; set; } = default!;
    public DbSet<ControlSurfaceAssignment> ControlSurfaceAssignment { get; set; } = default!;

    public DbSet<ContinuousAction> ContinuousAction { get; set; } = default!;

    public DbSet<MidiBinding> MidiBinding { get; set; } = default!;

    public DbSet<OscBinding> OscBinding { get; set; } = default!;

    public DbSet<OscClient> OscClient { get; set; } = default!;

    public DbSet<VisualizerView> VisualizerView { get; set; } = default!;

    public DbSet<VisualizerPlacement> VisualizerPlacement { get; set; } = default!;

    public DbSet<VisualizerObject> VisualizerObject { get; set; } = default!;

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<Output>().ToTable("Output");
        modelBuilder.Entity<Cue>().ToTable("Cue");
        modelBuilder.Entity<Sound>().ToTable("Sound");

        // Events and Tracks both point back through a column named TimelineId, one on each child
        // table; their delete behaviour follows EF's default for the key's nullability.
        modelBuilder.Entity<Timeline>().ToTable("Timeline")
            .HasMany(e => e.Events)
            .WithOne(e => e.Parent)
            .HasForeignKey(f => f.TimelineId);

        modelBuilder.Entity<Timeline>()
            .HasMany(e => e.Tracks)
            .WithOne(e => e.Parent)
            .HasForeignKey(f => f.TimelineId);

        modelBuilder.Entity<TimelineTrack>().ToTable("TimelineTrack");

        // WithMany() leaves the track with no collection of events. SetNull means deleting a track
        // keeps its events and clears their TimelineTrackId, so that key must be nullable.
        modelBuilder.Entity<TimelineEvent>()
            .HasOne(e => e.Track)
            .WithMany()
            .HasForeignKey(f => f.TimelineTrackId)
            .OnDelete(DeleteBehavior.SetNull);

        // Column defaults fill rows inserted without the column, for example rows already present
        // when a migration adds it.
        modelBuilder.Entity<Timeline>(e =>
        {
            // For the string defaults, EF omits a null value on insert, so a new timeline saved
            // with TimecodeChaseMode null is stored as "OFF".
            e.Property(t => t.TimecodeChaseMode).HasDefaultValue("OFF");
            // The default 0 equals the CLR default of an int, so a stream id left at 0 is stored
            // as 0 either way.
            e.Property(t => t.TimecodeStreamId).HasDefaultValue(0);
            e.Property(t => t.TimecodeOffsetMS).HasDefaultValue(3600000.0).ValueGeneratedNever();
            e.Property(t => t.TimecodeFreewheelMS).HasDefaultValue(500.0).ValueGeneratedNever();
            e.Property(t => t.TimecodeOnDropout).HasDefaultValue("PAUSE");
            e.Property(t => t.TimecodeOnReturn).HasDefaultValue("AUTOFOLLOW");
            e.Property(t => t.TimecodeOnStart).HasDefaultValue("PLAYTOJOIN");
        });

        modelBuilder.Entity<CueFadeMask>().ToTable("CueFadeMask");

        modelBuilder.Entity<ChannelRule>().ToTable("ChannelRule");

        modelBuilder.Entity<Preset>(e =>
        {
            e.ToTable("Preset");
            // The column default applies only to rows inserted without the column; EF always writes
            // Dimmer, so a preset saved with 0.0 keeps it. The same holds for the timecode doubles above.
            e.Property(t => t.Dimmer).HasDefaultValue(1.0).ValueGeneratedNever();
        });

        // The foreign key sits on Schedule, so TriggerAction is the principal. Cascade deletes the
        // schedule when its action is deleted, not the other way round. IsRequired(false) lets a
        // schedule exist with no action. Because the relationship is one-to-one, EF puts a unique
        // index on TriggerActionId.
        modelBuilder.Entity<Schedule>().ToTable("Schedule")
            .HasOne(s => s.TriggerAction).WithOne()
            .HasForeignKey<Schedule>(s => s.TriggerActionId)
            .OnDelete(DeleteBehavior.Cascade).IsRequired(false);

        modelBuilder.Entity<InputTrigger>().ToTable("InputTrigger")
            .HasOne(i => i.TriggerAction).WithOne()
            .HasForeignKey<InputTrigger>(i => i.TriggerActionId)
            .OnDelete(DeleteBehavior.Cascade).IsRequired(false);

        // An input trigger can hold a TriggerAction, a ContinuousAction, both or neither; deleting
        // either action deletes the trigger.
        modelBuilder.Entity<InputTrigger>()
            .HasOne(i => i.ContinuousAction).WithOne()
            .HasForeignKey<InputTrigger>(i => i.ContinuousActionId)
            .OnDelete(DeleteBehavior.Cascade).IsRequired(false);

        modelBuilder.Entity<ScheduleSnooze>().ToTable("ScheduleSnooze");

        // Role.Users and User.Tokens give navigation on both sides; whether a role or user is
        // required follows the type of RoleId and UserId.
        modelBuilder.Entity<User>().ToTable("User")
            .HasOne(u => u.Role).WithMany(r => r.Users)
            .HasForeignKey(u => u.RoleId);

        modelBuilder.Entity<Role>().ToTable("Role");
        
        modelBuilder.Entity<UserToken>().ToTable("UserToken")
            .HasOne(u => u.User).WithMany(r => r.Tokens)
            .HasForeignKey(u => u.UserId);

        modelBuilder.Entity<InputMapping>().ToTable("InputMapping");

        // The buttons have no navigation back to the satellite. Deleting a satellite deletes its
        // buttons.
        modelBuilder.Entity<Satellite>().ToTable("Satellite")
            .HasMany(s => s.Buttons).WithOne()
            .HasForeignKey(b => b.SatelliteId)
            .OnDelete(DeleteBehavior.Cascade);

        // The key lives on the button, so deleting its TriggerAction or ButtonAppearance deletes
        // the button itself.
        modelBuilder.Entity<SatelliteButton>().ToTable("SatelliteButton")
            .HasOne(b => b.TriggerAction).WithOne()
            .HasForeignKey<SatelliteButton>(b => b.TriggerActionId)
            .OnDelete(DeleteBehavior.Cascade);

        modelBuilder.Entity<SatelliteButton>()
            .HasOne(b => b.ButtonAppearance).WithOne()
            .HasForeignKey<SatelliteButton>(b => b.ButtonAppearanceId)
            .OnDelete(DeleteBehavior.Cascade);

        modelBuilder.Entity<ButtonAppearance>().ToTable("ButtonAppearance");

        // FixtureInstance has two parents, a Zone and a FixtureProfile, each through its own key.
        modelBuilder.Entity<Zone>().ToTable("Zone")
            .HasMany(e => e.FixtureInstances)
            .WithOne(e => e.Zone)
            .HasForeignKey(f => f.ZoneId);

        modelBuilder.Entity<FixtureProfile>().ToTable("FixtureProfile")
            .HasMany(e => e.FixtureInstances)
            .WithOne(e => e.FixtureProfile)
            .HasForeignKey(f => f.FixtureProfileId);

        modelBuilder.Entity<FixtureInstance>().ToTable("FixtureInstance");

        modelBuilder.Entity<PluginSetting>().ToTable("PluginSetting");

        modelBuilder.Entity<CustomMenuSetting>().ToTable("CustomMenuSetting");

        // No two panels may share a Code; an insert with a duplicate fails at the database.
        modelBuilder.Entity<Panel>().ToTable("Panel")
            .HasIndex(e => e.Code).IsUnique();

        modelBuilder.Entity<Effect>().ToTable("Effect");

        modelBuilder.Entity<ColorPalette>().ToTable("ColorPalette");
        modelBuilder.Entity<ColorPaletteGroup>().ToTable("ColorPaletteGroup");
        modelBuilder.Entity<MusicShow>().ToTable("MusicShow");

        modelBuilder.Entity<MonitoredDevice>().ToTable("MonitoredDevice");
        modelBuilder.Entity<MonitoredAttribute>().ToTable("MonitoredAttribute");

        // ApiKey is unique, but ClientKey gets a plain index, so many rows may share one client
        // key.
        modelBuilder.Entity<Api>().ToTable("Api")
            .HasIndex(e => e.ApiKey).IsUnique();
        modelBuilder.Entity<Api>()
            .HasIndex(e => e.ClientKey);

        // Deleting a surface deletes its banks and assignments. Assignments are also reached
        // through banks and sections, so one delete can cascade to them by more than one path.
        modelBuilder.Entity<ControlSurface>().ToTable("ControlSurface")
            .HasMany(s => s.Banks)
            .WithOne(b => b.ControlSurface)
            .HasForeignKey(b => b.ControlSurfaceId)
            .OnDelete(DeleteBehavior.Cascade);
        modelBuilder.Entity<ControlSurface>()
            .HasMany(s => s.Assignments)
            .WithOne(a => a.ControlSurface)
            .HasForeignKey(a => a.ControlSurfaceId)
            .OnDelete(DeleteBehavior.Cascade);
        // Deleting an OSC client keeps the surfaces that used it and clears their OscClientId.
        modelBuilder.Entity<ControlSurface>().HasOne(s => s.OscClient).WithMany()
            .HasForeignKey(s => s.OscClientId).OnDelete(DeleteBehavior.SetNull).IsRequired(false);
        // IsRequired(false) makes ControlSurfaceBankId nullable, so an assignment need not belong
        // to a bank.
        modelBuilder.Entity<ControlSurfaceBank>().ToTable("ControlSurfaceBank")
            .HasMany(b => b.Assignments)
            .WithOne(a => a.ControlSurfaceBank)
            .HasForeignKey(a => a.ControlSurfaceBankId)
            .OnDelete(DeleteBehavior.Cascade).IsRequired(false);
        // Each BankIndex may appear once per surface, e.g. two banks with index 0 on surface 5 are
        // rejected.
        modelBuilder.Entity<ControlSurfaceBank>()
            .HasIndex(b => new { b.ControlSurfaceId, b.BankIndex }).IsUnique();
        modelBuilder.Entity<ControlSurfaceSection>().ToTable("ControlSurfaceSection")
            .HasOne(s => s.ControlSurface).WithMany(cs => cs.Sections)
            .HasForeignKey(s => s.ControlSurfaceId)
            .OnDelete(DeleteBehavior.Cascade);
        modelBuilder.Entity<ControlSurfaceSection>()
            .HasMany(s => s.Assignments)
            .WithOne(a => a.ControlSurfaceSection)
            .HasForeignKey(a => a.ControlSurfaceSectionId)
            .OnDelete(DeleteBehavior.Cascade);
        // Ordinal works the same way: it is unique within one surface.
        modelBuilder.Entity<ControlSurfaceSection>()
            .HasIndex(s => new { s.ControlSurfaceId, s.Ordinal }).IsUnique();
        // Unlike the satellite buttons, assignments keep existing when a referenced binding,
        // action or appearance is deleted; only the matching key is cleared.
        modelBuilder.Entity<ControlSurfaceAssignment>().ToTable("ControlSurfaceAssignment")
            .HasOne(a => a.MidiBinding).WithOne()
            .HasForeignKey<ControlSurfaceAssignment>(a => a.MidiBindingId)
            .OnDelete(DeleteBehavior.SetNull).IsRequired(false);
        modelBuilder.Entity<ControlSurfaceAssignment>()
            .HasOne(a => a.OscBinding).WithOne()
            .HasForeignKey<ControlSurfaceAssignment>(a => a.OscBindingId)
            .OnDelete(DeleteBehavior.SetNull).IsRequired(false);
        modelBuilder.Entity<ControlSurfaceAssignment>()
            .HasOne(a => a.TriggerAction).WithOne()
            .HasForeignKey<ControlSurfaceAssignment>(a => a.TriggerActionId)
            .OnDelete(DeleteBehavior.SetNull).IsRequired(false);
        modelBuilder.Entity<ControlSurfaceAssignment>()
            .HasOne(a => a.ButtonAppearance).WithOne()
            .HasForeignKey<ControlSurfaceAssignment>(a => a.ButtonAppearanceId)
            .OnDelete(DeleteBehavior.SetNull).IsRequired(false);
        // SQLite treats NULLs as distinct in unique indexes. Two assignments with section 3, no
        // bank and slot 0 therefore do not conflict, while two with section 3, bank 7 and slot 0
        // do.
        modelBuilder.Entity<ControlSurfaceAssignment>()
            .HasIndex(a => new { a.ControlSurfaceSectionId, a.ControlSurfaceBankId, a.SlotIndex })
            .IsUnique();
        modelBuilder.Entity<ControlSurfaceAssignment>()
            .HasOne(a => a.ContinuousAction).WithOne()
            .HasForeignKey<ControlSurfaceAssignment>(a => a.ContinuousActionId)
            .OnDelete(DeleteBehavior.SetNull).IsRequired(false);

        // ControlValue gets no ToTable call, so its table name comes from convention. Deleting the
        // ContinuousAction it drives clears DrivesContinuousActionId.
        modelBuilder.Entity<ControlValue>()
            .HasOne(c => c.Drives).WithOne()
            .HasForeignKey<ControlValue>(c => c.DrivesContinuousActionId)
            .OnDelete(DeleteBehavior.SetNull).IsRequired(false);
        modelBuilder.Entity<ContinuousAction>().ToTable("ContinuousAction");
        modelBuilder.Entity<MidiBinding>().ToTable("MidiBinding");
        modelBuilder.Entity<OscBinding>().ToTable("OscBinding");

        // At most one OSC client per SourceIp.
        modelBuilder.Entity<OscClient>().ToTable("OscClient")
            .HasIndex(c => c.SourceIp).IsUnique();

        modelBuilder.Entity<VisualizerView>().ToTable("VisualizerView")
            .HasMany(v => v.Placements)
            .WithOne(p => p.VisualizerView)
            .HasForeignKey(p => p.VisualizerViewId)
            .OnDelete(DeleteBehavior.Cascade);
        modelBuilder.Entity<VisualizerView>()
            .HasMany(v => v.Objects)
            .WithOne(o => o.VisualizerView)
            .HasForeignKey(o => o.VisualizerViewId)
            .OnDelete(DeleteBehavior.Cascade);
        // A plain index for lookups by view, fixture code and copy; duplicates are allowed.
        modelBuilder.Entity<VisualizerPlacement>().ToTable("VisualizerPlacement")
            .HasIndex(p => new { p.VisualizerViewId, p.FixtureCode, p.CopyIndex });
        modelBuilder.Entity<VisualizerObject>().ToTable("VisualizerObject");
    }

    /// <summary>
    /// With options supplied, databasePath is fixed to "./MainDb.sqlite" whatever database the
    /// options name, so DatabaseFolder returns "." here. Being protected, it is only reachable from
    /// derived types.
    /// </summary>
    protected MainDbContext(DbContextOptions options) : base(options) =>
        this.databasePath = Path.Combine(".", MainDbContext.DatabaseFilename);

    /// <summary>
    /// The default "." places the file in the working directory, as resolved when the context is
    /// configured.
    /// </summary>
    public MainDbContext(string databaseFolder = ".")
    {
        this.databasePath = Path.Combine(databaseFolder, MainDbContext.DatabaseFilename);
    }

    /// <summary>
    /// Path.GetDirectoryName gives back the folder part, e.g. "data" for "data/MainDb.sqlite".
    /// </summary>
    public string DatabaseFolder => Path.GetDirectoryName(this.databasePath);

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        // IsConfigured is true when options from the protected constructor already chose a
        // provider. In that case nothing below runs, including the compiled model and the
        // interceptors.
        if (!optionsBuilder.IsConfigured)
        {
            // SQLite can create the database file but not missing parent folders, so the folder is
            // created first.
            if (!Directory.Exists(Path.GetDirectoryName(this.databasePath)))
                Directory.CreateDirectory(Path.GetDirectoryName(this.databasePath)!);
            // With an explicit model, EF neither calls OnModelCreating nor builds a model from
            // conventions.
            optionsBuilder.UseModel(MainDbContextModel.Instance);
            optionsBuilder.AddInterceptors(SqlitePragmaInterceptor.Instance, TrimNamesInterceptor.Instance);
            // GetFullPath resolves a relative path against the process working directory at this
            // moment. A context built with "." opens ./MainDb.sqlite in whatever directory is
            // current when it is first configured.
            optionsBuilder.UseSqlite($"Data Source={Path.GetFullPath(this.databasePath)}");
        }
    }
}
