using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// The playback faders of a Satellite: fader moves go to the Main Unit, which runs the
    /// playbacks, and the levels read back are the ones the Main Unit last reported.
    /// </summary>
    public sealed class PlaybackFaderRemote
    {
        private readonly Func<ContinuousActionTarget, string, double, string, int, Task> forward;
        private readonly ILogger log;
        private readonly object lockObject = new();
        private PlaybackFaderStatus status = new();

        public PlaybackFaderRemote(Func<ContinuousActionTarget, string, double, string, int, Task> forward, ILogger log)
        {
            this.forward = forward;
            this.log = log;
        }

        public PlaybackFaderStatus Status
        {
            get { lock (lockObject) return status; }
        }

        public void SetStatus(PlaybackFaderStatus value)
        {
            lock (lockObject)
                status = value ?? new PlaybackFaderStatus();
        }

        public void Clear() => SetStatus(new PlaybackFaderStatus());

        /// <summary>Sends the move to the Main Unit; a failure is logged, as the next move is sent anyway.</summary>
        public async void Apply(ContinuousActionTarget target, string code, double level, string origin, int loop)
        {
            try
            {
                await forward(target, code, level, origin, loop);
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Playback fader {Target} {Code}: not passed to the Main Unit: {Message}", target, code, ex.Message);
            }
        }

        /// <summary>A running item's level, else the level held for it, else 0.</summary>
        public double? Read(string key)
        {
            var current = Status;
            return current.Levels.TryGetValue(key, out var level) ? level
                : current.Held.TryGetValue(key, out var held) ? held
                : 0d;
        }

        /// <summary>Running means the Main Unit reports a level for the item now.</summary>
        public bool IsRunning(string key) => Status.Levels.ContainsKey(key);
    }
}
