using System.Collections.Generic;

namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// A persisted effect instance: which generator to run, the user's parameter overrides, and the
/// colors it runs against. <c>code</c> is the unique identifier;
/// <c>generator</c> is an <see cref="EffectGenerator.GeneratorType"/>.
/// </summary>
public class Effect : DataEntity, IHasCode
{
    /// <summary>Database surrogate id; unique.</summary>
    public int EffectId { get; set; }

    /// <summary>Unique code of the effect.</summary>
    public string Code { get; set; } = null!;

    /// <summary>Display name.</summary>
    public string Name { get; set; } = null!;

    /// <summary>Which generator runs this effect.</summary>
    public EffectGenerator.GeneratorType Generator { get; set; }

    /// <summary>Code of the palette used by this effect.</summary>
    public string? PaletteCode { get; set; }

    /// <summary>
    /// Flat per-effect color list, in position order.
    /// </summary>
    public List<string> Colors { get; set; } = new();

    /// <summary>
    /// Parameter overrides keyed by the generator's param key (e.g. "rainbow_scale"), stored as doubles.
    /// </summary>
    public Dictionary<string, double> Parameters { get; set; } = new();
}
