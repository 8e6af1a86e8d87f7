namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The kind of client an API key belongs to.</summary>
    public enum ApiTypes
    {
        Unknown,
        ControlPanelV1,
        Integration,
        LinkedUnit,
        McpReadOnly,
        Partner,
        REMOTECONTROL,
        Satellite,
        SatelliteUnit,
        SatelliteUnitV1,
        SelfServer,
        WEB
    }
}
