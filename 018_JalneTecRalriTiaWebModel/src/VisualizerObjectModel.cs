/*
 * Web form of one drawn visualizer object, with its shape type held as text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.WebModel
{
	public class VisualizerObjectModel
	{
		public int VisualizerObjectId { get; set; }
		/// <summary>
		/// Transform.VisualizerObject parses this ignoring case and falls back to Rect.
		/// </summary>
		public string Type { get; set; }
		public double X { get; set; }
		public double Y { get; set; }
		public double Rotation { get; set; }
		/// <summary>
		/// Dimensions are nullable, so a shape sends only the ones it uses.
		/// </summary>
		public double? Width { get; set; }
		public double? Height { get; set; }
		public double? Length { get; set; }
		public double? Radius { get; set; }
		public double? Sweep { get; set; }
		public string Color { get; set; }
		public int ZOrder { get; set; }
		public string Label { get; set; }
		public bool Locked { get; set; }
	}
}
