namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// One output a routed universe feeds. The routing status does not fill it yet, so it carries
/// nothing.
/// </summary>
public class RoutingOutputModel
{
}
