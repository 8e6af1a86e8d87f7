/*
 * Bundles the master dimmer, the views, the fixtures and a dimmer map keyed by integer into one
 * response. Every collection starts empty, so none is null by default.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.WebModel
{
	/// <summary>
	/// Aggregated payload for the Visualizer bootstrap GET request.
	/// </summary>
	public class VisualizerBootstrapModel
	{
		public double MasterDimmer { get; set; }
		public List<VisualizerViewModel> Views { get; set; } = new List<VisualizerViewModel>();
		public List<FixtureControlModel> Fixtures { get; set; } = new List<FixtureControlModel>();
		public Dictionary<int, double> ZoneDimmers { get; set; } = new Dictionary<int, double>();
	}
}
