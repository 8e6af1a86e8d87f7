namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// Names shared between a Main Unit and its Satellites.
/// </summary>
public static class CommonConstants
{
    /// <summary>
    /// The master name of a control surface that the Main Unit runs; a Satellite does not start it.
    /// </summary>
    public const string MASTER_SURFACE_NAME = "MASTER";
}
