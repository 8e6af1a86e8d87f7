using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Turns the music state and event streams into start and stop edges for one music trigger
    /// condition. A state, band or activity condition is triggered while it holds (or, for a
    /// "left" edge, while it does not), once that has lasted the condition's duration. An event
    /// condition pulses on each matching event, or with a duration starts and stays triggered for
    /// that long after the last matching event.
    /// </summary>
    public sealed class MusicTriggerEdgeDetector
    {
        public enum EdgeResults
        {
            None,
            Start,
            Stop,
            Pulse,
        }

        private DateTimeOffset? matchSince;
        private DateTimeOffset heldUntil;
        private bool inActivityRange;

        public MusicTriggerEdgeDetector(MusicTriggerCondition condition)
        {
            Condition = condition;
        }

        public MusicTriggerCondition Condition { get; }

        public bool IsTriggered { get; private set; }

        public EdgeResults OnState(MusicState state)
        {
            if (Condition.Kind == MusicTriggerConditionKinds.Event)
            {
                // A held event ends once its duration has passed without a new matching event.
                return IsTriggered && state.Timestamp >= heldUntil ? SetTriggered(false) : EdgeResults.None;
            }

            bool holds = Matches(state);
            bool wanted = Condition.Edge == default ? holds : !holds;
            if (!wanted)
            {
                matchSince = null;
                return IsTriggered ? SetTriggered(false) : EdgeResults.None;
            }

            matchSince ??= state.Timestamp;
            if (!IsTriggered && (state.Timestamp - matchSince.Value).TotalMilliseconds >= Condition.DurationMs)
                return SetTriggered(true);
            return EdgeResults.None;
        }

        public EdgeResults OnEvent(MusicEvent ev)
        {
            if (Condition.Kind != MusicTriggerConditionKinds.Event || ev.Kind != Condition.Event)
                return EdgeResults.None;
            if (Condition.DurationMs <= 0)
                return EdgeResults.Pulse;

            heldUntil = ev.Timestamp.AddMilliseconds(Condition.DurationMs);
            return IsTriggered ? EdgeResults.None : SetTriggered(true);
        }

        private bool Matches(MusicState state)
        {
            switch (Condition.Kind)
            {
                case MusicTriggerConditionKinds.State:
                    return state.State == Condition.State;
                case MusicTriggerConditionKinds.Band:
                    return state.EnergyBand == Condition.Band;
                case MusicTriggerConditionKinds.Activity:
                    // Inside the range it takes the hysteresis margin to leave, so jitter at a
                    // threshold does not chatter.
                    double margin = inActivityRange ? MusicTriggerCondition.ActivityHysteresis : 0;
                    inActivityRange = state.Activity >= Condition.ActivityMin - margin && state.Activity <= Condition.ActivityMax + margin;
                    return inActivityRange;
                default:
                    return false;
            }
        }

        private EdgeResults SetTriggered(bool triggered)
        {
            IsTriggered = triggered;
            return triggered ? EdgeResults.Start : EdgeResults.Stop;
        }
    }
}
