using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Resolves the hardware board whose defaults drive both screen-burn-in protection
/// and the forced status-only display.
///
/// We use the reported board directly rather than decoding board + panel size into
/// a screen type, so an unrecognised combination can't keep burn-in protection off.
/// </summary>
public static class NetworkOnlyDisplay
{
    /// <summary>The Route name of the status page; kept in one place so navigation
    /// and redirection agree.</summary>
    public const string StatusRoute = "Status";

    /// <summary>True when screen-burn-in protection is on: network-only boards or Balena.</summary>
    public static bool UseBurnInProtection(IIoManager ioManager) =>
        IsNetworkOnlyBoard(ioManager) || PlatformEnvironment.Current.IsBalena;

    /// <summary>True only when this is a network-only board.</summary>
    public static bool IsNetworkOnlyBoard(IIoManager ioManager) =>
        GetBoard(ioManager.HardwareBoard).IsNetworkOnly();

    /// <summary>
    /// True when the network-only board (or the hidden StatusDisplayOnly dev flag)
    /// forces the status display.
    /// </summary>
    public static bool IsActive(IIoManager ioManager, IConfigManager configManager) =>
        IsNetworkOnlyBoard(ioManager) || (configManager.CurrentHostConfig?.StatusDisplayOnly ?? false);

    /// <summary>
    /// The board to use for defaults: the reported board, returned directly.
    /// </summary>
    public static HardwareBoardTypes GetBoard(HardwareBoardTypes reportedBoard) => reportedBoard;
}
