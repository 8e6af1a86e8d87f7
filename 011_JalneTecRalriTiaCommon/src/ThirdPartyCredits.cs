using System.Collections.Generic;

namespace JalneTec.RalriTia.Common;

/// <summary>
/// A third-party protocol, library, or technology credit displayed in the About dialog.
/// </summary>
/// <param name="Name">The protocol or technology name.</param>
/// <param name="Credit">The copyright / designer credit text.</param>
public record ThirdPartyCredit(string Name, string Credit);

/// <summary>
/// The central registry of third-party credits shown in the client About dialog.
/// </summary>
public static class ThirdPartyCredits
{
    /// <summary>
    /// Protocols and technologies supported by the application.
    /// </summary>
    public static IReadOnlyList<ThirdPartyCredit> Protocols { get; } =
    [
        new ThirdPartyCredit("Art-Net", "Art-Net™ Designed by and Copyright Artistic Licence"),
        new ThirdPartyCredit("Sig-Net", "Sig-Net® Designed by and Copyright Singularity (UK) Ltd."),
    ];
}
