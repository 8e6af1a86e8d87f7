namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// Version of the HTTP contract shared by a Main Unit and its Satellite Units. Bump when
/// an endpoint or a transferred type changes incompatibly.
/// </summary>
public static class LinkedUnitProtocol
{
    /// <summary>
    /// Carried as ProtocolVersion in both the register request and response, so each side can
    /// compare the other's number with its own.
    /// </summary>
    public const int Version = 1;

    /// <summary>The one mismatch wording, so both ends of the connection say the same thing.</summary>
    public static string MismatchText(string mainUnit, int mainUnitVersion, int satelliteUnitVersion)
        => $"Main Unit {mainUnit} speaks Linked Units protocol {mainUnitVersion} " +
           $"and this unit speaks {satelliteUnitVersion}; update both units to the same software version";
}
