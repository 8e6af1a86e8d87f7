using System.Buffers;

using Haukcode.Reactive.Subjects;

using Microsoft.Extensions.Logging;

namespace JalneTec.WelvaLio;

/// <summary>
/// State of the channel override player: its own stager, as an override source, the overrides by
/// key and what the last restage left staged.
/// </summary>
public partial class ChannelOverridePlayer
    {
    private readonly ILogger log;
    private readonly Lock lockObject = new ();
    private readonly Dictionary<string, ChannelOverride> overrides = new (StringComparer.Ordinal);
    private readonly StreamScheduler scheduler;
    private readonly StreamStager stager;
    private readonly MemoryPool<byte> memoryPool = FixedSizeMemoryPool.DmxBuffers;
    private readonly SubjectWithValue<PlayerStatuses> playbackActive = new (PlayerStatuses.Stopped, true);
    private readonly HashSet<int> stagedCosmosIds = new ();
    private readonly Action<Dictionary<int, bool[]>>? blackoutExemptChanged;
    private bool parked;
    private bool disposed;
    private bool anyBlackoutExempt;
    private Milliseconds lastStageTimestampMS;

    /// <param name="blackoutExemptChanged">Told, per cosmos, which channels an override marked as
    /// exempt from blackout.</param>
    public ChannelOverridePlayer (ILoggerFactory loggerFactory, StreamScheduler scheduler, Action<Dictionary<int, bool[]>>? blackoutExemptChanged = null)
        {
        log = loggerFactory.CreateLogger ("PlayerChannelOverride");
        this.scheduler = scheduler;
        this.blackoutExemptChanged = blackoutExemptChanged;
        stager = scheduler.GetStreamStager (loggerFactory.CreateLogger ("StagerChannelOverride"), this, false, isExternalSource: false, isOverrideSource: true);
        stager.Disabled = false;
        }

    /// <summary>Overrides are final values, so no dimmer applies.</summary>
    public double MasterDimmer { get; set; } = 1.0;

    public double ControllerDimmer { get; set; } = 1.0;

    public double ControllerDimmer2 { get; set; } = 1.0;

    public double ControllerFadeDimmer { get; set; } = 1.0;

    public ISyncItem SyncItem { get; set; }
    }
