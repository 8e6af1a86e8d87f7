namespace Haukcode.SigNet;

/// <summary>
/// Descriptor of one data endpoint in a device's endpoint table.
/// </summary>
public sealed record SigNetEndpointInfo
{
    public ushort Universe { get; init; }

    /// <summary>Human-readable name; a router falls back to "Universe {number}" for endpoints it synthesizes.</summary>
    public string Label { get; init; }

    /// <summary>Defaults to ConsumeLevel.</summary>
    public EndpointCapabilities Capabilities { get; init; } = EndpointCapabilities.ConsumeLevel;

    /// <summary>
    /// The input default is 4 merge sources. Output() sets this to 0.
    /// </summary>
    public ushort MaxMergeSources { get; init; } = 4;

    public EndpointDirection Direction { get; init; } = EndpointDirection.Consumer;

    /// <summary>
    /// Applies to both inputs and outputs unless overridden.
    /// </summary>
    public byte RefreshCapability { get; init; } = 44;

    public byte FailoverMode { get; init; }

    public ushort FailoverScene { get; init; }

    /// <summary>Whether this descriptor names a level producer (EndpointDirection.Supplier).</summary>
    public bool IsOutput => Direction == EndpointDirection.Supplier;

    public SigNetEndpointInfo(ushort universe, string label)
    {
        Universe = universe;
        Label = label;
    }

    /// <summary>Consumer-side endpoint that receives level data from suppliers.</summary>
    public static SigNetEndpointInfo Input(ushort universe, string label) => new(universe, label);

    /// <summary>Supplier-side endpoint that publishes one universe on 239.254.0.N.</summary>
    public static SigNetEndpointInfo Output(ushort universe, string label)
        => new(universe, label)
        {
            Capabilities = EndpointCapabilities.SupplyLevel,
            Direction = EndpointDirection.Supplier,
            MaxMergeSources = 0,
        };
}
