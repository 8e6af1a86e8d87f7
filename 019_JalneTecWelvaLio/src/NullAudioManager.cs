/*
 * Implements the audio manager with no audio output. Initialize marks it unavailable, LoadSound
 * returns no player, master volume and mute are fixed, and analysis never starts. The analysis
 * streams are empty. GetDataFromSound, GetWaveformPeaks and the two conversion methods throw
 * NotImplementedException. Playback devices come from the base class and record devices are an
 * empty list.
 */
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;

namespace JalneTec.WelvaLio
{
	/// <summary>
	/// Audio manager used when no audio is available; plays nothing and analyses nothing.
	/// </summary>
	public class NullAudioManager : BaseAudioManager, IAudioManager
	{
		private readonly ILoggerFactory loggerFactory;

		public double AnalysisSensitivity { get; set; } = 0.5;
		public double AnalysisInputGain { get; set; } = 1.0;

		public NullAudioManager( ILoggerFactory loggerFactory ) : base( loggerFactory.CreateLogger<NullAudioManager>() )
		{
			this.loggerFactory = loggerFactory;
		}

		/// <summary>
		/// Returns null whatever the arguments, so any caller must handle a missing player.
		/// </summary>
		public override ISoundPlayer LoadSound( string fullSoundFilename, int? internalSoundId, string code, string name, double initialVolume, Milliseconds syncItemOffset, double volumeAdjustment = 1, Speakers speakers = 0, int? syncItemLoop = null, Milliseconds? inPoint = null, Milliseconds? outPoint = null, Milliseconds? maxDuration = null, bool restartAtNewInstance = false, AudioRouting? routing = null)
		{
			return null;
		}

		public override void Initialize( bool disableAudio, string deviceId, int frequency, bool hasAudioBoard )
		{
			log.LogInformation( "Initializing NullAudioManager" );
			// Cleared regardless of disableAudio, deviceId or any other argument.
			available = false;
		}

		/// <summary>
		/// Throws on every call, as do GetWaveformPeaks, ConvertToWAV and ConvertToFLAC below.
		/// </summary>
		public SoundData GetDataFromSound( string filename )
		{
			throw new NotImplementedException();
		}

		public WaveformPeaks GetWaveformPeaks( string filename, int bucketsPerSecond = 500, int maxBucketCount = 1048576, bool includeChannels = false )
		{
			throw new NotImplementedException();
		}

		public void ConvertToWAV( string inputFile, string outputFile )
		{
			throw new NotImplementedException();
		}

		public void ConvertToFLAC( string inputFile, string outputFile )
		{
			throw new NotImplementedException();
		}

		public override IList<AudioDevice> GetAudioDevices( bool includeDefault )
		{
			return base.GetAudioDevices( includeDefault );
		}

		/// <summary>
		/// The setter discards its value, so reading back after a set still gives 1.0. MasterMute
		/// likewise stays false.
		/// </summary>
		public override double MasterVolume { get { return 1.0; } set { } }
		public override bool MasterMute { get { return false; } set { } }
		/// <summary>
		/// Unlike the two properties above, Blackout is an auto-property, so a value that is set is
		/// kept and read back.
		/// </summary>
		public override bool Blackout { get; set; }

		public IList<AudioDevice> GetRecordDevices()
		{
			return new List<AudioDevice>();
		}

		/// <summary>
		/// Returns false for any source and device, so AnalysisRunning stays false and
		/// AnalysisState stays Stopped.
		/// </summary>
		public bool StartAnalysis( AudioAnalysisSources source, String? recordDeviceId = null )
		{
			return false;
		}

		public void StopAnalysis()
		{
		}

		public bool AnalysisRunning { get { return false; } }
		public AudioAnalysisStates AnalysisState { get { return AudioAnalysisStates.Stopped; } }
		public string? AnalysisError { get { return null; } }
		/// <summary>
		/// Observable.Empty completes on subscription without emitting, so subscribers get only the
		/// completion.
		/// </summary>
		public IObservable<AudioAnalysisFrame> AnalysisFrames { get { return System.Reactive.Linq.Observable.Empty<AudioAnalysisFrame>(); } }
		public IObservable<AudioBeat> AnalysisBeats { get { return System.Reactive.Linq.Observable.Empty<AudioBeat>(); } }
		public System.Threading.Tasks.Task<AudioInputCapture?> CaptureAnalysisInput( double seconds, System.Threading.CancellationToken cancellationToken = default )
		{
			// Returns an already completed task, so awaiting it does not wait the given seconds
			// and does not check the token.
			return System.Threading.Tasks.Task.FromResult<AudioInputCapture?>( null );
		}
	}
}
