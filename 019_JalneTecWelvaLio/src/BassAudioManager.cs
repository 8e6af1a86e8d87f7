/*
 * Plays audio, inspects and converts sound files, and runs live audio analysis through the BASS
 * library, and keeps playback going when the output device drops out. Initialization picks an
 * output device: the requested one, else the first usable one, else the no-sound device. It
 * records the settings it was given and starts a one-second watchdog timer. The watchdog and
 * DeviceDisconnected both lead into a single recovery task. That task either reinitializes the
 * device in place and resumes the paused streams, or, after five seconds, stops all sounds and
 * reruns the full initialization. Master volume, mute and blackout are folded into one BASS global
 * stream volume whenever any of them changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.WelvaLio.Contract;
using ManagedBass;
using ManagedBass.Enc;
using ManagedBass.Mix;
using Microsoft.Extensions.Logging;

namespace JalneTec.WelvaLio
{
    /// <summary>
    /// The available flag, DeviceName, SpeakerCount and the player list are inherited, not declared
    /// here. The caller's thread, the watchdog timer thread and the recovery task all read and
    /// write them.
    /// </summary>
    public class BassAudioManager : BaseAudioManager, IAudioManager, IDisposable
    {
        /// <summary>
        /// Kept so the analysis service and each BASS player get their own typed logger.
        /// </summary>
        private readonly ILoggerFactory loggerFactory;

        /// <summary>
        /// Zero means no plugin is loaded, and Dispose frees it only when nonzero; each successful
        /// initialization loads it again after Bass.Free.
        /// </summary>
        private int flacPluginHandle;
        /// <summary>
        /// Set by each initialization; while it is false, GetAudioDevices leaves out the one device
        /// that it shows under a display name.
        /// </summary>
        private bool hasAudioBoard = false;
        /// <summary>
        /// Master volume as a factor, 1.0 being full scale; SetGlobalVolume combines it with the
        /// two mute flags.
        /// </summary>
        private double globalVolume;
        private bool globalMute = false;
        /// <summary>
        /// Kept apart from the user mute: InternalInitialize resets globalMute and globalVolume but
        /// leaves this flag, so a blackout survives a reinitialization.
        /// </summary>
        private bool blackoutMute = false;
        /// <summary>
        /// Backing field for AnalysisService; the read-only members below test it for null, so
        /// querying the state never creates the service.
        /// </summary>
        private BassAudioAnalysisService analysisService;

        public BassAudioManager(ILoggerFactory loggerFactory) : base(loggerFactory.CreateLogger<BassAudioManager>())
        {
            this.loggerFactory = loggerFactory;
        }

        // Created on first use
        private BassAudioAnalysisService AnalysisService =>
            analysisService ??= new BassAudioAnalysisService(
                loggerFactory.CreateLogger<BassAudioAnalysisService>(),
                () => GetActivePlaybackStreamIds());

        /// <summary>
        /// Stream handles of the current BASS players that have an open stream, zero marking a
        /// player without one. The analysis service calls this through the delegate above, so each
        /// call sees the players live at that moment.
        /// </summary>
        private IEnumerable<int> GetActivePlaybackStreamIds() =>
            GetActiveSoundPlayers()
                .OfType<BassSoundPlayer>()
                .Select(p => p.StreamId)
                .Where(id => id != 0);

        /// <summary>
        /// Probes BASS record indexes from zero until RecordGetDeviceInfo fails. Disabled devices
        /// are skipped but still advance d, so Index always equals the BASS index. The name doubles
        /// as Id, which is what StartAnalysis matches on.
        /// </summary>
        public IList<AudioDevice> GetRecordDevices()
        {
            List<AudioDevice> devices = new();

            int d = 0;
            DeviceInfo info;
            while (Bass.RecordGetDeviceInfo(d, out info))
            {
                if (info.IsEnabled)
                {
                    devices.Add(new AudioDevice
                    {
                        Index = d,
                        Id = info.Name,
                        Name = info.Name,
                        Driver = info.Driver,
                        IsLoopback = info.IsLoopback,
                    });
                }
                d++;
            }

            return devices;
        }

        /// <summary>
        /// Checks the precondition for the chosen source and maps a record device id to its BASS
        /// index. For playback, or with no device id, -1 is passed on unchanged. Each failure stops
        /// a running analysis and stores the reason in Error, which AnalysisError reports.
        /// </summary>
        public bool StartAnalysis(AudioAnalysisSources source, string recordDeviceId = null)
        {
            int recordDeviceIndex = -1;

            // Playback analysis reads the playing streams, so it needs the output engine to be
            // online.
            if (source == AudioAnalysisSources.Playback && !available)
            {
                AnalysisService.Stop();
                AnalysisService.Error = "The audio subsystem is unavailable";
                log.LogDebug("Unable to start playback audio analysis, audio subsystem is unavailable");
                return false;
            }

            if (source == AudioAnalysisSources.RecordInput && !string.IsNullOrEmpty(recordDeviceId))
            {
                // The device list is read fresh here, so a device unplugged since it was chosen is
                // reported as not connected.
                AudioDevice device = GetRecordDevices().FirstOrDefault(d => d.Id == recordDeviceId);
                if (device == null)
                {
                    AnalysisService.Stop();
                    AnalysisService.Error = "The input device is not connected";
                    log.LogDebug("Recording device {DeviceId} not found", recordDeviceId);
                    return false;
                }

                recordDeviceIndex = device.Index;
            }

            return AnalysisService.Start(source, recordDeviceIndex);
        }

        /// <summary>
        /// Goes through the field, not the property, so stopping never creates the service.
        /// </summary>
        public void StopAnalysis() => analysisService?.Stop();

        public bool AnalysisRunning => analysisService?.Running ?? false;

        public AudioAnalysisStates AnalysisState => analysisService?.State ?? AudioAnalysisStates.Stopped;

        public string AnalysisError => analysisService?.Error;

        /// <summary>
        /// Unlike the state getters, both accessors go through the property and create the service
        /// if needed, so a value set before the first start is kept.
        /// </summary>
        public double AnalysisSensitivity
        {
            get => AnalysisService.Sensitivity;
            set => AnalysisService.Sensitivity = value;
        }

        public double AnalysisInputGain
        {
            get => AnalysisService.InputGain;
            set => AnalysisService.InputGain = value;
        }

        /// <summary>
        /// Reading either stream creates the service, so subscribers can attach before
        /// StartAnalysis is called.
        /// </summary>
        public IObservable<AudioAnalysisFrame> AnalysisFrames => AnalysisService.Frames;

        public IObservable<AudioBeat> AnalysisBeats => AnalysisService.Beats;

        /// <summary>
        /// Yields a null capture instead of failing when no analysis service was ever created.
        /// </summary>
        public Task<AudioInputCapture> CaptureAnalysisInput(double seconds, CancellationToken cancellationToken = default)
        {
            return analysisService?.CaptureAsync(seconds, cancellationToken)
                ?? Task.FromResult<AudioInputCapture>(null);
        }

        /// <summary>
        /// Tears down in dependency order. Recovery is cancelled and the watchdog disposed first,
        /// so neither runs against a freed engine. Then come the analysis, the players, the FLAC
        /// plugin and finally BASS itself.
        /// </summary>
        public void Dispose()
        {
            StopDeviceRecovery(true);
            analysisService?.Dispose();
            StopAllPlayers();

            if (flacPluginHandle != 0)
            {
                Bass.PluginFree(flacPluginHandle);
            }
            Bass.Free();
        }

        /// <summary>
        /// InternalLoadSound supplies the player id to the factory lambda; every other argument
        /// goes straight to the BASS player, which also receives this manager.
        /// </summary>
        public override ISoundPlayer LoadSound(string fullSoundFilename, int? internalSoundId, string code, string name, double initialVolume, Milliseconds syncItemOffset, double volumeAdjustment = 1.0, Speakers speakers = Speakers.All, int? syncItemLoop = null, Milliseconds? inPoint = null, Milliseconds? outPoint = null, Milliseconds? maxDuration = null, bool restartAtNewInstance = false, AudioRouting routing = null)
        {
            return InternalLoadSound(playerId => new BassSoundPlayer(this, loggerFactory, fullSoundFilename, playerId, internalSoundId, code, name, volumeAdjustment, initialVolume, syncItemLoop, syncItemOffset, speakers, inPoint, outPoint, maxDuration, restartAtNewInstance, routing));
        }

        /// <summary>
        /// Appends the BASS output devices from index two up to the base list. Index zero is the
        /// no-sound device that the offline path initializes.
        /// </summary>
        public override IList<AudioDevice> GetAudioDevices(bool includeDefault)
        {
            var devices = base.GetAudioDevices(includeDefault);
            for (int d = 2; d < Bass.DeviceCount; d++)
            {
                DeviceInfo info = Bass.GetDeviceInfo(d);
                string name = info.Name;

                // An exact name match; the display name becomes both Id and Name, so a configured
                // deviceId for this device must use the display name.
                if (info.Name == "snd_rpi_hifiberry_dac: HifiBerry DAC HiFi pcm5102a-hifi-0")
                {
                    name = "I2S TAD5242 Audio Board";
                    if (!hasAudioBoard)
                    {
                        continue;
                    }
                }

                devices.Add(new AudioDevice
                {
                    Index = d,
                    Id = name,
                    Name = name,
                    Driver = info.Driver,
                });
            }

            return devices;
        }

        /// <summary>
        /// Reads the ALSA hardware parameters of a playback PCM from procfs for a driver string of
        /// the form hw:card,device. Returns null when the driver does not match, the file is
        /// missing or reading fails.
        /// </summary>
        private LinuxProcAsoundHwParams GetHwParams(string driver)
        {
            // e.g. hw:3,1
            string pattern = @"^hw:(\d+),(\d+)$";
            // Example: hw:3,1 gives card 3 and PCM 1, which are read from
            // /proc/asound/card3/pcm1p/sub0/hw_params.
            var match = Regex.Match(driver, pattern);
            if (!match.Success)
            {
                return null;
            }

            int cardNr = int.Parse(match.Groups[1].Value);
            int pcmNr = int.Parse(match.Groups[2].Value);

            LinuxProcAsoundHwParams ps = new LinuxProcAsoundHwParams();

            try
            {
                string rootPath = $"/proc/asound/card{cardNr}/pcm{pcmNr}p/sub0/hw_params";
                if (File.Exists(rootPath))
                {
                    string[] lines = File.ReadAllLines(rootPath);
                    foreach (var line in lines)
                    {
                        if (line.StartsWith("access:"))
                        {
                            // Substring(8) skips the seven-character key and the character after
                            // it; Trim removes any further spacing.
                            ps.Access = line.Substring(8).Trim();
                        }
                        else if (line.StartsWith("format:"))
                        {
                            ps.Format = line.Substring(8).Trim();
                        }
                        else if (line.StartsWith("channels:"))
                        {
                            ps.Channels = int.Parse(line.Substring("channels:".Length).Trim());
                        }
                        else if (line.StartsWith("rate:"))
                        {
                            // Only the first space-separated token is parsed, so a line such as
                            // rate: 48000 (48000/1) yields 48000.
                            ps.Rate = int.Parse(line.Substring("rate:".Length).Trim().Split(' ')[0]);
                        }
                    }

                    // Lines with other keys are ignored, and a key that never appears leaves its
                    // property at the default.
                    return ps;
                }
            }
            catch (Exception err)
            {
                // Number parse errors also land here, and the method then returns null.
                log.LogError(err, "Error getting asound hw_params: {Error}", err.Message);
            }

            return null;
        }

        /// <summary>
        /// Cancels a running recovery but keeps the watchdog timer, which lives across
        /// reinitializations. RecoverDevice calls InternalInitialize directly, because going
        /// through this method would cancel its own token.
        /// </summary>
        public override void Initialize(bool disableAudio, string deviceId = null, int frequency = 44100, bool hasAudioBoard = false)
        {
            StopDeviceRecovery(false);
            InternalInitialize(disableAudio, deviceId, frequency, hasAudioBoard);
        }

        /// <summary>
        /// Arguments of the last initialization, which the device recovery replays.
        /// </summary>
        private sealed record InitializeSettings(bool DisableAudio, string DeviceId, int Frequency, bool HasAudioBoard);

        private InitializeSettings lastInitialize;

        private void InternalInitialize(bool disableAudio, string deviceId, int frequency, bool hasAudioBoard)
        {
            // Stored before anything can fail, so recovery reuses the requested settings even when
            // this attempt fails.
            lastInitialize = new InitializeSettings(disableAudio, deviceId, frequency, hasAudioBoard);
            this.hasAudioBoard = hasAudioBoard;

            log.LogInformation("Initializing BassAudioManager");

            try
            {
                // Stop all sounds
                StopAllPlayers();
                // Frees BASS first, because an already initialized device would make Bass.Init
                // below fail.
                Bass.Free();

                // Built after hasAudioBoard is updated, so the audio board device is usable only
                // when this call says so.
                IList<AudioDevice> usable = GetAudioDevices(false);
                log.LogDebug("BASS lists {DeviceCount} audio devices, {UsableCount} usable for output", Bass.DeviceCount, usable.Count);
                foreach (var d in usable)
                {
                    log.LogInformation("Audio device {DeviceIdx}: {DeviceName}  Driver: {Driver}", d.Index, d.Name, d.Driver);
                }

                // Devices from index two up that were left out above are not used
                for (int d = 2; d < Bass.DeviceCount; d++)
                {
                    // A device missing from the usable list can only be the audio board device
                    // left out without hasAudioBoard, which the log message assumes.
                    if (!usable.Any(device => device.Index == d))
                    {
                        var info = Bass.GetDeviceInfo(d);
                        log.LogInformation("Audio device {DeviceIdx}: {DeviceName}  Driver: {Driver} is not used: no audio board was detected", d, info.Name, info.Driver);
                    }
                }

                // Without a usable device, or with audio disabled, initialize with the
                // nosound device. The manager stays offline: audio is never played.
                bool offline = usable.Count == 0 || disableAudio;
                if (disableAudio)
                {
                    log.LogInformation("Audio subsystem is offline, no audio will be played: audio is disabled (by the setting, or the license does not include it)");
                }
                else if (offline)
                {
                    log.LogInformation("Audio subsystem is offline, no audio will be played: no usable audio output device was found");
                }

                // NetPreBuffer is the percentage of the network buffer filled before a network
                // stream starts. DevNonStop keeps the device running when nothing plays. Both are
                // set before Bass.Init.
                Bass.Configure(ManagedBass.Configuration.NetPreBuffer, 50);
                if (!Bass.Configure(ManagedBass.Configuration.DevNonStop, true))
                {
                    log.LogWarning("Unable to set DevNonStop on Bass subsystem");
                }

                bool success = false;
                int deviceIndex = 0;
                string driver = null;
                // Picks a device in one of three ways. Offline goes straight to the no-sound
                // device 0. A requested id is tried alone. Otherwise each usable device is tried
                // in list order until one initializes.
                if (offline)
                {
                    deviceIndex = 0;
                    success = Bass.Init(0, frequency > 0 ? frequency : 44100, DeviceInitFlags.NoSpeaker, 0, 0);
                }
                else if (!string.IsNullOrEmpty(deviceId))
                {
                    // Matched by Id, which GetAudioDevices sets to the device name, or to the
                    // display name for the audio board.
                    AudioDevice device = usable.FirstOrDefault(d => d.Id == deviceId);
                    if (device != null)
                    {
                        deviceIndex = device.Index;
                        driver = device.Driver;
                        log.LogDebug("Configuring BassAudioManager with requested device {deviceId}, selected index {DeviceIndex}, frequency {Frequency}",
                            deviceId, deviceIndex, frequency);

                        // A requested device that fails here is not replaced by another output
                        // device; the no-sound fallback below takes over.
                        success = Bass.Init(deviceIndex, frequency > 0 ? frequency : 44100, DeviceInitFlags.NoSpeaker, 0, 0);
                        if (success)
                        {
                            log.LogInformation("Audio device {DeviceIdx}: {DeviceName}  Driver: {Driver} *selected*", device.Index, device.Name, device.Driver);
                            DeviceName = device.Name;
                            DriverName = device.Driver;
                        }
                        else
                        {
                            log.LogWarning("Failed to initialize Bass with device {DeviceName}: {Error}",
                                    device.Name, Bass.LastError);
                        }
                    }
                    else
                    {
                        log.LogWarning("Requested device {DeviceId} not found", deviceId);
                    }
                }
                else
                {
                    foreach (AudioDevice device in usable)
                    {
                        deviceIndex = device.Index;
                        driver = device.Driver;
                        log.LogDebug("Trying to initialize BassAudioManager with device index {DeviceIndex}, frequency {Frequency}",
                            deviceIndex, frequency);

                        success = Bass.Init(deviceIndex, frequency > 0 ? frequency : 44100, DeviceInitFlags.NoSpeaker, 0, 0);
                        if (success)
                        {
                            log.LogInformation("Audio device {DeviceIdx}: {DeviceName}  Driver: {Driver} *selected*", device.Index, device.Name, device.Driver);
                            DeviceName = device.Name;
                            DriverName = device.Driver;

                            break;
                        }
                        else
                        {
                            log.LogWarning("Failed to initialize Bass with device {DeviceName}: {Error}, trying next device",
                                device.Name, Bass.LastError);
                            // Freed after a failed try, so the next Bass.Init does not find BASS
                            // still initialized.
                            Bass.Free();
                        }
                    }
                }

                // Every online failure ends here, including a requested id that was not found. The
                // engine then runs offline on the no-sound device, so later calls still find BASS
                // initialized.
                if (!success && !offline)
                {
                    log.LogWarning("Failed to initialize Bass: no suitable audio device found, no audio will be played");
                    offline = true;
                    deviceIndex = 0;
                    driver = null;
                    DeviceName = null;
                    DriverName = null;
                    success = Bass.Init(0, frequency > 0 ? frequency : 44100, DeviceInitFlags.NoSpeaker, 0, 0);
                }

                if (success)
                {
                    BassInfo info;
                    Bass.GetInfo(out info);

                    log.LogDebug("Audio playback buffer length: {PlaybackBufferLength}, latency: {LatencyMS} ms, sample rate {SampleRate:N1} kHz",
                        Bass.GetConfig(ManagedBass.Configuration.PlaybackBufferLength), info.Latency, info.SampleRate / 1000.0);

                    // Try to get audio hardware config
                    if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux) && !string.IsNullOrEmpty(driver))
                    {
                        var hw = GetHwParams(driver);
                        if (hw != null)
                        {
                            log.LogDebug("Audio hardware parameters - Access {Access}, chn {Channels}, fmt {Format}, rate {SampleRate}",
                                hw.Access, hw.Channels, hw.Format, hw.Rate);

                            // Maps the ALSA sample format to bits; any format not listed gives 0.
                            int realResolution = hw.Format switch
                            {
                                "S16_LE" => 16,
                                "S24_LE" => 24,
                                "S24_3LE" => 24, // Packed
                                "S32_LE" => 32,
                                _ => 0
                            };

                            Resolution = realResolution;
                            SampleRate = hw.Rate;
                        }
                    }

                    // Loaded after every successful Bass.Init, whether online or offline.
                    flacPluginHandle = Bass.PluginLoad("bassflac");
                    // Apart from TryReinitializeDevice, this is the only place where available can
                    // become true.
                    available = !offline;

                    if (offline)
                    {
                        // No speakers are reported while offline, and the global volume is left as
                        // it was.
                        SpeakerCount = 0;
                        log.LogInformation("Audio is offline, no audio will be played");
                    }
                    else
                    {
                        // GlobalStreamVolume runs from 0 to 10000. Full scale is set here because
                        // the fields below are reset to volume 1.0, unmuted; blackout keeps it at 0.
                        Bass.Configure(ManagedBass.Configuration.GlobalStreamVolume, blackoutMute ? 0 : 10000);
                        globalMute = false;
                        globalVolume = 1.0;
                        SpeakerCount = info.SpeakerCount;
                    }

                    // Started in both cases, but the watchdog runs only online, as offline there
                    // is no device to lose.
                    Bass.Start();
                    if (!offline)
                    {
                        EnsureDeviceWatchdog();
                    }
                }
                else
                {
                    // Bass.Init failed even on the no-sound device, so everything is reported as
                    // unavailable.
                    log.LogWarning("Failed to initialize Bass: {Error}", Bass.LastError);
                    DeviceName = null;
                    DriverName = null;
                    Resolution = 0;
                    SampleRate = 0;
                    available = false;
                    SpeakerCount = 0;
                }
            }
            catch (Exception err)
            {
                // An exception anywhere in initialization leaves the manager unavailable and is
                // not rethrown.
                log.LogError(err, "Error initializing BassAudioManager: {Error}", err.Message);
                DeviceName = null;
                DriverName = null;
                Resolution = 0;
                SampleRate = 0;
                available = false;
            }
        }

        // Playback state of a channel whose output device was paused
        private const PlaybackState PausedDevice = (PlaybackState)4;

        // Reinitialize an already initialized device in place
        private const DeviceInitFlags ReinitializeDevice = (DeviceInitFlags)128;

        /// <summary>
        /// Marks the engine unavailable at once. A recovery cannot start when there are no recorded
        /// settings, audio is disabled or there is no device name. In those cases the players are
        /// stopped right away instead of waiting.
        /// </summary>
        internal void DeviceDisconnected()
        {
            available = false;

            if (!StartDeviceRecovery("BASS stopped the playing sounds on the device"))
            {
                StopAllPlayers();
            }
        }

        /// <summary>
        /// Reads 1 while unavailable, but the setter still stores the value. SetGlobalVolume
        /// applies it once the device is back, though a full InternalInitialize resets it to 1.0.
        /// </summary>
        public override double MasterVolume
        {
            get => available ? globalVolume : 1;
            set
            {
                globalVolume = value;
                SetGlobalVolume();
            }
        }

        /// <summary>
        /// Maps volume and both mutes onto BASS's 0 to 10000 scale. Example: 0.75 unmuted gives
        /// 7500, and either mute gives 0. The cast truncates, so 0.33333 gives 3333. While
        /// unavailable nothing is applied; TryReinitializeDevice calls this again when the device
        /// returns.
        /// </summary>
        private void SetGlobalVolume()
        {
            if (!available)
            {
                return;
            }

            double vol = globalVolume * ((globalMute || blackoutMute) ? 0 : 1);

            Bass.Configure(ManagedBass.Configuration.GlobalStreamVolume, (int)(vol * 10000));
        }

        public override bool MasterMute
        { 
            get => globalMute;
            set
            {
                globalMute = value;
                SetGlobalVolume();
            }
        }

        /// <summary>
        /// Changes only the applied volume; MasterVolume and MasterMute keep their values, so
        /// lifting the blackout restores the previous level.
        /// </summary>
        public override bool Blackout
        {
            get => blackoutMute;
            set
            {
                blackoutMute = value;
                SetGlobalVolume();
            }
        }

        /// <summary>
        /// Opens a decode-only stream to read duration and format, and frees it in the finally
        /// block. Prescan scans the whole file so the length is exact. Throws when the file cannot
        /// be opened or described.
        /// </summary>
        public SoundData GetDataFromSound(string filename)
        {
            log.LogDebug("Getting data from sound file {SoundFile}", filename);
            int stream = Bass.CreateStream(filename, 0, 0, BassFlags.Prescan | BassFlags.Decode);
            if (stream == 0)
            {
                throw new Exception($"Unable to open stream to get sound info: {Bass.LastError}");
            }

            try
            {
                long length = Bass.ChannelGetLength(stream);
                Milliseconds duration = Milliseconds.FromS(Bass.ChannelBytes2Seconds(stream, length));

                // Flac is the fallback: MPEG and MP4 files are only marked Encoded, and any
                // channel type not listed below keeps Flac as well.
                SoundFileFormats format_ = SoundFileFormats.Flac;
                bool isEncoded = false;

                var info = new ChannelInfo();
                if (Bass.ChannelGetInfo(stream, out info))
                {
                    log.LogDebug("Sound {Filename} is {Channels} channels, {Frequency} Hz, {Bits} bits, Channel Type {ChannelType}", filename, info.Channels, info.Frequency, info.Resolution, info.ChannelType);

                    switch (info.ChannelType)
                    {
                        case ChannelType.MP1:
                        case ChannelType.MP2:
                        case ChannelType.MP3:
                        case ChannelType.MP4:
                            isEncoded = true;
                            break;

                        case ChannelType.MF:
                        case ChannelType.FLAC:
                            format_ = SoundFileFormats.Flac;
                            break;

                        case ChannelType.AIFF:
                            format_ = SoundFileFormats.Aiff;
                            break;

                        case ChannelType.OGG:
                            format_ = SoundFileFormats.Ogg;
                            break;

                        case ChannelType.Wave:
                        case ChannelType.WavePCM:
                        case ChannelType.WaveFloat:
                            format_ = SoundFileFormats.Wav;
                            break;
                    }

                    // Calculate actual bit depth from Resolution
                    int bits = info.OriginalResolution; // May be zero
                    // When the original bit depth is unknown, it comes from the decoding sample
                    // format: 8 bits, 16 bits, or float as 32. Any other format gives 0.
                    if (bits == 0)
                    {
                        bits = info.Resolution switch
                        {
                            ManagedBass.Resolution.Byte => 8,
                            ManagedBass.Resolution.Short => 16,
                            ManagedBass.Resolution.Float => 32,
                            _ => 0
                        };
                    }

                    return new SoundData
                    {
                        Duration = duration,
                        Encoded = isEncoded,
                        Bits = bits,
                        SampleRate = info.Frequency,
                        FileFormat = format_,
                        Channels = info.Channels,
                    };
                }

                throw new Exception($"Unable to get sound info: {Bass.LastError}");
            }
            finally
            {
                Bass.StreamFree(stream);
            }
        }

        /// <summary>
        /// Decodes the whole file as float samples and folds them into peak buckets,
        /// bucketsPerSecond per second, capped at maxBucketCount in total. Throws when the file
        /// cannot be opened, described or timed.
        /// </summary>
        public WaveformPeaks GetWaveformPeaks(string filename, int bucketsPerSecond = 500, int maxBucketCount = 1048576, bool includeChannels = false)
        {
            log.LogInformation("Generating waveform peaks for {SoundFile}", filename);
            int stream = Bass.CreateStream(filename, 0, 0, BassFlags.Decode | BassFlags.Float);
            if (stream == 0)
            {
                throw new Exception($"Unable to open stream to generate waveform peaks: {Bass.LastError}");
            }

            try
            {
                ChannelInfo info;
                if (!Bass.ChannelGetInfo(stream, out info))
                {
                    throw new Exception($"Unable to get information from the input file: {Bass.LastError}");
                }

                long length = Bass.ChannelGetLength(stream);
                double durationSec = Bass.ChannelBytes2Seconds(stream, length);
                if (durationSec <= 0)
                {
                    throw new Exception($"Unable to get duration of the input file: {Bass.LastError}");
                }

                // Lowers the rate to fit the cap. Example: a 3000 s file at 500/s wants 1,500,000
                // buckets; 1048576 / 3000 gives 349/s, so 1,047,000 buckets. The rate never drops
                // below one per second.
                if (durationSec * bucketsPerSecond > maxBucketCount)
                {
                    bucketsPerSecond = Math.Max(1, (int)(maxBucketCount / durationSec));
                }

                // Ceiling counts a partial last bucket: 10.001 s at 500/s gives 5001 buckets, and
                // even a tiny file gets one.
                int bucketCount = Math.Max(1, (int)Math.Ceiling(durationSec * bucketsPerSecond));
                bool includeChannelPeaks = includeChannels && info.Channels > 1;

                var builder = new WaveformPeaksBuilder(info.Channels, info.Frequency, bucketsPerSecond, bucketCount, includeChannelPeaks);

                // ChannelGetData takes and returns byte counts, so the float length is multiplied
                // by sizeof(float) and the bytes read are divided back into samples.
                float[] sampleBuffer = new float[16_384];
                while (true)
                {
                    int bytesRead = Bass.ChannelGetData(stream, sampleBuffer, sampleBuffer.Length * sizeof(float));
                    // Stops at the end of the stream or on an error, either of which returns zero
                    // or less.
                    if (bytesRead <= 0)
                    {
                        break;
                    }

                    builder.Add(sampleBuffer.AsSpan(0, bytesRead / sizeof(float)));
                }

                var result = builder.Build();

                log.LogInformation("Generated {BucketCount} waveform peak buckets at {BucketsPerSecond}/s ({ChannelPeakCount} channel sets) for {SoundFile}",
                    bucketCount, bucketsPerSecond, result.ChannelPeaks.Length, filename);

                return result;
            }
            finally
            {
                Bass.StreamFree(stream);
            }
        }

        /// <summary>
        /// Attaches a PCM file encoder to a decode stream and pulls the stream through it. The
        /// encoder writes outputFile from the passing data, and the buffer contents are discarded.
        /// AutoFree frees the encoder together with the stream.
        /// </summary>
        public void ConvertToWAV(string inputFile, string outputFile)
        {
            log.LogInformation("Converting {InputFile} to WAV file {OutputFile}", inputFile, outputFile);

            // Open file as a stream
            int stream = Bass.CreateStream(inputFile, 0, 0, BassFlags.Decode | BassFlags.Float);
            try
            {
                ChannelInfo info;
                if (!Bass.ChannelGetInfo(stream, out info))
                {
                    throw new Exception("Unable to get information from the input file");
                }

                EncodeFlags flags = EncodeFlags.PCM | EncodeFlags.AutoFree;

                if (BassEnc.EncodeStart(stream, outputFile, flags, null, 0) == 0)
                {
                    throw new Exception($"Error starting encoding: {Bass.LastError}");
                }

                byte[] buf = new byte[16384];

                // Each ChannelGetData call feeds the encoder; the loop ends when BASS returns -1,
                // at the end of the file or on an error.
                do
                {
                    // read from stream
                } while (Bass.ChannelGetData(stream, buf, buf.Length) > -1);
            }
            finally
            {
                Bass.StreamFree(stream);
            }

            log.LogInformation("Converting to WAV done");
        }

        /// <summary>
        /// Uses the same pull loop as ConvertToWAV, with the FLAC encoder attached to the decode
        /// stream instead.
        /// </summary>
        public void ConvertToFLAC(string inputFile, string outputFile)
        {
            log.LogInformation("Converting {InputFile} to FLAC file {OutputFile}", inputFile, outputFile);

            // Open file as a stream
            int stream = Bass.CreateStream(inputFile, 0, 0, BassFlags.Decode | BassFlags.Float);
            try
            {
                ChannelInfo info;
                if (!Bass.ChannelGetInfo(stream, out info))
                {
                    throw new Exception("Unable to get information from the input file");
                }

                EncodeFlags flags = EncodeFlags.AutoFree;

                if (BassEnc_Flac.Start(stream, null, flags, outputFile) == 0)
                {
                    throw new Exception($"Error starting encoding: {Bass.LastError}");
                }

                byte[] buf = new byte[16384];

                do
                {
                    // read from stream
                } while (Bass.ChannelGetData(stream, buf, buf.Length) > -1);
            }
            finally
            {
                Bass.StreamFree(stream);
            }

            log.LogInformation("Converting to WAV done");
        }

        #region Audio device recovery

        // How long to wait for the device before the playing sounds are stopped
        private static readonly TimeSpan DeviceResumeWindow = TimeSpan.FromSeconds(5);

        // How often the device watchdog checks on the playback state
        private static readonly TimeSpan DeviceWatchdogPeriod = TimeSpan.FromSeconds(1);

        // How often to check if a lost device came back
        private static readonly TimeSpan DeviceRecoveryPollPeriod = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// Guards recoveryCancel and deviceWatchdog. It also serializes the reinitialization step
        /// of RecoverDevice with StartDeviceRecovery and StopDeviceRecovery.
        /// </summary>
        private readonly object recoveryLock = new object();

        /// <summary>
        /// Created once by EnsureDeviceWatchdog and kept across reinitializations; only
        /// StopDeviceRecovery(true), called from Dispose, releases it.
        /// </summary>
        private Timer deviceWatchdog;

        // Cancelled when the audio device recovery must stop (shutdown, or audio initialized anew)
        private CancellationTokenSource recoveryCancel;

        /// <summary>
        /// Make sure the watchdog that checks the audio device is running
        /// </summary>
        private void EnsureDeviceWatchdog()
        {
            // The null-coalescing assignment under the lock keeps a single timer across repeated
            // initializations; it first fires after one second, then every second.
            lock (recoveryLock)
            {
                deviceWatchdog ??= new Timer(_ => CheckForPausedDevice(), null, DeviceWatchdogPeriod, DeviceWatchdogPeriod);
            }
        }

        /// <summary>
        /// Detects the playing sounds having been put on the "paused device" state by bass,
        /// and starts the device recovery when they are.
        /// </summary>
        private void CheckForPausedDevice()
        {
            // Skips while offline and while a recovery runs, since StartDeviceRecovery clears
            // available; one pause thus cannot start a recovery again at each tick.
            if (!available)
            {
                return;
            }

            // Runs on a timer thread, where an unhandled exception would end the process, so
            // errors are only logged.
            try
            {
                bool pausedDevice = GetActiveSoundPlayers()
                    .OfType<BassSoundPlayer>()
                    .Any(p => p.StreamId != 0 && Bass.ChannelIsActive(p.StreamId) == PausedDevice);

                if (pausedDevice)
                {
                    StartDeviceRecovery("BASS paused the playing sounds on the device");
                }
            }
            catch (Exception err)
            {
                log.LogDebug(err, "Audio device watchdog failed: {Message}", err.Message);
            }
        }

        /// <summary>
        /// Starts to wait for the audio device to come back, and to resume the playback.
        /// </summary>
        /// <param name="reason">Why do we try to recover, for logging</param>
        /// <returns>True when a recovery waits for the device, otherwise false.</returns>
        private bool StartDeviceRecovery(string reason)
        {
            CancellationTokenSource cancel;
            InitializeSettings settings = lastInitialize;
            // No recorded settings, disabled audio, or no device name after falling back to the
            // no-sound device all mean there is no device to wait for.
            if (settings == null || settings.DisableAudio || string.IsNullOrEmpty(DeviceName))
            {
                // Audio wasn't running the usual way
                return false;
            }

            lock (recoveryLock)
            {
                // Returning true tells DeviceDisconnected not to stop the players, as the running
                // recovery takes care of them.
                if (recoveryCancel != null)
                {
                    // Already got one running
                    return true;
                }

                cancel = new CancellationTokenSource();
                recoveryCancel = cancel;
            }

            // Don't play audio for the time the device is not here
            available = false;

            // The name is captured now, so the task keeps looking for the lost device even when a
            // later initialization changes DeviceName.
            string deviceName = DeviceName;
            log.LogWarning("Audio device {DeviceName} went away ({Reason}), waiting for it to come back", deviceName, reason);
            // Not awaited: RecoverDevice catches its own exceptions and clears recoveryCancel when
            // it finishes.
            _ = Task.Run(() => RecoverDevice(deviceName, settings, cancel));
            return true;
        }

        /// <summary>
        /// Cancelling wakes RecoverDevice out of Task.Delay, and clearing the field lets a new
        /// recovery start at once. The watchdog survives unless disposeWatchdog is set.
        /// </summary>
        private void StopDeviceRecovery(bool disposeWatchdog)
        {
            lock (recoveryLock)
            {
                recoveryCancel?.Cancel();
                recoveryCancel = null;

                if (disposeWatchdog)
                {
                    deviceWatchdog?.Dispose();
                    deviceWatchdog = null;
                }
            }
        }

        /// <summary>
        /// Waits for the audio device to come back, and resumes the playback when it does.
        /// If the device doesn't come back within <see cref="DeviceResumeWindow"/> the playing
        /// sounds are stopped.
        /// </summary>
        private async Task RecoverDevice(string deviceName, InitializeSettings settings, CancellationTokenSource cancel)
        {
            // Measures the outage from the start of recovery; it is compared with
            // DeviceResumeWindow at each poll.
            Stopwatch watch = Stopwatch.StartNew();
            bool playersStopped = false;

            try
            {
                while (!cancel.IsCancellationRequested)
                {
                    await Task.Delay(DeviceRecoveryPollPeriod, cancel.Token);

                    // Example: if the device is back after 2 s, it is reinitialized in place and
                    // its streams resume. If it returns after 7 s, the sounds were already stopped
                    // at the first poll past 5 s, and the engine is initialized anew.
                    if (!playersStopped && watch.Elapsed > DeviceResumeWindow)
                    {
                        // Too long for a quick resume
                        log.LogWarning("Audio device {DeviceName} did not come back within {Window:N0} s, stopping the playing sounds",
                            deviceName, DeviceResumeWindow.TotalSeconds);
                        StopAllPlayers();
                        playersStopped = true;
                    }

                    // Matched by name, and the index listed now is used for the reinitialization.
                    var device = GetAudioDevices(false).FirstOrDefault(d => d.Name == deviceName);
                    if (device == null)
                    {
                        continue;
                    }

                    lock (recoveryLock)
                    {
                        // Checked again under the lock, because Initialize or Dispose may have
                        // cancelled this recovery while the device list was read; a cancelled
                        // recovery must not touch the engine.
                        if (cancel.IsCancellationRequested)
                        {
                            return;
                        }

                        if (!playersStopped)
                        {
                            // A failed in-place reinitialization is retried at the next poll;
                            // continue releases the lock before the next delay.
                            if (!TryReinitializeDevice(device.Index, settings, out int resumed))
                            {
                                continue;
                            }

                            log.LogInformation("Audio device {DeviceName} is back after {Elapsed:N1} s, {Resumed} sounds playing again",
                                deviceName, watch.Elapsed.TotalSeconds, resumed);
                        }
                        else
                        {
                            // The playing sounds were stopped, so initialize the whole engine again
                            double vol = globalVolume;
                            // Volume and user mute are saved because InternalInitialize resets
                            // them to 1.0 and unmuted; the blackout flag is not reset there, so it
                            // needs no saving.
                            bool mute = globalMute;

                            // Called directly, not through Initialize, so this recovery does not
                            // cancel itself; on success it also calls EnsureDeviceWatchdog, which
                            // keeps the existing timer.
                            InternalInitialize(settings.DisableAudio, settings.DeviceId, settings.Frequency, settings.HasAudioBoard);
                            if (!available)
                            {
                                log.LogDebug("Audio device {DeviceName} listed again but did not initialize, retrying", deviceName);
                                continue;
                            }

                            globalVolume = vol;
                            globalMute = mute;
                            SetGlobalVolume();

                            log.LogInformation("Audio device {DeviceName} is back after {Elapsed:N1} s (initialized again)",
                                deviceName, watch.Elapsed.TotalSeconds);
                        }

                        // Cleared only on success, so that StartDeviceRecovery can start a fresh
                        // recovery for the next outage.
                        recoveryCancel = null;
                        return;
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception err)
            {
                // Cancellation ends quietly above because whoever cancelled already cleared
                // recoveryCancel; any other error is logged here.
                log.LogError(err, "Error waiting for audio device {DeviceName}: {Message}", deviceName, err.Message);
                lock (recoveryLock)
                {
                    // Cleared only if the field still holds this recovery's source, so a newer
                    // recovery is left alone.
                    if (recoveryCancel == cancel)
                    {
                        recoveryCancel = null;
                    }
                }
            }
        }

        /// <summary>
        /// Reinitializes a resumed device in place by <see cref="Bass.Init(int, int, DeviceInitFlags, System.IntPtr, System.IntPtr)"/>
        /// so the audio engine configuration remains intact.
        /// </summary>
        /// <param name="deviceIndex">Bass audio device index</param>
        /// <param name="settings">Settings</param>
        /// <param name="resumed">Number of resumed sound players</param>
        /// <returns>True if the device was successfully reinitialized.</returns>
        private bool TryReinitializeDevice(int deviceIndex, InitializeSettings settings, out int resumed)
        {
            // Stays 0 when the reinitialization fails.
            resumed = 0;
            // Zero or less falls back to 44100 Hz, as in InternalInitialize.
            int frequency = settings.Frequency > 0 ? settings.Frequency : 44100;

            // Unlike InternalInitialize, which frees BASS, this reinitializes the already
            // initialized device in place, so the existing streams and the engine configuration
            // stay.
            if (!Bass.Init(deviceIndex, frequency, ReinitializeDevice | DeviceInitFlags.NoSpeaker, 0, 0))
            {
                log.LogDebug("Reinitializing audio device {DeviceIndex} in place failed: {Error}", deviceIndex, Bass.LastError);
                return false;
            }

            Bass.Start();

            // Resume the sound players paused by bass
            foreach (var player in GetActiveSoundPlayers().OfType<BassSoundPlayer>())
            {
                // Only players whose own status is still Playing are considered. A channel that
                // already plays is left alone, and ChannelPlay with restart false continues from
                // the current position.
                if (player.StreamId != 0 && player.PlaybackActive.Value == PlayerStatuses.Playing)
                {
                    if (Bass.ChannelIsActive(player.StreamId) != PlaybackState.Playing && !Bass.ChannelPlay(player.StreamId, false))
                    {
                        log.LogDebug("Could not resume sound player {Code}: {Error}", player.Code, Bass.LastError);
                    }
                }
            }

            // Counts how many are actually playing afterwards, for the log line in RecoverDevice.
            resumed = GetActiveSoundPlayers().OfType<BassSoundPlayer>()
                .Count(p => p.StreamId != 0 && p.PlaybackActive.Value == PlayerStatuses.Playing && Bass.ChannelIsActive(p.StreamId) == PlaybackState.Playing);

            BassInfo info;
            Bass.GetInfo(out info);
            // The speaker count is read again from the reinitialized device.
            SpeakerCount = info.SpeakerCount;

            // Set before SetGlobalVolume, which does nothing while available is false; this
            // applies any volume or mute change made during the outage.
            available = true;
            SetGlobalVolume();
            return true;
        }

        #endregion Audio device recovery
    }
}
