/*
 * Holds a web-facing snapshot of device, output, playback and schedule state, refreshed by
 * Populate, which compares each incoming value with the stored one, assigns only on change, and
 * returns true if anything differed. Populate holds a private lock while it writes, so two
 * concurrent refreshes cannot interleave, though readers of the properties take no lock. The
 * nested PlayingStatus and ScheduleStatus entries each report their own changes through Update and
 * are added, updated or removed by ListMerger against the incoming operation status. Data and
 * DataPercent pair a number with display text under short JSON names, and the static helpers pick
 * the player status text and whether to hide it.
 */
using Humanizer;

namespace JalneTec.RalriTia.WebModel
{
    public class WebStatusModel
    {
        /// <summary>
        /// Taken only inside Populate; the property getters and setters are not guarded by it.
        /// </summary>
        private readonly object lockObject = new();
        public bool MasterMute { get; set; }
        public bool OutputMute { get; set; }
        public bool Blackout { get; set; }
        public bool DemoBlackout { get; set; }
        public string? MusicShowCode { get; set; }
        public bool BlinderActive { get; set; }
        public bool StrobeActive { get; set; }

        public string? Current { get; set; }
        public string? Error { get; set; }
        public string? OutputType { get; set; }
        public string? ScheduleInfo { get; set; }
        public bool PlayerActive { get; set; }
        public bool RecorderActive { get; set; }

        /// <summary>
        /// Destructurama's NotLogged attribute keeps this token out of structured log output when
        /// the model is destructured.
        /// </summary>
        [Destructurama.Attributed.NotLogged]
        public string? RecorderToken { get; set; }

        public string? DateTime { get; set; }
        public string? AppUpTime { get; set; }
        /// <summary>
        /// Changed in place by Populate through ListMerger; an entry is identified by its IntType
        /// and IntId pair.
        /// </summary>
        public IList<PlayingStatus> Playing { get; set; } = new List<PlayingStatus>();
        public IList<ScheduleStatus> Schedules { get; set; } = new List<ScheduleStatus>();
        public IList<string> ActivePresetCodes { get; set; } = new List<string>();
        /// <summary>
        /// Populate clamps this to 0..1 and rounds it to two decimals before storing.
        /// </summary>
        public double MasterDimmer { get; set; } = 1.0;

        /// <summary>
        /// Get-only, because Populate updates these instances in place through SetData rather than
        /// replacing them.
        /// </summary>
        public DataPercent SysCpuUsage { get; } = new DataPercent();
        public DataPercent AppCpuUsage { get; } = new DataPercent();
        public DataPercent SysMemoryUsage { get; } = new DataPercent();
        public Data AppMemoryUsage { get; } = new Data();
        public DataPercent StorageUsage { get; } = new DataPercent();
        public Data CpuTemp { get; } = new Data();

        public class Data
        {
            [System.Text.Json.Serialization.JsonPropertyName("v")]
            public double? Value { get; set; }

            [System.Text.Json.Serialization.JsonPropertyName("t")]
            public string? Text { get; set; }
        }

        public class DataPercent : Data
        {
            [System.Text.Json.Serialization.JsonPropertyName("m")]
            public double Max { get; set; }
            [System.Text.Json.Serialization.JsonPropertyName("p")]
            public double Percent => Max > 0 && Value.HasValue ? (Value.Value / Max) * 100 : 0;
        }

        public class PlayingStatus
        {
            /// <summary>
            /// Not serialized; it drives the PosText suffix and the Status text.
            /// </summary>
            private JalneTec.WelvaLio.Contract.PlayerStatuses playingStatus;

            /// <summary>
            /// Kept out of JSON; clients see the upper-cased Type string instead.
            /// </summary>
            [System.Text.Json.Serialization.JsonIgnore]
            public WelvaLio.Contract.PlayingDataTypes IntType { get; init; }
            public string? Type { get; init; }
            public int IntId { get; init; }
            /// <summary>
            /// Set only by Update; a null seekId is stored as 0.
            /// </summary>
            public int SeekId { get; private set; }
            public string? Code { get; init; }
            public string? Name { get; init; }
            public int? DurMS { get; init; }
            public string? DurText => JalneTec.RalriTia.Common.LanguageHelper.GetDuration(DurMS);
            public int? PosMS { get; set; }
            public string? PosText { get
                {
                    var ret = JalneTec.RalriTia.Common.LanguageHelper.GetDuration(PosMS);
                    if (playingStatus == WelvaLio.Contract.PlayerStatuses.Paused) ret += " (paused)";
                    else if (playingStatus == WelvaLio.Contract.PlayerStatuses.Holding) ret += " (holding)";
                    return ret;
                } }
            public double? Pos
            {
                get
                {
                    // For PosMS 30000 and DurMS 120000 this gives 25.0; it is null when there is
                    // no position or the duration is missing or not positive.
                    if (PosMS == null || (DurMS ?? 0) <= 0) return null;
                    return Math.Round(((double)PosMS.Value / DurMS.Value) * 100, 1);
                }
            }

            /// <summary>
            /// Cur is only ever true or null, never false, so this condition leaves the property
            /// out of the JSON for every entry except the current one.
            /// </summary>
            [System.Text.Json.Serialization.JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull)]
            public bool? Cur { get; set; }

            public string? Status
            {
                get
                {
                    // Disposing also reads as PLAYING; Loading, NotStarted and any other state
                    // fall through to STOPPED.
                    return playingStatus switch
                    {
                        WelvaLio.Contract.PlayerStatuses.Paused => "PAUSED",
                        WelvaLio.Contract.PlayerStatuses.Holding => "HOLDING",
                        WelvaLio.Contract.PlayerStatuses.Active => "PLAYING",
                        WelvaLio.Contract.PlayerStatuses.Disposing => "PLAYING",
                        _ => "STOPPED",
                    };
                }
            }

            public PlayingStatus(WelvaLio.Contract.PlayingData input, (JalneTec.WelvaLio.Contract.Milliseconds? pos, 
                int? seekId, JalneTec.WelvaLio.Contract.PlayerStatuses playerStatus) playerDetails, bool current)
            {
                IntType = input.Type;
                Type = input.Type.ToString().ToUpper();
                IntId = input.InternalId;
                Code = input.Code;
                Name = input.Name;
                // Null when the input has no duration.
                DurMS = (int?)input.Duration?.InternalValue;
                // Fills position, current flag, player state and seek id; the change result is not
                // needed here.
                Update(playerDetails, current);
            }

            public bool Update((WelvaLio.Contract.Milliseconds? pos, int? seekId, WelvaLio.Contract.PlayerStatuses playerStatus) playerDetails, bool current)
            {
                // When the seek id differs and no position is given, a Loading, NotStarted or
                // Disposing player leaves all fields as they were and reports no change. Because
                // an int compared with a null seekId is never equal, a null seekId with no
                // position in one of those states always takes this early return.
                if (SeekId != playerDetails.seekId && playerDetails.pos == null)
                {
                    switch (playerDetails.playerStatus)
                    {
                        case WelvaLio.Contract.PlayerStatuses.Loading:
                        case WelvaLio.Contract.PlayerStatuses.NotStarted:
                        case WelvaLio.Contract.PlayerStatuses.Disposing:
                            return false;
                    }
                }
                var ret = false;
                if (PosMS != (int?)playerDetails.pos?.InternalValue)
                {
                    PosMS = (int?)playerDetails.pos?.InternalValue;
                    ret = true;
                }
                // Compares against true or null rather than false, matching how Cur is stored.
                if (Cur != (current ? true : null))
                {
                    Cur = current ? true : null;
                    ret = true;
                }
                if (playingStatus != playerDetails.playerStatus)
                {
                    playingStatus = playerDetails.playerStatus;
                    ret = true;
                }
                if (SeekId != playerDetails.seekId)
                {
                    SeekId = playerDetails.seekId ?? 0;
                    ret = true;
                }
                return ret;
            }
        }

        public class ScheduleStatus
        {
            /// <summary>
            /// Backing state for the State, Enabled and Running views.
            /// </summary>
            private JalneTec.WelvaLio.Contract.ScheduleStates state;

            public int IntId { get; init; }
            public string? Code { get; init; }
            public string State => state.ToString().ToUpper();
            /// <summary>
            /// Every state other than Disabled counts as enabled.
            /// </summary>
            public bool Enabled => state != JalneTec.WelvaLio.Contract.ScheduleStates.Disabled;
            public bool Running => state == JalneTec.WelvaLio.Contract.ScheduleStates.Running;

            public string Status { get; set; } = string.Empty;

            public ScheduleStatus(WelvaLio.Contract.ScheduleData input)
            {
                IntId = input.InternalId;
                Code = input.Code;
                // Copies the initial state and status text; the change result is not needed here.
                Update(input);
            }

            public bool Update(WelvaLio.Contract.ScheduleData input)
            {
                var ret = false;
                if (state != input.State)
                {
                    state = input.State;
                    ret = true;
                }
                if (Status != input.StatusText)
                {
                    Status = input.StatusText;
                    ret = true;
                }
                return ret;
            }
        }

        private static bool SetData(Data data, double? value, string text)
        {
            // Nullable Value uses lifted comparison and Text uses ordinal comparison; if either
            // differs both are overwritten and true is returned.
            if (data.Value != value || !string.Equals(data.Text, text, StringComparison.Ordinal))
            {
                data.Value = value;
                data.Text = text;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same as the Data overload but Max is compared and copied too, since Percent depends on
        /// it.
        /// </summary>
        private static bool SetData(DataPercent data, double? value, double max, string text)
        {
            if (data.Value != value || data.Max != max || !string.Equals(data.Text, text, StringComparison.Ordinal))
            {
                data.Value = value;
                data.Max = max;
                data.Text = text;
                return true;
            }
            return false;
        }

        public static WelvaLio.Contract.OperationStatuses GetDisplayStatus(WelvaLio.Contract.OperationStatus v)
        {
            // Any non-fixture playing data forces Playing, whatever v.Status says.
            if (v.GetLastNonFixturePlayingData() is not null) return WelvaLio.Contract.OperationStatuses.Playing;
            return v.Status;
        }

        public static (string text, bool hide) GetPlayerStatus(BusinessObject.Interfaces.IConfigManager configManager, WelvaLio.Contract.OperationStatus v)
        {
            // Without a lighting license nothing is shown.
            if (!configManager.HasLightingLicense) return (string.Empty, true);
            var status = GetDisplayStatus(v);
            // Routing carries a label but is still hidden.
            if (status == WelvaLio.Contract.OperationStatuses.Routing) return ("Routing", true);
            // A fixture playing on its own, with no other playback, is hidden.
            if (v.PlayingFixture && status != WelvaLio.Contract.OperationStatuses.Playing) return (string.Empty, true);
            switch (status)
            {
                case WelvaLio.Contract.OperationStatuses.Playing:
                    var playingData = v.GetLastNonFixturePlayingData();
                    // Shows the item's Name or Code depending on the host config; if there is no
                    // item, control breaks out and the empty hidden result is returned.
                    if (playingData is not null)
                        return (text: configManager.CurrentHostConfig.DisplayNameInsteadOfCode ? playingData.Name : playingData.Code,
                            hide: false);
                    break;
                case WelvaLio.Contract.OperationStatuses.Recording:
                    return ("Recording", false);
                case WelvaLio.Contract.OperationStatuses.RecorderActive:
                    return ("Recorder active", false);
                case WelvaLio.Contract.OperationStatuses.Previewing:
                    return ("Previewing", false);
                case WelvaLio.Contract.OperationStatuses.Stopped:
                    // Stopped has text but is hidden.
                    return ("Stopped", true);
            }

            return (string.Empty, true);
        }

        /// <summary>
        /// Returns true when any displayed value, list entry or preset list changed, so a caller
        /// can tell whether the snapshot needs to be sent again.
        /// </summary>
        public bool Populate(WelvaLio.Contract.OperationStatus opStatus, bool audioAvailable,
            JalneTec.WelvaLio.Contract.OutputTypes outputType, string? scheduleInfo, bool recorderActive,
            string? recorderToken, BusinessObject.Interfaces.IConfigManager configManager, BusinessObject.DeviceStatus deviceStatus,
                string outputContent, WelvaLio.Contract.PlayingData? lastNonFixture,
            Func<WelvaLio.Contract.PlayingDataTypes, int, (JalneTec.WelvaLio.Contract.Milliseconds? pos, int? seekId, JalneTec.WelvaLio.Contract.PlayerStatuses playerStatus)> getPlayerPositionFunc,
            IReadOnlyList<string>? activePresetCodes = null, bool masterMute = false, bool outputMute = false, bool blackout = false,
            bool demoBlackout = false, double masterDimmer = 1.0, string? musicShowCode = null, bool blinderActive = false, bool strobeActive = false)
        {
            var dirty = false;
            lock (lockObject)
            {
                var c = configManager.CurrentHostConfig;
                var err = string.Empty;
                if (Current != outputContent)
                {
                    Current = outputContent;
                    dirty = true;
                }
                if (MasterMute != masterMute)
                {
                    MasterMute = masterMute;
                    dirty = true;
                }
                if (OutputMute != outputMute)
                {
                    OutputMute = outputMute;
                    dirty = true;
                }
                if (Blackout != blackout)
                {
                    Blackout = blackout;
                    dirty = true;
                }
                if (DemoBlackout != demoBlackout)
                {
                    DemoBlackout = demoBlackout;
                    dirty = true;
                }
                // For example 1.234 becomes 1.0 and 0.456 becomes 0.46.
                var newDimmer = Math.Round(Math.Clamp(masterDimmer, 0.0, 1.0), 2);
                if (MasterDimmer != newDimmer)
                {
                    MasterDimmer = newDimmer;
                    dirty = true;
                }
                if (MusicShowCode != musicShowCode)
                {
                    MusicShowCode = musicShowCode;
                    dirty = true;
                }
                if (BlinderActive != blinderActive)
                {
                    BlinderActive = blinderActive;
                    dirty = true;
                }
                if (StrobeActive != strobeActive)
                {
                    StrobeActive = strobeActive;
                    dirty = true;
                }
                // The error is set only when non-fixture content exists, sound is active and audio
                // is unavailable; otherwise err stays empty and clears any earlier message.
                if (lastNonFixture != null && opStatus.SoundActive && !audioAvailable) err = "Audio device not available";
                // Humanizer turns the enum member into readable text.
                var newOutputType = outputType.Humanize();
                if (OutputType != newOutputType)
                {
                    OutputType = newOutputType;
                    dirty = true;
                }
                if (Error != err)
                {
                    Error = err;
                    dirty = true;
                }
                if (ScheduleInfo != scheduleInfo)
                {
                    ScheduleInfo = scheduleInfo;
                    dirty = true;
                }
                if (PlayerActive != opStatus.IsAnyPlaying)
                {
                    PlayerActive = opStatus.IsAnyPlaying;
                    dirty = true;
                }
                if (RecorderActive != recorderActive)
                {
                    RecorderActive = recorderActive;
                    dirty = true;
                }
                // Active with no token gives "LOCAL"; inactive always gives null, so no token
                // lingers after recording stops.
                var newRecorderToken = recorderActive ?  (recorderToken ?? "LOCAL") : (string?)null;
                if (RecorderToken != newRecorderToken)
                {
                    RecorderToken = newRecorderToken;
                    dirty = true;
                }

                // With Max fixed at 100 the CPU Percent equals the value; the text shows one
                // decimal.
                if (SetData(SysCpuUsage, deviceStatus.SysCpuUsage, 100, $"{deviceStatus.SysCpuUsage:N1} %")) dirty = true;
                if (SetData(AppCpuUsage, deviceStatus.AppCpuUsage, 100, $"{deviceStatus.AppCpuUsage:N1} %")) dirty = true;
                // Text shows the percentage plus the used megabytes with no decimals.
                if (SetData(SysMemoryUsage, deviceStatus.SysMemoryUsage,
                    deviceStatus.SysMemoryTotalMB, $"{deviceStatus.SysMemoryUsage:N1} % ({deviceStatus.SysMemoryUsageMB:N0} MB)")) dirty = true;
                if (SetData(AppMemoryUsage, deviceStatus.AppMemoryUsageMB, $"{deviceStatus.AppMemoryUsageMB:N0} MB")) dirty = true;
                if (SetData(StorageUsage, deviceStatus.StorageUsage,
                    deviceStatus.StorageTotalMB, $"{deviceStatus.StorageUsage:N1} % ({deviceStatus.StorageUsageMB:N0} MB)")) dirty = true;
                // Precision 1 keeps only the largest unit between minutes and weeks, such as "2
                // days"; an empty string replaces null.
                var newAppUpTime = deviceStatus.AppUpTime.Humanize(precision: 1, maxUnit: Humanizer.TimeUnit.Week, minUnit: Humanizer.TimeUnit.Minute, collectionSeparator: ", ") ?? "";
                if (AppUpTime != newAppUpTime)
                {
                    AppUpTime = newAppUpTime;
                    dirty = true;
                }
                if (SetData(CpuTemp, deviceStatus.CpuTemperature?.DegreesCelsius,
                    BusinessObject.DeviceStatus.GetTemperatureString(deviceStatus.CpuTemperature))) dirty = true;
                // The "g" format gives short date plus short time in the host's culture.
                var newDateTime = c.CurrentTime.ToString("g", c.CultureInfo);
                if (DateTime != newDateTime)
                {
                    DateTime = newDateTime;
                    dirty = true;
                }
                // Child entries are skipped and entries are matched by type and internal id. New
                // ones are built with their position from the callback, missing ones are removed,
                // and matched ones are updated, with the current flag set by reference equality
                // against lastNonFixture. dirty is passed by ref to the merger as well as set by
                // the update callback.
                Haukcode.UsefulDotNet.ListMerger.MapImmutableOneToMany(Playing, opStatus.Playing.Values.Where(x => !x.Child),
                    (a, b) => a.IntType == b.Type && a.IntId == b.InternalId,
                    i =>
                    {
                        var t = new PlayingStatus(i, getPlayerPositionFunc(i.Type, i.InternalId), i == lastNonFixture);
                        Playing.Add(t);
                    },
                    d =>
                    {
                        Playing.Remove(d);
                    },
                    ref dirty,
                    (t, s) =>
                    {
                        if (t.Update(getPlayerPositionFunc(s.Type, s.InternalId), s == lastNonFixture)) dirty = true;
                    });
                // Schedules are matched by internal id alone; matched ones copy state and status
                // text through Update.
                Haukcode.UsefulDotNet.ListMerger.MapImmutableOneToMany(Schedules, opStatus.Schedules.Values,
                    (a, b) => a.IntId == b.InternalId,
                    i =>
                    {
                        var t = new ScheduleStatus(i);
                        Schedules.Add(t);
                    },
                    d =>
                    {
                        Schedules.Remove(d);
                    },
                    ref dirty,
                    (t, s) =>
                    {
                        if (t.Update(s)) dirty = true;
                    });
                // An IList is stored as given without copying, null becomes an empty list, and any
                // other sequence is copied with ToList.
                IList<string> newPresets = activePresetCodes switch
                {
                    IList<string> l => l,
                    null => new List<string>(),
                    _ => activePresetCodes.ToList() ?? new List<string>()
                };
                // SequenceEqual is order-sensitive, so the same codes in a new order count as a
                // change.
                if (!ActivePresetCodes.SequenceEqual(newPresets))
                {
                    ActivePresetCodes = newPresets;
                    dirty = true;
                }
            }
            return dirty;
        }
    }
}
