/*
 * Converts visualizer placements, visualizer objects and zones between their storage entities and
 * their web models, in both directions. Each method fills the target it is given, or a new one
 * when none is passed, by copying fields one at a time, and returns that target, so a caller can
 * update an existing entity in place. Enums go out as upper-case names and come back through
 * case-insensitive parsing with a fallback value, so the text the web side receives parses again
 * on the way back. Every method reads source without a null check.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Storage;

namespace JalneTec.RalriTia.WebModel
{
	public static partial class Transform
	{
		public static VisualizerPlacementModel VisualizerPlacementToWeb(VisualizerPlacement source, VisualizerPlacementModel target = null)
		{
			if (target == null) target = new VisualizerPlacementModel();
			target.VisualizerPlacementId = source.VisualizerPlacementId;
			target.FixtureInstanceId = source.FixtureInstanceId;
			target.FixtureCode = source.FixtureCode;
			target.CopyIndex = source.CopyIndex;
			// The enum name is upper-cased, so Icon is sent as "ICON"; VisualizerPlacement parses
			// it back ignoring case.
			target.OverlayKind = source.OverlayKind.ToString().ToUpper();
			target.X = source.X;
			target.Y = source.Y;
			target.X2 = source.X2;
			target.Y2 = source.Y2;
			target.Rotation = source.Rotation;
			target.ConeLength = source.ConeLength;
			target.ConeSpread = source.ConeSpread;
			target.IconScale = source.IconScale;
			return target;
		}

		public static VisualizerPlacement VisualizerPlacement(VisualizerPlacementModel source, VisualizerPlacement target = null)
		{
			if (target == null) target = new VisualizerPlacement();
			target.VisualizerPlacementId = source.VisualizerPlacementId;
			target.FixtureInstanceId = source.FixtureInstanceId;
			// A null code from the web is stored as an empty string rather than null.
			target.FixtureCode = source.FixtureCode ?? string.Empty;
			target.CopyIndex = source.CopyIndex;
			VisualizerOverlayKinds kind;
			// Text that fails to parse, a null value or Unknown all become Icon, so Unknown is never
			// stored from the web form.
			if (System.Enum.TryParse(source.OverlayKind, ignoreCase: true, out kind) && kind != VisualizerOverlayKinds.Unknown)
			{
				target.OverlayKind = kind;
			}
			else target.OverlayKind = VisualizerOverlayKinds.Icon;
			target.X = source.X;
			target.Y = source.Y;
			target.X2 = source.X2;
			target.Y2 = source.Y2;
			target.Rotation = source.Rotation;
			target.ConeLength = source.ConeLength;
			target.ConeSpread = source.ConeSpread;
			target.IconScale = source.IconScale;
			return target;
		}

		public static VisualizerObjectModel VisualizerObjectToWeb(VisualizerObject source, VisualizerObjectModel target = null)
		{
			if (target == null) target = new VisualizerObjectModel();
			target.VisualizerObjectId = source.VisualizerObjectId;
			// Same upper-case naming as OverlayKind, so the reverse parse in VisualizerObject
			// accepts it.
			target.Type = source.Type.ToString().ToUpper();
			target.X = source.X;
			target.Y = source.Y;
			target.Rotation = source.Rotation;
			target.Width = source.Width;
			target.Height = source.Height;
			target.Length = source.Length;
			target.Radius = source.Radius;
			target.Sweep = source.Sweep;
			target.Color = source.Color;
			target.ZOrder = source.ZOrder;
			target.Label = source.Label;
			target.Locked = source.Locked;
			return target;
		}

		public static VisualizerObject VisualizerObject(VisualizerObjectModel source, VisualizerObject target = null)
		{
			if (target == null) target = new VisualizerObject();
			target.VisualizerObjectId = source.VisualizerObjectId;
			VisualizerObjectTypes parsed;
			// Text that fails to parse, including null, falls back to Rect.
			if (System.Enum.TryParse(source.Type, ignoreCase: true, out parsed)) target.Type = parsed;
			else target.Type = VisualizerObjectTypes.Rect;
			target.X = source.X;
			target.Y = source.Y;
			target.Rotation = source.Rotation;
			target.Width = source.Width;
			target.Height = source.Height;
			target.Length = source.Length;
			target.Radius = source.Radius;
			target.Sweep = source.Sweep;
			// An empty colour from the web is stored as null, so blank input and a missing value
			// end up the same.
			target.Color = string.IsNullOrEmpty(source.Color) ? null : source.Color;
			target.ZOrder = source.ZOrder;
			target.Label = source.Label;
			target.Locked = source.Locked;
			return target;
		}

		/// <summary>
		/// Only id, name and code are copied to the web model.
		/// </summary>
		public static ZoneModel ZoneToWeb(System.TimeZoneInfo timeZoneInfo, Zone source, ZoneModel target = null)
		{
			if (target == null) target = new ZoneModel();
			target.ZoneId = source.ZoneId;
			target.Name = source.Name;
			target.Code = source.Code;
			return target;
		}

		public static Zone Zone(ZoneModel source, Zone target = null)
		{
			// ZoneId is not copied from the model, so an existing target keeps its id and a new
			// Zone keeps the default.
			if (target == null) target = new Zone();
			target.Name = source.Name;
			target.Code = source.Code;
			return target;
		}
	}
}
