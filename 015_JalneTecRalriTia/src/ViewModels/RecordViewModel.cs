/*
 * Drives a recording screen. It follows the record manager's state to enable commands and show or
 * hide panels, lists the DMX universes whose preview data is arriving, and paints one chosen
 * universe as a grid of grey cells into a bitmap. ShowUniverseData takes per-universe input data,
 * keeps displayedUniverseData and the sorted UniverseItems collection in step, and drops universes
 * that have been silent for over five seconds. It then picks the universe or trigger to monitor
 * and hands it to PaintUniverseData, which fills a shared byte buffer under drawLock and copies it
 * into MonitorBitmap. UpdatePortAndMappings reloads enabled input mappings and the selected input
 * trigger from storage and pushes them to the output and record managers.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.AuditModels;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio.Contract;
using Humanizer;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Reactive.Concurrency;
using Uno.Extensions.Navigation;
using Windows.UI;
using static JalneTec.WelvaLio.Contract.IRecordManager;

namespace JalneTec.RalriTia.ViewModels
{
    /// <summary>
    /// Screen model for recording. It combines the record manager's state, storage settings and
    /// live input data into bindable properties and commands, and it acts as a navigation target
    /// that refreshes on each return after the first.
    /// </summary>
    [Bindable]
    public class RecordViewModel : BaseViewModel, IItemSelector, INotifyOfNavigatingTo
    {
        /// <summary>
        /// One row in the active-universe list. It holds the last time data was seen, so that stale
        /// rows can be aged out, and the brightness and address-type details that the row displays.
        /// </summary>
        public class UniverseData : ObservableObject
        {
            private readonly StreamPortTypes protocolType;
            private int? triggerChannel;
            private IPAddressType addressType;
            private double averageData;

            public DateTime Timestamp { get; set; }

            public int UniverseId { get; }

            public string UniverseIdDisplay => UniverseId.GetUniverseDisplay(protocolType);

            public string AddressTypeDisplay
            {
                get
                {
                    // Reduces the address type to one letter, with "-" for any other value. For
                    // example, Multicast with the Trigger flag set gives "M (TRIGGER)".
                    var baseType = AddressType switch
                    {
                        IPAddressType.Unicast => "U",
                        IPAddressType.Multicast => "M",
                        IPAddressType.Broadcast => "B",
                        _ => "-",
                    };

                    if (SubscribeMode.HasFlag(RawDmxData.SubscribeModes.Trigger))
                    {
                        baseType += " (TRIGGER)";
                    }

                    return baseType;
                }
            }

            public int ChannelCount { get; set; }

            public RawDmxData.SubscribeModes SubscribeMode { get; set; }

            /// <summary>
            /// Milliseconds since the last Touch or since construction. ShowUniverseData removes
            /// rows once this exceeds 5000.
            /// </summary>
            public int AgeMS => (int) (DateTime.UtcNow - Timestamp).TotalMilliseconds;

            public IPAddressType AddressType
            {
                get => addressType;
                set
                {
                    // The display text depends on AddressType, so it is raised only when the value
                    // really changes.
                    if (SetProperty(ref addressType, value))
                    {
                        OnPropertyChanged(nameof(AddressTypeDisplay));
                    }
                }
            }

            /// <summary>
            /// Fraction from 0 to 1 of full channel level, as set by ShowUniverseData. Setting it
            /// always raises AverageDataBrush so the row's swatch repaints.
            /// </summary>
            public double AverageData
            {
                get => averageData;
                set
                {
                    averageData = value;
                    OnPropertyChanged(nameof(AverageDataBrush));
                }
            }

            public Brush AverageDataBrush
            {
                get
                {
                    // The cast truncates. For example, 0.5 × 255 = 127.5 gives level 127, a mid
                    // grey. A value of 1.0 gives 255, which is white.
                    var level = (byte)(AverageData * 255);
                    return new SolidColorBrush(Color.FromArgb(255, level, level, level));
                }
            }

            public UniverseData(int universeId, StreamPortTypes protocolType, RawDmxData.SubscribeModes subscribeMode, int? triggerChannel)
            {
                this.protocolType = protocolType;

                UniverseId = universeId;
                Timestamp = DateTime.UtcNow;
                SubscribeMode = subscribeMode;
                this.triggerChannel = triggerChannel;
            }

            /// <summary>
            /// Marks the row as alive. ShowUniverseData calls this on every update that still
            /// carries this universe, which keeps AgeMS under the five-second cutoff.
            /// </summary>
            public void Touch()
            {
                Timestamp = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Guards pixelDrawBuffer and the write into MonitorBitmap's pixel buffer, so a paint and a
        /// clear never interleave.
        /// </summary>
        private readonly object drawLock;

        /// <summary>
        /// Sentinel value of monitorUniverseId meaning "monitor the input trigger's universe"
        /// instead of a regular universe id.
        /// </summary>
        public const int MonitorTriggerSpecialId = -1;
        private const int UniversePixelWidth = 13;
        private const int UniversePixelHeight = 7;
        private const int UniversePixelCountX = 32;
        private const int UniversePixelCountY = 16;
        private const int UniversePixelGapX = 2;
        private const int UniversePixelGapY = 2;
        /// <summary>
        /// 32 cells of 13 pixels plus 31 gaps of 2 pixels: 416 + 62 = 478 pixels wide. The height
        /// is 16 × 7 + 15 × 2 = 142. The grid of 32 × 16 = 512 cells shows one channel per cell.
        /// </summary>
        public const int PixelImageWidth = (UniversePixelCountX * UniversePixelWidth) + ((UniversePixelCountX - 1) * UniversePixelGapX);
        public const int PixelImageHeight = (UniversePixelCountY * UniversePixelHeight) + ((UniversePixelCountY - 1) * UniversePixelGapY);

        private readonly IRecordManager recordManager = default!;
        private readonly IOutputManager outputManager = default!;
        private readonly IExtConnManager extConnManager = default!;
        /// <summary>
        /// Lookup by universe id for the rows in UniverseItems. Every add and remove in
        /// ShowUniverseData touches both collections so that they list the same rows.
        /// </summary>
        private readonly Dictionary<int, UniverseData> displayedUniverseData;

        /// <summary>
        /// Row for the trigger universe. It is built lazily once trigger data appears, and set back
        /// to null when the trigger changes or its data is older than five seconds.
        /// </summary>
        private UniverseData? triggerUniverseData;
        /// <summary>
        /// Four bytes per pixel of the monitor image. It is reused across paints, so cells not
        /// redrawn keep their previous values until a clear.
        /// </summary>
        private readonly byte[] pixelDrawBuffer;

        private TimeSpan? recorderClock;
        private IList<InputMapping>? inputMappings;
        private bool initialized;
        private readonly List<StreamPortTypes> inputPorts;
        private StreamPortTypes? portType;
        private int? monitorUniverseId;
        private IDisposable? disableScreenToken;

        private InputTrigger? inputTrigger;
        /// <summary>
        /// Set whenever MonitorUniverseId changes. It is passed to PaintUniverseData as forceClear,
        /// and it makes ShowUniverseData blank the bitmap when nothing can be painted.
        /// </summary>
        private bool changedMonitorUniverseId;
        private string monitorSource;
        private string monitorIP;
        private string? savedResult;
        private long samplesReceived;
        private int sequenceErrors;
        private long? recordedBytes;
        private long? recorderFreeSpaceBytes;

        public WriteableBitmap MonitorBitmap { get; }

        /// <summary>
        /// Without a port type there is no protocol for formatting universe ids. In that case the
        /// update is ignored entirely.
        /// </summary>
        private void ShowUniverseData(IReadOnlyDictionary<int, InputUniverseData> data)
        {
            if (portType is null)
            {
                return;
            }

            InputUniverseData? triggerInfo = null;
            // Trigger data is only looked up when the selected trigger carries DMX data. Its state
            // must hold a UniverseInfo for it to count.
            if (inputTrigger?.HasDmxData ?? false)
            {
                if (extConnManager.GetInputTriggerState(inputTrigger.InputTriggerId).Data is IOutputProcessor.UniverseInfo uniData)
                {
                    triggerInfo = new(uniData);
                }
            }

            if (triggerInfo is not null)
            {
                // A non-null triggerInfo implies inputTrigger is set. The trigger type is mapped
                // to a stream port, and other types get no row, so the trigger cannot be painted.
                if (triggerUniverseData is null)
                {
                    var portType = inputTrigger.Type switch
                    {
                        TriggerTypes.ArtNet => StreamPortTypes.ArtNet,
                        TriggerTypes.sACN => StreamPortTypes.SACN,
                        TriggerTypes.OpenDMX => StreamPortTypes.OpenDMX,
                        _ => (StreamPortTypes?)null,
                    };

                    if (portType.HasValue)
                    {
                        triggerUniverseData = new(inputTrigger.UniverseId, portType.Value, RawDmxData.SubscribeModes.Trigger, inputTrigger.Channel);
                    }
                }
                else
                {
                    triggerUniverseData.Touch();
                }
            }

            var newItem = false;
            foreach (var kvInfo in data)
            {
                // Only universes subscribed in Preview mode are listed or monitored. Other entries
                // in the update are skipped.
                if (!kvInfo.Value.SubscribeMode.HasFlag(RawDmxData.SubscribeModes.Preview))
                {
                    continue;
                }

                if (!displayedUniverseData.TryGetValue(kvInfo.Key, out var universeData))
                {
                    log?.LogDebug("New data on universe id {UniverseId}", kvInfo.Key);
                    // The non-null assertion on portType holds because of the early return at the
                    // top of the method.
                    universeData = new(kvInfo.Key, portType!.Value, kvInfo.Value.SubscribeMode, inputTrigger?.Channel);
                    displayedUniverseData.Add(kvInfo.Key, universeData);
                    newItem = true;

                    // Keeps UniverseItems sorted by id. The new row goes before the first larger
                    // id, or at the end. For example, with ids 1 and 5 present, id 3 is inserted
                    // at index 1.
                    var inserted = false;
                    for (int i = 0; i < UniverseItems.Count; i++)
                    {
                        if (UniverseItems[i].UniverseId > kvInfo.Key)
                        {
                            UniverseItems.Insert(i, universeData);
                            inserted = true;
                            break;
                        }
                    }
                    if (!inserted)
                    {
                        UniverseItems.Add(universeData);
                    }
                }

                universeData.Touch();
                // An entry without channel data still counts as alive through the Touch above, but
                // its address type and brightness keep their previous values.
                if (kvInfo.Value.Data is not null)
                {
                    universeData!.AddressType = kvInfo.Value.AddressType;
                    // The mean channel value is scaled to 0 to 1. For example, two channels at 0
                    // and 255 average 127.5, which gives 0.5.
                    universeData!.AverageData = kvInfo.Value.Data.Average(x => x) / 255.0;
                }
            }

            // Stale keys are collected first and removed afterwards, because the dictionary cannot
            // be modified while it is being enumerated.
            var olderThan5s = new List<int>();
            foreach (var kvP in displayedUniverseData)
            {
                if (kvP.Value.AgeMS > 5000)
                {
                    UniverseItems.Remove(kvP.Value);
                    olderThan5s.Add(kvP.Key);
                    newItem = true;
                }
            }

            if (triggerUniverseData?.AgeMS > 5000)
            {
                triggerUniverseData = null;
            }

            foreach (var id in olderThan5s)
            {
                displayedUniverseData.Remove(id);
                // If the monitored universe went stale, the selection is cleared so the block
                // below can choose another universe.
                if (MonitorUniverseId == id)
                {
                    MonitorUniverseId = null;
                }
            }

            // if theres no universeToMonitor find one
            if (MonitorUniverseId is null && UniverseItems.Count > 0 && monitorUniverseId != MonitorTriggerSpecialId)
            {
                // Auto-selects the lowest listed id. This is skipped while the trigger sentinel is
                // chosen, so the trigger view is not overridden.
                MonitorUniverseId = UniverseItems[0].UniverseId;
            }

            InputUniverseData? universeInfo = null;
            UniverseData? universeDataPainted = null;
            // Picks what to paint. Painting needs both this update's data and the matching row,
            // because the row tracks ChannelCount.
            if (monitorUniverseId == MonitorTriggerSpecialId)
            {
                universeInfo = triggerInfo;
                universeDataPainted = triggerUniverseData;
            }
            else if (MonitorUniverseId is not null)
            {
                if (data.TryGetValue(MonitorUniverseId.Value, out universeInfo))
                {
                    if (displayedUniverseData.TryGetValue(MonitorUniverseId.Value, out UniverseData? uData))
                    {
                        universeDataPainted = uData;
                    }
                }
            }
            // If the source has no data this round, the last image stays on screen. It is blanked
            // only when the selection itself changed.
            if (universeInfo is not null && universeDataPainted is not null)
            {
                PaintUniverseData(MonitorBitmap, universeInfo, universeDataPainted, changedMonitorUniverseId);
            }
            else if (changedMonitorUniverseId)
            {
                ClearBitmap(MonitorBitmap);
            }

            MonitorSource = universeInfo?.SourceName ?? string.Empty;
            MonitorIP = universeInfo?.SourceIP?.ToString() ?? string.Empty;

            // The title's count changes only when rows are added or removed, so it is raised only
            // then.
            if (newItem)
            {
                OnPropertyChanged(nameof(UniverseDataTitle));
            }
        }

        /// <summary>
        /// Draws up to 512 channels, row by row, into 32 × 16 cells, each cell a solid grey of the
        /// channel's value. It then copies the whole buffer into the bitmap.
        /// </summary>
        private void PaintUniverseData(WriteableBitmap bitmap, InputUniverseData universeInfo, UniverseData universeData, bool forceClear)
        {
            lock (drawLock)
            {
                // A changed channel count clears the buffer so that cells beyond a shorter
                // universe do not keep old values. Because a new row starts with ChannelCount 0,
                // its first paint clears too.
                if (forceClear || universeInfo.Data.Length != universeData.ChannelCount)
                {
                    Array.Clear(pixelDrawBuffer);
                    universeData.ChannelCount = universeInfo.Data.Length;
                }

                var startIndex = 0;

                for (var r = 0; r < UniversePixelCountY; r++)
                {
                    for (var c = 0; c < UniversePixelCountX; c++)
                    {
                        // Once the data runs out, each remaining cell of every row breaks
                        // immediately, so nothing further is drawn.
                        if (startIndex >= (universeInfo.Data.Length))
                        {
                            break;
                        }

                        var b = universeInfo.Data[startIndex++];

                        // The step is cell size plus the 2-pixel gap. For example, for r = 1 and c
                        // = 2, the cell starts at column 30, row 9, which is byte offset (9 × 478
                        // + 30) × 4 = 17328.
                        var leftColOffset = c * (UniversePixelWidth + 2);
                        var topColOffset = r * (UniversePixelHeight + 2);

                        for (var dr = 0; dr < UniversePixelHeight; dr++)
                        {
                            for (var dc = 0; dc < UniversePixelWidth; dc++)
                            {
                                var col = leftColOffset + dc;
                                var row = topColOffset + dr;
                                var offset = ((row * PixelImageWidth) + col) * 4;

                                // Blue, green and red all get the channel byte, so the channel
                                // order does not matter. Alpha is set to fully opaque.
                                pixelDrawBuffer[offset++] = b;
                                pixelDrawBuffer[offset++] = b;
                                pixelDrawBuffer[offset++] = b;
                                pixelDrawBuffer[offset] = 255;
                            }
                        }
                    }
                }

                using var stream = bitmap!.PixelBuffer.AsStream();
                stream!.Write(pixelDrawBuffer, 0, pixelDrawBuffer.Length);
                stream.Flush();
            }

            // Invalidate tells the bitmap its pixels changed so it redraws. It runs after the lock
            // is released.
            bitmap.Invalidate();
        }

        /// <summary>
        /// Zeroes the shared buffer and writes it out under the same lock as painting, which leaves
        /// the monitor image fully transparent black.
        /// </summary>
        private void ClearBitmap(WriteableBitmap bitmap)
        {
            lock (drawLock)
            {
                Array.Clear(pixelDrawBuffer);

                using var stream = bitmap!.PixelBuffer.AsStream();
                stream!.Write(pixelDrawBuffer, 0, pixelDrawBuffer.Length);
                stream.Flush();
            }

            bitmap.Invalidate();
        }

        public string InputPortType => portType?.ToString() ?? "None";

        /// <summary>
        /// Builds one display option per enabled mapping from the protocol and universe text. When
        /// mappings are not loaded yet, it returns an empty list.
        /// </summary>
        public IList<InputOption>? InputMapping
        {
            get
            {
                if (inputMappings is null)
                {
                    return [];
                }

                return inputMappings?.Select(x => new InputOption(x.PortType.GetInputPortTypeDisplay() + " " + x.GetDisplayUniverse(), x.GetDisplayCosmos(), null)).ToList();
            }
        }

        /// <summary>
        /// Re-evaluates every command's CanExecute and the state-dependent panels. Cue saving shows
        /// only while Recording; snapshot and universe panels show in Shot or Streaming.
        /// </summary>
        private void UpdateCurrentState(RecordStates newState)
        {
            PreviewCommand.NotifyCanExecuteChanged();
            ConfigInputCommand.NotifyCanExecuteChanged();
            ChangeTrigger.NotifyCanExecuteChanged();
            StopCommand.NotifyCanExecuteChanged();
            RecordCommand.NotifyCanExecuteChanged();
            SaveCueCommand.NotifyCanExecuteChanged();
            SaveSnapshotCommand.NotifyCanExecuteChanged();

            SaveCueVisible = newState == RecordStates.Recording ? Visibility.Visible : Visibility.Collapsed;
            SaveSnapshotVisible = newState is RecordStates.Shot or RecordStates.Streaming ? Visibility.Visible : Visibility.Collapsed;

            OnPropertyChanged(nameof(SaveCueVisible));
            OnPropertyChanged(nameof(SaveSnapshotVisible));

            UniverseDataVisibility = newState is RecordStates.Shot or RecordStates.Streaming ? Visibility.Visible : Visibility.Collapsed;

            OnPropertyChanged(nameof(RecorderClockText));
            OnPropertyChanged(nameof(StorageText));
            OnPropertyChanged(nameof(UniverseDataVisibility));
            NotifyTestPlaybackCommands();
        }

        public string? SelectedTriggerText
        {
            get;
            set;
        }

        public string MonitorSource
        {
            get => monitorSource;
            set
            {
                if (monitorSource != value)
                {
                    monitorSource = value;
                    OnPropertyChanged(nameof(MonitorSource));
                }
            }
        }

        public string MonitorIP
        {
            get => monitorIP;
            set
            {
                if (monitorIP != value)
                {
                    monitorIP = value;
                    OnPropertyChanged(nameof(MonitorIP));
                }
            }
        }

        /// <summary>
        /// Raises IdleResultVisible as well, because whether that panel shows depends on this text.
        /// </summary>
        public string? SavedResult
        {
            get => savedResult;
            set
            {
                if (SetProperty(ref savedResult, value))
                {
                    OnPropertyChanged(nameof(IdleResultVisible));
                }
            }
        }

        public ObservableCollection<UniverseData> UniverseItems { get; }

        /// <summary>
        /// The condition checks UniverseItems but the count shown comes from displayedUniverseData.
        /// These agree because ShowUniverseData updates both together.
        /// </summary>
        public string UniverseDataTitle
        {
            get
            {
                if (UniverseItems.Count > 0)
                {
                    return $"Active Universes ({displayedUniverseData.Count})";
                }
                return "Active Universes";
            }
        }

        /// <summary>
        /// With the trigger sentinel selected, this names the trigger's type, universe and channel,
        /// or falls back to a fixed trigger label when no trigger is loaded.
        /// </summary>
        public string MonitorUniverseTitle
        {
            get
            {
                if (monitorUniverseId == MonitorTriggerSpecialId)
                {
                    if (inputTrigger is not null)
                    {
                        return $"Monitor Trigger {inputTrigger.Type.Humanize()} Universe Id {inputTrigger.UniverseId} (Channel {inputTrigger.Channel})";
                    }
                    return "Monitor Universe Id - TRIGGER";
                }
                else if (monitorUniverseId is not null)
                {
                    return $"Monitor Universe Id {monitorUniverseId}";
                }
                return "Monitor Universe";
            }
        }

        /// <summary>
        /// The setter forwards the value to both the record manager and storage, while the getter
        /// reads it back from storage.
        /// </summary>
        public bool LivePreview
        {
            get => storageManager.LivePreview;
            set
            {
                recordManager.LivePreview = value;
                storageManager.LivePreview = value;
            }
        }

        public IRelayCommand ConfigInputCommand { get; }

        public IRelayCommand ChangeTrigger { get; set; }

        public IRelayCommand PreviewCommand { get; }

        public IRelayCommand StopCommand { get; }

        public IRelayCommand RecordCommand { get; }

        public IRelayCommand SaveCueCommand { get; }

        public IRelayCommand SaveSnapshotCommand { get; }

        public IRelayCommand TestPlayPauseCommand { get; }

        public IRelayCommand TestRestartCommand { get; }

        public Visibility SaveCueVisible { get; set; }

        public Visibility SaveSnapshotVisible { get; set; }

        /// <summary>
        /// A short press on the input-mapping element opens input configuration, but only while the
        /// recorder is Idle. All other presses do nothing.
        /// </summary>
        public Task SelectorPressedShort(DependencyObject focusItem)
        {
            if (focusItem is FrameworkElement fe && fe.Name == "InputMappingContainer" && recordManager.CurrentState.Value == RecordStates.Idle)
            {
                ConfigInputCommand.Execute(null);
            }
            return Task.CompletedTask;
        }

        public Task SelectorPressedLong(DependencyObject focusItem)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds the record-configuration menu with a back entry and opens it on the "Menu2"
        /// route.
        /// </summary>
        private async Task DisplayInputConfig()
        {
            var menu = await menuManager.GetRecordConfigMenuItems(navigator, null);
            menu.NavigateBack = true;

            await navigator.NavigateRouteAsync(this, "Menu2", "", menu);
        }

        public long SamplesReceived
        {
            get => samplesReceived;
            set
            {
                SetProperty(ref samplesReceived, value);
                OnPropertyChanged(nameof(SamplesReceivedText));
            }
        }

        public int SequenceErrors
        {
            get => sequenceErrors;
            set
            {
                SetProperty(ref sequenceErrors, value);
                OnPropertyChanged(nameof(SamplesReceivedText));
            }
        }

        /// <summary>
        /// Blank outside Shot, Streaming and Recording. For example, 12345 samples with 2 errors
        /// reads "12,345 samples received, 2 seq. skips", using the current culture's separators.
        /// </summary>
        public string SamplesReceivedText
        {
            get
            {
                if (recordManager.CurrentState.Value != RecordStates.Shot && recordManager.CurrentState.Value != RecordStates.Streaming && recordManager.CurrentState.Value != RecordStates.Recording)
                {
                    return string.Empty;
                }
                return $"{SamplesReceived:N0} samples received, {SequenceErrors} seq. skips";
            }
        }

        public long? RecordedBytes
        {
            get => recordedBytes;
            set
            {
                SetProperty(ref recordedBytes, value);
                OnPropertyChanged(nameof(StorageText));
            }
        }

        public long? RecorderFreeSpaceBytes
        {
            get => recorderFreeSpaceBytes;
            set
            {
                SetProperty(ref recorderFreeSpaceBytes, value);
                OnPropertyChanged(nameof(StorageText));
            }
        }

        /// <summary>
        /// Blank outside the three active states. Each known figure is added and they are joined
        /// with ", ", so with neither value known the text is empty.
        /// </summary>
        public string StorageText
        {
            get
            {
                if (recordManager.CurrentState.Value != RecordStates.Shot && recordManager.CurrentState.Value != RecordStates.Streaming && recordManager.CurrentState.Value != RecordStates.Recording)
                {
                    return string.Empty;
                }

                var parts = new List<string>();
                if (RecordedBytes is not null)
                {
                    parts.Add(FormatSize(RecordedBytes.Value) + " recorded");
                }
                if (RecorderFreeSpaceBytes is not null)
                {
                    parts.Add(FormatSize(RecorderFreeSpaceBytes.Value) + " free");
                }
                return string.Join(", ", parts);
            }
        }

        /// <summary>
        /// Binary megabytes with one decimal below 10 MB, whole megabytes below 1000 MB, then
        /// gigabytes the same way. For example, 5,242,880 bytes gives "5.0 MB" and 2,147,483,648
        /// bytes gives 2048 MB, which becomes "2.0 GB".
        /// </summary>
        private static string FormatSize(long bytes)
        {
            var mb = bytes / 1048576.0;

            if (mb < 10)
            {
                return $"{mb:N1} MB";
            }
            if (mb < 1000)
            {
                return $"{Math.Round(mb):N0} MB";
            }

            var gb = mb / 1024.0;

            if (gb < 10)
            {
                return $"{gb:N1} GB";
            }
            return $"{Math.Round(gb):N0} GB";
        }

        public TimeSpan? RecorderClock
        {
            get => recorderClock;
            set
            {
                SetProperty(ref recorderClock, value);
                OnPropertyChanged(nameof(RecorderClockText));
            }
        }

        /// <summary>
        /// Shown only while Recording. A null clock means recording has started but no data has
        /// been timed yet. For example, 1 h 2 min 3.456 s shows as "Duration: 1:02:03.456".
        /// </summary>
        public string RecorderClockText
        {
            get
            {
                if (recordManager.CurrentState.Value != RecordStates.Recording)
                {
                    return string.Empty;
                }
                if (RecorderClock is null)
                {
                    return "Waiting for data";
                }
                return "Duration: " + RecorderClock.Value.ToString("h\\:mm\\:ss\\.fff");
            }
        }

        /// <summary>
        /// Offers the enabled triggers sorted by name, with a "Manual" option holding a null id at
        /// the top, and preselects the stored trigger. Mappings and trigger are reloaded even when
        /// the dialog is cancelled.
        /// </summary>
        private async Task OnChangeTrigger()
        {
            var inputOptions = (await storageManager.ListInputTriggers()).Where(x => x.Enabled).OrderBy(x => x.Name).Select(x => new InputOption(x.InputTriggerId, x.Name + " (" + x.DescriptionText + ")", null)).ToList();
            inputOptions.Insert(0, new InputOption(null, "Manual", null));

            var inputModel = new InputChoiceModel()
            {
                Title = "Select input trigger",
                Options = inputOptions,
                DefaultOption = storageManager.RecordInputTriggerId
            };

            var result = await navigator.NavigateRouteForResultAsync<InputOption>(this, "InputChoice", "!", inputModel).AsResult();

            // Only a returned choice is saved. Choosing "Manual" stores null, which switches the
            // view to having no trigger.
            if (result.IsSome(out var input))
            {
                var newInputTrigger = (int?)input.Value;
                storageManager.RecordInputTriggerId = newInputTrigger;
                await storageManager.SaveSystemState();
            }

            await UpdatePortAndMappings();
        }

        /// <summary>
        /// Preview can only start from Idle. Old rows are cleared first so that universes from a
        /// previous session do not linger.
        /// </summary>
        private void OnPreview()
        {
            if (recordManager.CurrentState.Value != RecordStates.Idle)
            {
                return;
            }

            log?.LogDebug("OnPreview");

            SavedResult = string.Empty;
            displayedUniverseData.Clear();
            UniverseItems.Clear();
            OnPropertyChanged(nameof(UniverseDataTitle));

            recordManager.Preview(JalneTec.RalriTia.BusinessObject.InputMapping.GetInputMappings(inputMappings));
        }

        public Visibility TriggerButtonVisibility
        {
            get
            {
                return (inputTrigger?.HasDmxData ?? false) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility UniverseDataVisibility { get; set; }

        /// <summary>
        /// The test controls appear only when Idle and a dynamic cue has been saved to play back.
        /// </summary>
        public Visibility TestPlaybackVisible
        {
            get
            {
                if (recordManager.CurrentState.Value != RecordStates.Idle || !storageManager.LastSavedDynamicCueId.HasValue)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Visible whenever test playback is offered, or else when Idle with a non-empty result
        /// message to show.
        /// </summary>
        public Visibility IdleResultVisible
        {
            get
            {
                if (TestPlaybackVisible == Visibility.Visible)
                {
                    return Visibility.Visible;
                }
                if (recordManager.CurrentState.Value != RecordStates.Idle || string.IsNullOrEmpty(savedResult))
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        public string TestPlayPauseLabel
        {
            get
            {
                if (!recordManager.TestPlaybackActive.Value || recordManager.TestPlaybackPaused.Value)
                {
                    return "Play";
                }
                return "Pause";
            }
        }

        private bool CanTestPlayPause => recordManager.CurrentState.Value == RecordStates.Idle && storageManager.LastSavedDynamicCueId.HasValue;
        private bool CanTestRestart => recordManager.CurrentState.Value == RecordStates.Idle && storageManager.LastSavedDynamicCueId.HasValue && recordManager.TestPlaybackActive.Value;

        /// <summary>
        /// Test playback state feeds several commands, visibilities and the display-sleep token, so
        /// all of them are refreshed together.
        /// </summary>
        private void NotifyTestPlaybackCommands()
        {
            TestPlayPauseCommand.NotifyCanExecuteChanged();
            TestRestartCommand.NotifyCanExecuteChanged();
            OnPropertyChanged(nameof(TestPlaybackVisible));
            OnPropertyChanged(nameof(IdleResultVisible));
            OnPropertyChanged(nameof(TestPlayPauseLabel));
            RefreshDisableScreenToken();
        }

        /// <summary>
        /// Releases any previous token and takes a new one while the recorder is not Idle or test
        /// playback is running. This keeps at most one token held at a time.
        /// </summary>
        private void RefreshDisableScreenToken()
        {
            disableScreenToken?.Dispose();
            disableScreenToken = null;
            if (recordManager.CurrentState.Value != RecordStates.Idle || recordManager.TestPlaybackActive.Value)
            {
                disableScreenToken = ioManager.GetDisableDisplaySleepToken();
            }
        }

        private async Task OnTestPlayPause()
        {
            // The same button starts playback when none is active, resumes when paused, and
            // otherwise pauses.
            await RunTestPlayback(async () =>
            {
                if (!recordManager.TestPlaybackActive.Value)
                {
                    await recordManager.StartTestPlaybackLastSavedAsync();
                }
                else if (recordManager.TestPlaybackPaused.Value)
                {
                    recordManager.ResumeTestPlayback();
                }
                else
                {
                    recordManager.PauseTestPlayback();
                }
                NotifyTestPlaybackCommands();
            });
        }

        private async Task OnTestRestart()
        {
            await RunTestPlayback(async () =>
            {
                await recordManager.StartTestPlaybackLastSavedAsync();
                NotifyTestPlaybackCommands();
            });
        }

        /// <summary>
        /// Any failure is logged and its message placed in SavedResult, which makes it visible in
        /// the idle result panel instead of propagating.
        /// </summary>
        private async Task RunTestPlayback(Func<Task> action)
        {
            try
            {
                await action();
            }
            catch (Exception exp)
            {
                log?.LogError(exp, "Recorder test playback failed: {Message}", exp.Message);
                SavedResult = exp.Message;
            }
        }

        /// <summary>
        /// A real change flags changedMonitorUniverseId so that the next ShowUniverseData clears or
        /// fully repaints the bitmap for the new source.
        /// </summary>
        public int? MonitorUniverseId
        {
            get => monitorUniverseId;
            set
            {
                if (SetProperty(ref monitorUniverseId, value))
                {
                    changedMonitorUniverseId = true;
                    OnPropertyChanged(nameof(MonitorUniverseTitle));
                }
            }
        }

        /// <summary>
        /// Stop applies only in Shot, Recording or Streaming. The previous result message is
        /// blanked first.
        /// </summary>
        private void OnStop()
        {
            if (recordManager.CurrentState.Value != RecordStates.Shot && recordManager.CurrentState.Value != RecordStates.Recording && recordManager.CurrentState.Value != RecordStates.Streaming)
            {
                return;
            }

            log?.LogDebug("OnStop");
            SavedResult = string.Empty;

            recordManager.Stop();
        }

        /// <summary>
        /// Recording can only start from an active preview, which means Shot or Streaming.
        /// </summary>
        private void OnRecord()
        {
            if (recordManager.CurrentState.Value != RecordStates.Shot && recordManager.CurrentState.Value != RecordStates.Streaming)
            {
                return;
            }

            log?.LogDebug("OnRecord");
            SavedResult = string.Empty;

            recordManager.RecordFromPreview();
        }

        /// <summary>
        /// Fetches the recorded cue. A full save runs only if there is a cue and a non-empty audio
        /// artist; otherwise the recorder is just reset.
        /// </summary>
        private async Task OnSaveCue()
        {
            log?.LogDebug("OnSaveCue");

            var saveCueData = await storageManager!.SaveRecorderCue();
            if (saveCueData.Cue is not null && !string.IsNullOrEmpty(saveCueData.AudioArtist))
            {
                var newCue = saveCueData.Cue;

                // The save runs as a long task with a busy message. On failure, its delegate
                // reports the error, resets the recorder and returns the exception so the
                // completion step below can skip auditing.
                await menuFocusManager.ExecuteLongRunningTask<object>(navigator, "Saving cue...", async (JalneTec.RalriTia.Models.BusyModel status) =>
                {
                    try
                    {
                        await storageManager.SaveCueContent(newCue, saveCueData.AudioArtist, true, true, true);
                    }
                    catch (Exception exp)
                    {
                        log?.LogError(exp, "Failed to save cue: {Message}", exp.Message);
                        SavedResult = $"Failed to save cue: {exp.Message}";
                        recordManager!.Reset();
                        return exp;
                    }

                    return null;
                }, async (result) =>
                {
                    if (result is Exception)
                    {
                        return;
                    }

                    await storageManager.AddAudit(AuditTypes.RecordCue, new Recording()
                    {
                        CueId = newCue.CueId,
                        CueCode = newCue.Code,
                        CueName = newCue.Name!,
                    });

                    SavedResult = $"Saved dynamic cue with code {newCue.Code}, name '{newCue.Name}', {newCue.Bytes:N0} bytes and duration of {newCue.DurationText}.";
                    // Remembering the cue is what enables the test playback controls, so the
                    // notify call follows it.
                    storageManager.RememberSavedDynamicCue(newCue.CueId);
                    NotifyTestPlaybackCommands();

                    recordManager!.Reset();
                });
            }
            else
            {
                recordManager.Reset();
            }
        }

        /// <summary>
        /// Saves the current snapshot as a static cue, only from Shot or Streaming. A null result
        /// saves nothing, and failures are only logged, leaving SavedResult unchanged.
        /// </summary>
        private async Task OnSaveSnapshot()
        {
            if (recordManager.CurrentState.Value != RecordStates.Shot && recordManager.CurrentState.Value != RecordStates.Streaming)
            {
                return;
            }

            log?.LogDebug("OnSaveSnapshot");

            try
            {
                var newCue = await storageManager!.SaveCueSnapshot(recordManager.GetSnapshotData());
                if (newCue is not null)
                {
                    await storageManager.AddAudit(AuditTypes.RecordCue, new Recording()
                    {
                        CueId = newCue.CueId,
                        CueCode = newCue.Code,
                        CueName = newCue.Name!,
                    });

                    SavedResult = $"Saved static cue with code {newCue.Code}";
                }
            }
            catch (Exception exp)
            {
                log?.LogError(exp, "Failed to save snapshot: {Message}", exp.Message);
            }
        }

        public void NavigatingTo(bool wasInDialog)
        {
            // The first navigation only marks the view as initialized. Port, mappings and trigger
            // are reloaded on every later arrival.
            if (!initialized)
            {
                initialized = true;
                return;
            }

            // The reload runs on the scheduler. The port type is matched against the available
            // input ports and also set on the record manager before mappings are loaded.
            _ = scheduler.ScheduleAsync(async (s, ct) =>
            {
                portType = inputPorts.FirstOrDefault(x => x == storageManager.InputPortType);
                recordManager.RecordPortType = portType;

                await UpdatePortAndMappings();

                OnPropertyChanged(nameof(InputPortType));
                OnPropertyChanged(nameof(InputMapping));
            });
        }

        private async Task UpdatePortAndMappings()
        {
            // Only enabled mappings are kept. Their universes are registered with the output
            // manager as inputs.
            var mappings = await storageManager.ListInputMappings();
            inputMappings = mappings.Where(x => x.Enabled).ToList();

            outputManager.SetInputUniverses(JalneTec.RalriTia.BusinessObject.InputMapping.GetInputUniverses(inputMappings));

            if (storageManager.RecordInputTriggerId.HasValue)
            {
                var inputTriggerData = await storageManager.GetInputTrigger(storageManager.RecordInputTriggerId.Value);
                inputTrigger = inputTriggerData;
                // The trigger row is dropped so that ShowUniverseData rebuilds it with the new
                // trigger's universe and channel.
                triggerUniverseData = null;

                SelectedTriggerText = inputTriggerData.Name + " (" + inputTriggerData.DescriptionText + ")";
            }
            else
            {
                SelectedTriggerText = "Manual";
                OnPropertyChanged(nameof(TriggerButtonVisibility));
                triggerUniverseData = null;

                inputTrigger = null;
                triggerUniverseData = null;
            }

            OnPropertyChanged(nameof(SelectedTriggerText));
            OnPropertyChanged(nameof(TriggerButtonVisibility));

            // The record manager gets the stored trigger id, which is null for manual mode, after
            // the view state is updated.
            recordManager!.MonitorInputTriggerId = storageManager.RecordInputTriggerId;
        }
    }
}
