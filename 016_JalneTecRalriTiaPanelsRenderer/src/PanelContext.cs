using JalneTec.RalriTia.Panels.Renderer.Theming;
using JalneTec.RalriTia.Panels.State;
using JalneTec.RalriTia.Panels.Theming;
using Microsoft.UI.Xaml;

namespace JalneTec.RalriTia.Panels.Renderer;

/// <summary>
/// Everything a rendered panel needs: the document, its theme, live state, and the shell
/// hooks. Developer supplied per instance.
/// </summary>
public sealed class PanelContext
{
    public required PanelDocument Document { get; init; }
    public required PanelTheme Theme { get; init; }
    public required IPanelStateSource State { get; init; }
    public required PanelHardware Hardware { get; init; }
    public required IPanelAssetSource Assets { get; init; }

    /// <summary>True when hosted by the unit display (a projected console LED). Its reduced
    /// palette is already applied by the shell; the renderer itself is unchanged.</summary>
    public bool IsUnitDisplay { get; init; }

    /// <summary>Optional accelerated velocity for the knob gesture, baked into the quantized
    /// command value. A developer's rule, evaluated per turn; declining, failing, or returning
    /// null leaves turns at the exact sensitivity mapping, so panels that never provide one
    /// behave exactly as before.</summary>
    public Func<PanelKnobAcceleration>? KnobAcceleration { get; init; }

    /// <summary>The size class the document was projected to, or null when it was rendered in its
    /// authored size.</summary>
    public PanelSizeClass? SizeClass { get; init; }

    /// <summary>The operating system's Reduce transparency accessibility setting, read by the
    /// hosting shell and passed here so the shell stays the single place that reads operating
    /// system signals. When set, the Liquid Glass tier's live backdrop blur
    /// is suppressed and the static approximation takes its place. Default off, so any host that
    /// does not supply it behaves exactly as before.</summary>
    public bool ReducedTransparency { get; init; }

    // Set by the host (the render root) once it exists. Actions say what they want;
    // the host decides how to navigate, so static contexts are safe in unit tests.
    internal Action<PanelLocalAction>? Navigate { get; set; }
    /// <summary>
    /// Null until the host sets it; a binding that asks for confirmation then skips the prompt and
    /// proceeds as if confirmed.
    /// </summary>
    internal Func<PanelConfirm, Task<bool>>? Confirm { get; set; }
    internal Func<PanelSheet, Task>? Sheet { get; set; }
    internal Func<string, bool>? LayerVisible { get; set; }

    public event EventHandler? LayersChanged;

    /// <summary>
    /// With no host attached every layer reports hidden, so a context used alone never shows
    /// conditional layers.
    /// </summary>
    public bool IsLayerVisible(string layerId) => LayerVisible?.Invoke(layerId) ?? false;

    /// <summary>
    /// Does nothing until the host sets Navigate, so a context without a render root can run
    /// actions without failing.
    /// </summary>
    public void RunLocal(PanelLocalAction action) => Navigate?.Invoke(action);

    /// <summary>
    /// A tap: confirm when the binding asks to, run a local action when there is one, otherwise
    /// send the tap to the live provider.
    /// </summary>
    public async Task TapAsync(PanelWidget record)
    {
        var binding = record.Binding;

        // A declined confirmation stops the tap entirely: neither the local action nor the
        // provider invocation runs.
        if (binding?.Confirm is { Kind: PanelConfirmKind.Ask } confirm
            && Confirm is not null
            && !await Confirm(confirm))
        {
            return;
        }

        // A local action takes the place of the provider: a binding with one never reaches
        // State.InvokeAsync for a tap.
        if (binding?.Local is { } local)
        {
            Navigate?.Invoke(local);
            return;
        }

        await State.InvokeAsync(record.Id, PanelInvocation.Tap);
    }

    /// <summary>The custom sheet surface.</summary>
    public Task ShowSheetAsync(PanelSheet sheet) => Sheet?.Invoke(sheet) ?? Task.CompletedTask;

    /// <summary>
    /// Internal so only the renderer signals layer changes; subscribers run synchronously on the
    /// caller's thread.
    /// </summary>
    internal void RaiseLayersChanged() => LayersChanged?.Invoke(this, EventArgs.Empty);

    /// <summary>
    /// Resolve the effect set for the current projected size and hardware
    /// and apply the per document theme opt outs. Called by the render root on first render and
    /// on every resize.
    /// </summary>
    internal void UpdateEffects(double viewportWidth, double viewportHeight)
    {
        // Per document opt outs: the style.shadows and style.glow tokens switch off any tier
        // effect that provides them.
        var shadowsAllowed = !Theme.Has("style.shadows") || Theme.Bool("style.shadows");
        // A missing token allows the effect; only a present token that reads false switches it
        // off.
        var glowAllowed = !Theme.Has("style.glow") || Theme.Bool("style.glow");
        var resolved = PanelEffectGate.Resolve(
            Hardware.Class, viewportWidth, viewportHeight, Hardware.EffectsFast,
            shadowsAllowed, glowAllowed);

        // The developer may force the shadow tier. The map's effective
        // size is only known here, after projection, which is why this is applied here
        // and not when the configuration is read.
        if (Hardware.ShadowOverride is { } mode)
        {
            // The override replaces only the shadow tier and runs after the gate, so it also wins
            // over a style.shadows opt out.
            resolved = resolved with { Shadows = mode };
        }

        // The host's Reduce transparency signal: suppress the live backdrop
        // blur so only the static approximation stands. Gated once here, at the effect resolver,
        // so the setting flows uniformly to every surface that reads the live blur flag.
        Effects = ReducedTransparency
            ? resolved with { LiveBlur = false }
            : resolved;
    }

    /// <summary>The styling effect set currently applied. Surfaces that read
    /// <see cref="PanelEffectSet.LiveBlur"/> use the static approximation when it is false.</summary>
    public PanelEffectSet Effects { get; internal set; } = PanelEffectSet.None;

    /// <summary>
    /// How many device pixels one rendered pixel covers, as reported by the host.
    /// The render root reads this rather than resolving the display itself, so panel
    /// rendering stays independent of how a host computes it; a host that does not supply one is
    /// treated as not dense, which is the behaviour it had before the property existed.
    /// </summary>
    public double PixelRatio { get; internal set; } = 1;
}
