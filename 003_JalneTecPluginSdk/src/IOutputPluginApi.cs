namespace JalneTec.PluginSdk;

/// <summary>Register dynamically loaded output protocols and fixture profiles.</summary>
public interface IOutputPluginApi
{
    /// <summary>Register an output protocol implementation.</summary>
    IDisposable RegisterOutputProtocol(OutputProtocolDescriptor descriptor, IPluginOutputProtocol protocol);

    /// <summary>Register a dynamic fixture profile. Dispose removes matching dynamic profiles.</summary>
    IDisposable RegisterFixtureProfile(PluginFixtureProfileDescriptor profile);
}
