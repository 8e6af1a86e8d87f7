namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// Modifier that attaches at most one Effect to a fixture and scales that Effect's output by
/// Dimmer.
/// </summary>
public class EffectModifier : BaseModifier
{
    /// <summary>
    /// The single Effect driving this fixture, or null if no Effect is attached.
    /// </summary>
    public int? EffectId { get; set; }

    /// <summary>Dimmer 0..1 scaling the effect output.</summary>
    public double Dimmer { get; set; } = 1;

    /// <summary>
    /// Reset detaches the Effect but leaves Dimmer at its current value.
    /// </summary>
    public override void Reset()
    {
        EffectId = null;
        // Raised with "*" so that listeners treat every property as changed.
        RaiseValueChanged("*");
    }
}
