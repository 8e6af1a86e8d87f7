using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// What a trigger, button, menu item or schedule does when it fires.
    /// </summary>
    public class TriggerActionBase
    {
        public TriggerActionTypes Type { get; set; }

        public string PlayCode { get; set; }

        public TriggerActionMode Mode { get; set; }

        public bool AfterTouchDimmer { get; set; }

        public int FadeInDurationMS { get; set; }

        public int FadeOutDurationMS { get; set; }

        public double DimmerScale { get; set; } = 1.0;

        public double Volume { get; set; } = 1.0;

        public byte Priority { get; set; }

        public int? Loop { get; set; }

        public bool RunToCompletion { get; set; }

        public int? TargetControlSurfaceId { get; set; }

        public int? TargetBankIndex { get; set; }

        public ControlValueOperation ControlValueOperation { get; set; }

        public string ControlValueSetValue { get; set; }

        public double? ControlValueStepAmount { get; set; }

        public ToggleTargetState TargetState { get; set; }

        public OutputEventOperation OutputEventOperation { get; set; } = OutputEventOperation.Trigger;

        /// <summary>The colour of a layer colour action.</summary>
        public string Color { get; set; }

        /// <summary>The flash rate of a layer strobe action.</summary>
        public double? StrobeRateHz { get; set; }

        public StrobeShapes? StrobeShape { get; set; }

        /// <summary>A flash action runs only while its key is held.</summary>
        public bool IsHeldWhilePressed => MomentaryActionRules.StopOnRelease(this);

        /// <summary>
        /// True when both actions start the same thing, so releasing one releases what the other
        /// started: same type, same play code (ignoring case) and both held while pressed.
        /// </summary>
        public bool ReleasesSameAs(TriggerActionBase? other)
            => other != null
               && Type == other.Type
               && string.Equals(PlayCode ?? string.Empty, other.PlayCode ?? string.Empty, StringComparison.OrdinalIgnoreCase)
               && IsHeldWhilePressed == other.IsHeldWhilePressed;
    }
}
