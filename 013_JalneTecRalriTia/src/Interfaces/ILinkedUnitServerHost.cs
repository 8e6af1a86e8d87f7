namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Interface for the linked unit server host that manages satellite unit connections.
/// </summary>
public interface ILinkedUnitServerHost
{
    /// <summary>
    /// Starts the linked unit server to accept satellite connections.
    /// </summary>
    Task<bool> StartServer();
    
    /// <summary>
    /// Gets whether the server is currently running.
    /// </summary>
    bool IsServerRunning { get; }
    
    /// <summary>
    /// Broadcasts current state to all connected satellite clients.
    /// </summary>
    Task SendCurrentStateToConnectedClients();
    
    /// <summary>
    /// Sends digital output control to a specific satellite unit.
    /// </summary>
    /// <param name="satelliteUnitApiId">The API ID of the satellite unit.</param>
    /// <param name="port">The digital output port to control.</param>
    /// <param name="on">True to turn on, false to turn off.</param>
    Task SendDigitalOutput(int satelliteUnitApiId, int port, bool on);

    /// <summary>
    /// Sends a <see cref="OperationSendShowPanelRemote"/> operation to one satellite
    /// asking it to play the named show-screen interface ad-hoc and
    /// optionally pin a target <c>InterfacePage.ID</c>. Returns <c>true</c>
    /// iff the satellite accepted the operation (a connection exists –
    /// real fleet members and debug-banner browser connections both
    /// qualify). Used by WebGUI satellite page codes
    /// (<c>SATELLITE.&lt;sIN&gt;.&lt;showCode&gt;</c>) so an operator
    /// can flip a specific satellite to a panel for testing.
    /// </summary>
    Task<bool> SendShowPanel(int satelliteUnitApiId, string panelCode, string pageId);
} // interface ILinkedUnitServerHost
