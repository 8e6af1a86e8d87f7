using System;
using System.IO;
using System.Net;
using System.Reactive.Concurrency;
using System.Runtime.Loader;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Panels;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.Services.Discovery;
using JalneTec.RalriTia.Services.Generated;
using JalneTec.RalriTia.Services.LinkedUnits;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.Vnc;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Serilog;
using Serilog.Events;

namespace JalneTec.RalriTia;

/// <summary>
/// Starts the server without a screen: the web API, the output engine and every service, in one
/// process. The data folder is RALRITIA_DATA_FOLDER (or --data-folder), the web server listens where
/// the urls setting says (--urls, ASPNETCORE_URLS), else on the configured LocalHttpPort and
/// LocalHttpsPort of 127.0.0.1.
/// </summary>
public class Program
{
    private static HeadlessLifetime lifetime;

    public static async Task<int> Main(string[] args)
    {
        AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
        Console.CancelKeyPress += OnCancelKeyPress;
        AssemblyLoadContext.Default.Unloading += OnUnloading;

        int dataFolderArg = Array.IndexOf(args, "--data-folder");
        if (dataFolderArg >= 0 && dataFolderArg + 1 < args.Length)
            Environment.SetEnvironmentVariable(ApplicationPaths.DataFolderVariable, Path.GetFullPath(args[dataFolderArg + 1]));

        try
        {
            await Startup.Start();
        }
        catch (InvalidOperationException ex)
        {
            // Another instance holds the single-instance lock.
            Startup.FailFast(ex.Message);
        }

        Log.Logger = new LoggerConfiguration()
            .MinimumLevel.Debug()
            .MinimumLevel.Override("Microsoft", LogEventLevel.Warning)
            .MinimumLevel.Override("Microsoft.Hosting.Lifetime", LogEventLevel.Information)
            .MinimumLevel.Override("System", LogEventLevel.Warning)
            .Enrich.FromLogContext()
            .Enrich.With(StartupService.BalenaInfoEnricherInstance, StartupService.DebugLogEnricherInstance)
            .WriteTo.Console()
            .WriteTo.File(Path.Combine(Path.GetTempPath(), "RalriTiaLogs", "RalriTia-.log"), rollingInterval: RollingInterval.Day)
            .CreateLogger();

        IHost host = null;
        try
        {
            host = CreateHostBuilder(args).Build();

            lifetime = host.Services.GetRequiredService<HeadlessLifetime>();
            lifetime.SetRunningState(ILifetimeControl.RunningStates.Starting);
            await host.StartAsync();

            lifetime.SetRunningState(ILifetimeControl.RunningStates.Running);
            lifetime.SetReadyState();
            host.Services.GetRequiredService<IIoManager>().SystemReady();

            await host.WaitForShutdownAsync();
            lifetime.Shutdown("host stopped");
            if (!lifetime.WaitForShutdownEvent(TimeSpan.FromSeconds(30)))
                Console.WriteLine("The shutdown sequence did not finish within 30 s");
            return 0;
        }
        catch (Exception ex)
        {
            LogFatalException("Host terminated unexpectedly", ex);
            return 1;
        }
        finally
        {
            Log.CloseAndFlush();
            host?.Dispose();
        }
    }

    /// <summary>
    /// The host: the services of the unit, Serilog for the framework's logs, and the web server with
    /// WebStartup, listening where the urls setting says or on the configured ports of 127.0.0.1.
    /// </summary>
    public static IHostBuilder CreateHostBuilder(string[] args) =>
        Host.CreateDefaultBuilder(args)
            .UseContentRoot(AppContext.BaseDirectory)
            .UseSerilog()
            .ConfigureServices(RegisterServices)
            .ConfigureWebHostDefaults(web => web
                .UseStartup<WebStartup>()
                .ConfigureKestrel((context, options) =>
                {
                    var certificate = ConfigManager.LoadOrCreateSystemCertificate();
                    if (certificate != null)
                        options.ConfigureHttpsDefaults(https => https.ServerCertificate = certificate);
                    if (!string.IsNullOrEmpty(context.Configuration[WebHostDefaults.ServerUrlsKey]))
                        return;

                    var (httpPort, httpsPort) = ConfigManager.GetConfiguredWebServerPorts();
                    options.Listen(IPAddress.Loopback, httpPort);
                    if (certificate != null)
                        options.Listen(IPAddress.Loopback, httpsPort, listen => listen.UseHttps(certificate));
                }));

    /// <summary>
    /// Every service of the unit: each interface to the class that implements it, the classes
    /// resolved by name, and the hosted services, StartupService first so that the configuration,
    /// the database and the outputs are ready before the others and the web server start.
    /// </summary>
    private static void RegisterServices(IServiceCollection services)
    {
        services.AddSingleton<HeadlessLifetime>();
        services.AddSingleton<ILifetimeControl>(sp => sp.GetRequiredService<HeadlessLifetime>());
        services.AddSingleton<AppRestarter>();

        // Output engine
        services.AddSingleton<IMasterClock, MasterClock>();
        services.AddSingleton<IHighAccuracyTimer>(_ => new HighAccuracyTimer("OUTPUT", new Milliseconds(25)));
        services.AddSingleton<IHighAccuracyTimer>(_ => new HighAccuracyTimer("SCHEDULE", new Milliseconds(5), runOnDemand: true));
        services.AddSingleton<IAudioManager, BassAudioManager>();
        services.AddSingleton<IOutputManager, OutputManager>();
        services.AddSingleton<PortOperationManager>();
        services.AddSingleton<IRecordManager, RecordManager>();
        services.AddSingleton<IScheduler>(_ => new EventLoopScheduler());

        // Configuration, data and hardware
        services.AddSingleton<WebServiceClient>();
        services.AddSingleton<IConfigManager, ConfigManager>();
        services.AddSingleton<IDataManager, DataManager>();
        services.AddSingleton<IStorageManager, StorageManager>();
        services.AddSingleton<IVelopackUpdateService, VelopackUpdateService>();
        services.AddSingleton<IIoManager>(CreateIoManager);
        services.AddSingleton<IBackupManager, BackupManager>();
        services.AddSingleton<IFactoryResetManager, FactoryResetManager>();
        services.AddSingleton<IRecoveryManager, RecoveryManager>();
        services.AddSingleton<ISupportInfoService, SupportInfoService>();
        services.AddSingleton<IUserActivityLog, UserActivityLog>();
        services.AddSingleton<IWebServerInfo, WebServerInfo>();
        services.AddSingleton<IRemoteScreenSessions, RemoteScreenSessions>();

        // Shows, fixtures and control
        services.AddSingleton<MessageServer>();
        services.AddSingleton<IMessageServer>(sp => sp.GetRequiredService<MessageServer>());
        services.AddSingleton<ILocalOperations>(sp => sp.GetRequiredService<MessageServer>());
        services.AddSingleton<IServerOperations>(sp => new ServerOperationsRouter(sp.GetRequiredService<IConfigManager>(), sp.GetRequiredService<MessageServer>(),
            new ServerOperationsClient(new HttpServerOperationTransport(sp.GetRequiredService<LinkedUnitHttpClient>(), sp.GetRequiredService<ILocalOperations>()))));
        services.AddSingleton<IFixtureManager, FixtureManager>();
        services.AddSingleton<IScriptManager, ScriptManager>();
        services.AddSingleton<IExtConnManager, ExtConnManager>();
        services.AddSingleton<IMqttManager, MqttManager>();
        services.AddSingleton<IAudioTriggerManager, AudioTriggerManager>();
        services.AddSingleton<IMusicSignalManager, MusicSignalManager>();
        services.AddSingleton<IMetronomeManager, MetronomeManager>();
        services.AddSingleton<IPlaybackFaderController, PlaybackFaderController>();
        services.AddSingleton<IScenePanelService, ScenePanelService>();
        services.AddSingleton<IPanelStateService, PanelStateService>();
        services.AddSingleton<IControlSurfaceManager, ControlSurfaceManager>();
        services.AddSingleton<IEntityCatalogManager, EntityCatalogManager>();
        services.AddSingleton<IFixtureControlWebService, FixtureControlWebService>();
        services.AddSingleton<ITimecodeClock, TimecodeClock>();
        services.AddSingleton<ITimelineHoldCoordinator, TimelineHoldCoordinator>();
        services.AddSingleton<MusicModeManager>();
        // A satellite unit mirrors the music mode, control values and fixture control of its Main Unit.
        services.AddSingleton<IMusicModeManager>(sp => RunsAsSatellite(sp) ? ActivatorUtilities.CreateInstance<MusicModeRemote>(sp) : sp.GetRequiredService<MusicModeManager>());
        services.AddSingleton<IControlValueManager>(sp => RunsAsSatellite(sp) ? ActivatorUtilities.CreateInstance<ControlValueRemote>(sp) : ActivatorUtilities.CreateInstance<ControlValueManager>(sp));
        services.AddSingleton<IFixtureControlSource>(sp => RunsAsSatellite(sp) ? ActivatorUtilities.CreateInstance<LinkedFixtureControlMirror>(sp) : ActivatorUtilities.CreateInstance<LocalFixtureControlSource>(sp));

        // Linked units
        services.AddSingleton<LinkedUnitHttpClient>();
        services.AddSingleton<ILinkedUnitClientTransport>(sp => sp.GetRequiredService<LinkedUnitHttpClient>());
        services.AddSingleton<ILinkedUnitServerHost, LinkedUnitWebHost>();
        services.AddSingleton<LinkedUnitRegistry>();
        services.AddSingleton<LinkedUnitRoleProvider>();
        services.AddSingleton<SatelliteUnitAdmin>();

        // Devices on the network and the protocols to them
        services.AddSingleton<PortalReleaseInfoService>();
        services.AddSingleton<OscSubscriptionRegistry>();
        services.AddSingleton<OscServer>();
        services.AddSingleton<MdnsService>();
        services.AddSingleton<UdpSender>();
        services.AddSingleton<AdvatekApiClient>();
        services.AddSingleton<DmxKingApiClient>();
        services.AddSingleton<RdmEnricher>();
        services.AddSingleton<KeyDigitalScanner>();
        services.AddSingleton<IPeripheralDeviceScanner, AdvatekScanner>();
        services.AddSingleton<IDeviceChecker, PingDeviceChecker>();
        services.AddSingleton<IDeviceChecker, ArtNetPollDeviceChecker>();
        services.AddSingleton<IDeviceChecker, UsbPresenceDeviceChecker>();
        services.AddSingleton<IDeviceChecker, AutoDeviceChecker>();
        services.AddSingleton<IDeviceDetailsProvider, AdvatekDeviceDetailsProvider>();
        services.AddSingleton<IDeviceDetailsProvider, DmxKingDeviceDetailsProvider>();
        services.AddSingleton<IDeviceDetailsProvider, GenericDeviceDetailsProvider>();
        services.AddSingleton<IDeviceDetailsResolver, DeviceDetailsResolver>();
        services.AddSingleton<IDeviceMonitorService, DeviceMonitorService>();
        services.AddSingleton<DeviceStatusBuilder>();

        // Plugins, imports and control value links
        services.AddSingleton<IPluginManager, PluginManager>();
        services.AddSingleton<PluginActionRegistry>();
        services.AddSingleton<PluginControlValueRegistry>();
        services.AddSingleton<PluginImportRegistry>();
        services.AddSingleton<PluginOutputRegistry>();
        services.AddSingleton<PluginCueImportService>();
        services.AddSingleton<PluginFeedClient>();
        services.AddSingleton<PluginUpdateService>();
        services.AddSingleton<InternalControlValueBackend>();
        services.AddSingleton<ControlValueDriveLinker>();
        services.AddSingleton<FseqCueImportService>();

        // Hosted services, resolved by name as well where something asks for them
        services.AddHostedService<StartupService>();
        AddHostedSingleton<AuditSyncService>(services);
        AddHostedSingleton<TimecodeChaseService>(services);
        services.AddSingleton<ITimecodeChaseService>(sp => sp.GetRequiredService<TimecodeChaseService>());
        services.AddHostedService<TimecodeBroadcaster>();
        services.AddHostedService<AudioAnalysisBroadcaster>();
        services.AddHostedService<LicenseChangeBroadcaster>();
        services.AddHostedService<MusicSignalBroadcaster>();
        AddHostedSingleton<EffectLiveBroadcaster>(services);
        AddHostedSingleton<DmxStatisticsService>(services);
        services.AddHostedService<StatisticsBroadcaster>();
        services.AddHostedService<MetronomeBroadcaster>();
        AddHostedSingleton<MusicFeatureVisibility>(services);
        services.AddSingleton<IMusicFeatureVisibility>(sp => sp.GetRequiredService<MusicFeatureVisibility>());
        services.AddHostedService<WebServerPortCaptureService>();
        services.AddHostedService<NetworkChangeMonitorService>();
        AddHostedSingleton<NetworkDiscoveryService>(services);
        services.AddHostedService<BalenaUpdateLockService>();
    }

    private static void AddHostedSingleton<T>(IServiceCollection services) where T : class, IHostedService
    {
        services.AddSingleton<T>();
        services.AddHostedService(sp => sp.GetRequiredService<T>());
    }

    private static bool RunsAsSatellite(IServiceProvider serviceProvider) => serviceProvider.GetRequiredService<IConfigManager>().RunsAsSatellite;

    /// <summary>The IO manager of the platform the unit runs on.</summary>
    private static IIoManager CreateIoManager(IServiceProvider serviceProvider)
    {
        if (PlatformEnvironment.Current.IsWindows && OperatingSystem.IsWindows())
        {
#if DEBUG
            return ActivatorUtilities.CreateInstance<DebugWindowsIoManager>(serviceProvider);
#else
            return ActivatorUtilities.CreateInstance<WindowsIoManager>(serviceProvider);
#endif
        }

        if (PlatformEnvironment.Current.IsMacOS)
            return ActivatorUtilities.CreateInstance<MacOsIoManager>(serviceProvider);

        return ActivatorUtilities.CreateInstance<LinuxIoManager>(serviceProvider);
    }

    private static void LogFatalException(string message, Exception exception)
    {
        Console.Error.WriteLine($"{message}: {exception}");
        Log.Fatal(exception, "{FatalMessage}", message);
    }

    private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        LogFatalException(e.IsTerminating ? "Unhandled AppDomain exception (terminating)" : "Unhandled AppDomain exception", e.ExceptionObject as Exception);
        // On a terminating exception, flush Serilog so the fatal entry reaches its sinks before
        // the process ends. A failure while flushing is swallowed so it cannot replace the
        // original exception.
        if (e.IsTerminating)
        {
            try
            {
                Log.CloseAndFlush();
            }
            catch
            {
            }
        }
    }

    private static void OnCancelKeyPress(object sender, ConsoleCancelEventArgs e)
    {
        // Cancelling the default termination keeps the process alive long enough for the shutdown
        // sequence to run. Before the host exists there is nothing to shut down.
        e.Cancel = lifetime != null;
        lifetime?.Shutdown("console cancel (Ctrl+C)");
    }

    private static void OnUnloading(AssemblyLoadContext context)
    {
        Console.WriteLine("Shutting down via Loader Unloading");
        lifetime?.Shutdown("AssemblyLoadContext unloading");
        lifetime?.WaitForShutdownEvent(TimeSpan.FromSeconds(30));
    }
}
