namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>Where a recorded activity came from.</summary>
    public enum ActivitySources
    {
        Local,
        Integration,
        Mcp,
        McpApi,
        Plugin
    }
}
