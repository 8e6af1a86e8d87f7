namespace JalneTec.RalriTia.Panels.Theming;

/// <summary>
/// What the materialized mask actually depends on: the quantized shadow, and the
/// core size.  The per-edge margins and sigma are functions of the preset alone,
/// so they are not duplicated here.
/// </summary>
public readonly record struct PanelShadowBitmapKey(PanelShadowKey Shadow, int CoreWidth, int CoreHeight)
{
	/// <summary>Bitmap identity of one preset applied to a card of this size.</summary>
	public static PanelShadowBitmapKey For(PanelShadowKey shadow, PanelShadowPatch patch, int cardWidth, int cardHeight)
		=> new(shadow, patch.CoreFor(cardWidth), patch.CoreFor(cardHeight));
}
