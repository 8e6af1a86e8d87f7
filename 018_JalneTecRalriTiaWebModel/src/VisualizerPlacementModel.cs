/*
 * Web form of one fixture placed on a visualizer view, with its overlay kind held as text.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.WebModel
{
	public class VisualizerPlacementModel
	{
		public int VisualizerPlacementId { get; set; }
		public int FixtureInstanceId { get; set; }
		public string FixtureCode { get; set; }
		public int? CopyIndex { get; set; }
		/// <summary>
		/// Unrecognized text, null and Unknown all become Icon when converted back.
		/// </summary>
		public string OverlayKind { get; set; }
		public double X { get; set; }
		public double Y { get; set; }
		public double? X2 { get; set; }
		public double? Y2 { get; set; }
		public double Rotation { get; set; }
		public double? ConeLength { get; set; }
		public double? ConeSpread { get; set; }
		/// <summary>
		/// Defaults to 1.0, so an icon is drawn at normal scale unless the client sends a scale.
		/// </summary>
		public double IconScale { get; set; } = 1.0;
	}
}
