using JalneTec.RalriTia.Common;

namespace JalneTec.RalriTia.Services.Discovery;

/// <summary>
/// The kind of host the unit runs on, as discovery publishes it in the <c>model</c> TXT key.
/// </summary>
public static class HostKind
{
    public static string Model => PlatformEnvironment.Current.Description;
}
