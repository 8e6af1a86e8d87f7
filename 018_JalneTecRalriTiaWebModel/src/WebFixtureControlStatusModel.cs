/*
 * Status snapshot of fixture control, with a list of per-fixture items plus the active ambient
 * preset codes, the master dimmer and the zone dimmers.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.WebModel
{
	public class WebFixtureControlStatusModel
	{
		public List<FixtureControlStatusItem> Fixtures { get; set; } = new List<FixtureControlStatusItem>();
		public List<string> ActiveAmbientPresetCodes { get; set; } = new List<string>();
		/// <summary>
		/// Starts at 1.0 here, whereas the master dimmer in VisualizerBootstrapModel has no
		/// initializer and so starts at 0.
		/// </summary>
		public double MasterDimmer { get; set; } = 1.0;
		public Dictionary<int, double> ZoneDimmers { get; set; } = new Dictionary<int, double>();
	}

	/// <summary>
	/// Per-fixture status. For each of the modifier, intensity, colour, custom and effect aspects
	/// it holds a pair of texts: what controls the aspect and which preset code applies.
	/// </summary>
	public class FixtureControlStatusItem
	{
		public int FixtureInstanceId { get; set; }
		public List<FixtureModifierModel> Modifiers { get; set; } = new List<FixtureModifierModel>();
		public string ModifierControlledBy { get; set; }
		public string ModifierPresetCode { get; set; }
		public string IntensityControlledBy { get; set; }
		public string IntensityPresetCode { get; set; }
		public string ColorControlledBy { get; set; }
		public string ColorPresetCode { get; set; }
		public string CustomControlledBy { get; set; }
		public string CustomPresetCode { get; set; }
		public string EffectControlledBy { get; set; }
		public string EffectPresetCode { get; set; }

		/// <summary>
		/// Unlike Modifiers this has no initializer, so it is null unless it is set.
		/// </summary>
		public List<MultiFixtureFunctionModel> MultiFunctions { get; set; }
		public int? SelectedEffectId { get; set; }
		public double EffectDimmer { get; set; }
	}
}
