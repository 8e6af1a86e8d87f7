/*
 * Web form of one visualizer view, with its photo and canvas settings, an optional board rectangle
 * and its placements and objects.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.WebModel
{
	public class VisualizerViewModel
	{
		public int VisualizerViewId { get; set; }
		public string Name { get; set; }
		public string Code { get; set; }
		public string PhotoFileName { get; set; }
		public double CanvasAspect { get; set; }
		public string BackgroundColor { get; set; }
		public double PhotoDarken { get; set; }
		public int SortOrder { get; set; }
		/// <summary>
		/// All four board values are nullable, so a view can leave the board out.
		/// </summary>
		public double? BoardX { get; set; }
		public double? BoardY { get; set; }
		public double? BoardWidth { get; set; }
		public double? BoardHeight { get; set; }
		/// <summary>
		/// Both lists start empty, so a view with no content serializes empty arrays.
		/// </summary>
		public List<VisualizerPlacementModel> Placements { get; set; } = new List<VisualizerPlacementModel>();
		public List<VisualizerObjectModel> Objects { get; set; } = new List<VisualizerObjectModel>();
	}
}
