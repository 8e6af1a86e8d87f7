/*
 * Web form of one trigger action. The common playback fields come first, followed by groups of
 * fields read only for particular action kinds. Operation, mode and state values are upper-case
 * text defaults, not enums.
 */
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.WebModel
{
	public class TriggerActionModel
	{
		public int TriggerActionId { get; set; }
		public string Type { get; set; }
		public string Mode { get; set; } = "NORMAL";
		public string PlayCode { get; set; }
		public bool AfterTouchDimmer { get; set; }
		/// <summary>
		/// Scales default to 1.0, so a new action starts at full dimmer and full volume.
		/// </summary>
		public double DimmerScale { get; set; } = 1.0;
		public double Volume { get; set; } = 1.0;
		public int FadeInDurationMS { get; set; }
		public int FadeOutDurationMS { get; set; }
		/// <summary>
		/// Null leaves the loop count unset, which is different from zero.
		/// </summary>
		public int? Loop { get; set; }
		/// <summary>
		/// Starts at 100 when the client does not send a priority.
		/// </summary>
		public byte Priority { get; set; } = 100;
		public bool RunToCompletion { get; set; }

		// ControlValue
		public int? TargetControlSurfaceId { get; set; }
		public int? TargetBankIndex { get; set; }
		public string ControlValueOperation { get; set; } = "SET";
		public string ControlValueSetValue { get; set; }
		public double? ControlValueStepAmount { get; set; }

		// ToggleState
		public string TargetState { get; set; } = "TOGGLE";

		// SetColor
		public string Color { get; set; }

		// Strobe
		public double? StrobeRateHz { get; set; }
		public string StrobeShape { get; set; }

		// OutputEvent
		public string OutputEventOperation { get; set; } = "PULSE";
	}
}
