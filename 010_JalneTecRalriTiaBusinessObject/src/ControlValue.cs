using JalneTec.RalriTia.Common;

namespace JalneTec.RalriTia.BusinessObject
{
    // A plugin-advertised control that a value control tracks. The value is
    // shown as a choice list, a counter stepped by action bursts, or a
    // continuous action driven by a slider or knob.
    public class ControlValue : DataEntity, IHasCode
    {
        public int ControlValueId { get; set; }
        public string Name { get; set; }

        // The code an action trigger references.
        public string Code { get; set; }

        /// <summary>
        /// Kind selects which of the slider, choice list and counter settings below are used.
        /// </summary>
        public ControlValueKinds Kind { get; set; }

        // Which plugin and which of its advertised control ids this value belongs to.
        public string PluginName { get; set; }
        public string ControlId { get; set; }
        public string StatusControlId { get; set; }

        public bool Enabled { get; set; } = true;

        // Slider: how far each move moves the destination, 0..1 (e.g. a 5% step).
        public double StepSize { get; set; } = 0.05;

        // The continuous action fired with the new value while a slider or knob is moved.
        public ContinuousAction Drives { get; set; }
        // ChoiceList widget: the labeled values the selector cycles through.
        public IList<ControlValueChoice> Choices { get; set; } = new List<ControlValueChoice>();
        /// <summary>
        /// true: stepping past the last choice returns to the first.
        /// </summary>
        public bool WrapSelector { get; set; } = true;

        // Counter limits.
        public int CounterMin { get; set; } = 0;
        /// <summary>
        /// CounterMin and CounterMax are not checked against each other here; CounterStep of 1
        /// moves one unit per burst.
        /// </summary>
        public int CounterMax { get; set; } = 100;
        // How far each burst moves the counter.
        public int CounterStep { get; set; } = 1;
        // false: the counter stops at its limits; true: it wraps around.
        public bool CounterWrap { get; set; }

        public string MuteControlId { get; set; }

        public bool UnmuteOnLevelChange { get; set; }
        /// <summary>
        /// Display form, e.g. plugin "Mixer" with control "12" shows "Mixer #12".
        /// </summary>
        public string DescriptionText => $"{PluginName} #{ControlId}";
    }

    public class ControlValueChoice
    {
        public string Name { get; set; }
        public int Value { get; set; }
    }
}
