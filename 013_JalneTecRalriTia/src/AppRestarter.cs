using System.Diagnostics;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia;

/// <summary>
/// Restarts the program. Under a service manager (snap, BalenaOS) ending the process is enough,
/// as the manager starts it again; otherwise a new instance is started with the same arguments and
/// JALNETEC_RESTART_WAIT_PID set, so it waits for this one to exit before taking the
/// single-instance lock. This instance then shuts down in the ordinary way.
/// </summary>
public class AppRestarter
{
    private readonly ILogger<AppRestarter> log;
    private readonly ILifetimeControl lifetimeControl;

    public AppRestarter(ILogger<AppRestarter> log, ILifetimeControl lifetimeControl)
    {
        this.log = log;
        this.lifetimeControl = lifetimeControl;
    }

    public Task Restart(string reason)
    {
        log.LogWarning("Restarting: {Reason}", reason);
        var deployment = PlatformEnvironment.Current.Deployment;
        if (deployment != DeploymentEnvironment.Snap && deployment != DeploymentEnvironment.BalenaOS)
        {
            var start = new ProcessStartInfo(Environment.ProcessPath!) { UseShellExecute = false };
            var args = Environment.GetCommandLineArgs();
            // Under the dotnet host the first argument is the program's own assembly, which the
            // host needs again; for an apphost it is the executable itself.
            bool hosted = !string.Equals(Path.GetFileNameWithoutExtension(Environment.ProcessPath), Path.GetFileNameWithoutExtension(args[0]), StringComparison.OrdinalIgnoreCase);
            foreach (var arg in hosted ? args : args.Skip(1))
                start.ArgumentList.Add(arg);
            start.Environment["JALNETEC_RESTART_WAIT_PID"] = Environment.ProcessId.ToString();
            Process.Start(start)?.Dispose();
        }

        lifetimeControl.Shutdown(reason);
        return Task.CompletedTask;
    }
}
