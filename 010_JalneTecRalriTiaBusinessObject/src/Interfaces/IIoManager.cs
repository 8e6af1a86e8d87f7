using JalneTec.RalriTia.BusinessObject.Plugin.ExtCtrl;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Drawing;
using System;
using UnitsNet;
using Meadow.Peripherals.Displays;
using System.Runtime.CompilerServices;

namespace JalneTec.RalriTia.BusinessObject.Interfaces
{
    /// <summary>
    /// Disposable, because it holds hardware resources and subscriptions that must be released on
    /// shutdown.
    /// </summary>
    public interface IIoManager : IDisposable
    {
        /// <summary>
        /// Null means the status is unknown or not supported on this platform.
        /// </summary>
        Task<bool?> GetNtpStatus();
        /// <summary>
        /// Null when no board sensor is available or it cannot be read.
        /// </summary>
        Temperature? ReadBoardTemperature();
        /// <summary>
        /// Null when the CPU temperature cannot be read.
        /// </summary>
        Temperature? ReadCpuTemperature();
        (int? Rpm, int? Pwm, bool? Online) ReadFanData();

        /// <summary>
        /// True whenever the status LED button has been pressed.
        /// </summary>
        IObservable<bool> RotaryPress { get; }

        /// <summary>
        /// Rotaty number of scroll steps. Negative values can occur when phyiscally moving
        /// the knob backwards. 
        /// </summary>
        IObservable<int> Rotate { get; }

        /// <summary>
        /// True whenever the status button has been active (i.e. pressed, rotated or external display
        /// input detected). False after a certain time has passed without any user activity.
        /// </summary>
        IObservable<bool> DisplayActive { get; }

        /// <summary>
        /// True whenever the device power state changes (plug, unplug).
        /// </summary>
        IObservable<bool> DevicePlug { get; }

        /// <summary>
        /// Time elapsed since last user activity in the UI.
        /// </summary>
        TimeSpan TimeSinceLastUserActivity { get; }

        /// <summary>
        /// Stable device identifier, used together with HardwareSerialNumber to identify the unit.
        /// </summary>
        string DeviceUUID { get; }
        string HardwareSerialNumber { get; }
        /// <summary>
        /// formerHostLabel is passed so discovery entries under the old name can be replaced when
        /// the host label changes.
        /// </summary>
        Task ApplyNetworkDiscoveryDefaults(string hostLabel, string formerHostLabel);

        /// <summary>
        /// Register user activity from an user interface that is connected to this
        /// hardware and expects seamless operation in regards to display and
        /// screen variants.
        /// </summary>
        void UserActivity();

        /// <summary>
        /// Increase or decrase the display brightness by passing changed values.
        /// </summary>
        byte CurrentBacklightBrightness { get; set; }

        /// <summary>
        /// Disable the screen from going into sleep mode.
        /// While the deactivation is active, the returned token
        /// object must be kept alive (e.g. using syntax)to prevent
        /// garbage collection.
        /// </summary>
        IDisposable GetDisableDisplaySleepToken();
        /// <summary>
        /// Hardware test hook; the meaning of value is defined by the implementation.
        /// </summary>
        Task Test(bool value);
        
        /// <summary>
        /// Read the network settings from the underlaying hardware
        /// and fill the given object with deserialized values.
        /// </summary>
        Task<NetworkInterfaceSettings> GetNetworkSettings();

        /// <summary>
        /// Set network settings here for a proposal to be applied to hardware.
        /// Call ApplyProposedNetworkSettings to apply these proposed values.
        /// </summary>
        NetworkInterfaceSettings? ProposedNetworkSettings { get; set; }

        /// <summary>
        /// Returns true when network settings are applied with a sudden restart, and
        /// the network interface will be down while changes are being applied (e.g. wifi)!
        /// </summary>
        Task<bool> ApplyProposedNetworkSettings();

        /// <summary>
        /// Get a list of all available network adapters and relevant information.
        /// </summary>
        Task<IList<NetworkAdapterInfo>> GetNetworkAdapters();

        /// <summary>
        /// Scan for visible wifi networks on the given adapter. Returned list
        /// is sorted by signal strength (best first).
        /// </summary>
        Task<IList<WifiNetworkInfo>> ScanWifiNetworks(string adapterId, bool forceRescan);

        /// <summary>
        /// Connect to a wifi network. Returns true when the connection profile
        /// was activated successfully.
        /// </summary>
        Task<bool> ConnectWifi(WifiConnectRequest request);

        /// <summary>
        /// Remove a saved wifi connection profile by its SSID.
        /// </summary>
        Task<bool> ForgetWifiNetwork(string ssid);

        /// <summary>
        /// Set IPv4 addressing of an interface directly (DHCP, static, or link-local).
        /// </summary>
        Task SetAdapterIpv4(string adapterId, bool useDhcp, string address, int netmaskLength, string gateway, int? routeMetric);

        /// <summary>
        /// Host details (monitor ports, interfaces, identity) for remote clients.
        /// </summary>
        Task<HostInfo> GetHostInfo();

        /// <summary>
        /// Serial debug cable (GPCON) passthrough status, null when unsupported.
        /// </summary>
        Task<InternetPassthroughStatus?> GetInternetPassthroughStatus();

        /// <summary>
        /// Bridge external internet access over the serial debug cable to the
        /// given TCP helper, which must then forward DNS/HTTP/NTP.
        /// </summary>
        Task ActivateInternetPassthrough(string helperAddress, int helperPort, string? login, string? password);

        /// <summary>
        /// Remove the firewall passthrough rules again.
        /// </summary>
        Task DeactivateInternetPassthrough();

        /// <summary>
        /// Set status led color to a specific value.
        /// </summary>
        void SetFrontpanelLed(Color color);

        /// <summary>
        /// Call once startup has finished so the hardware can signal that the device is ready.
        /// </summary>
        void SystemReady();

        /// <summary>
        /// Shutdown the device.
        /// </summary>
        Task Shutdown(bool force = false);
        /// <summary>
        /// force skips the graceful path, as for Shutdown and RestartService.
        /// </summary>
        Task Reboot(bool force = false);

        /// <summary>
        /// Restart the main JalneTec service.
        /// </summary>
        Task RestartService(bool force = false);
        /// <summary>
        /// Lists available releases for the upgrade UI; UpdateAvailable reflects whether one is
        /// newer.
        /// </summary>
        Task<ReleaseInfo> GetReleases();

        /// <summary>
        /// True whenever there is a version to update to.
        /// </summary>
        bool UpdateAvailable { get; }
        /// <summary>
        /// False on platforms where UpgradeToRelease and ForceUpdate cannot run, so check it before
        /// offering an upgrade.
        /// </summary>
        bool SupportsUpgrade { get; }

        /// <summary>
        /// Upgrade to given release or to the latest release when null is given.
        /// </summary>
        Task UpgradeToRelease(long? releaseId);
        /// <summary>
        /// Upgrades without the usual version check.
        /// </summary>
        Task ForceUpdate();

        /// <summary>
        /// List all available serial port devices.
        /// </summary>
        IList<SerialPortInfo> ListSerialPorts();

        /// <summary>
        /// Gets the status LED brightness, between 0 (off) and 100 (bright).
        /// </summary>
        byte BacklightBrightness { get; set; }

        /// <summary>
        /// The fixed Meadow ID device name runtime value.
        /// </summary>
        Task<string> GetDeviceName();
        /// <summary>
        /// Snapshot of the device state for status pages.
        /// </summary>
        Task<DeviceStatus> GetDeviceStatus();

        /// <summary>
        /// Adapt the running X/VNC server login password (applied immediately, persisted by startup.sh).
        /// </summary>
        void SetVncPassword(string password);

        /// <summary>
        /// Get or set frontpanel LED brightness
        /// </summary>
        float FrontPanelLedBrightness { get; set; }

        /// <summary>
        /// Returns the currently applied license information.
        /// </summary>
        string LicenseString { get; }
        /// <summary>
        /// Turns front-panel LED blinking on or off, for example to locate the unit.
        /// </summary>
        void SetBlink(bool value);

        /// <summary>
        /// Passes data (first and model tag) of all outputs to the hardware side
        /// so these data can be exposed in dnsmasq etc.
        /// </summary>
        Task SetHardwareTags(IEnumerable<(string Name, string First, string Model)> outputs);

        /// <summary>
        /// Check this before MountDevice, which reuses an existing mountpoint anyway.
        /// </summary>
        bool IsMounted(string deviceName);

        /// <summary>
        /// Mounts the specified <paramref name="deviceName"/> to the predefined
        /// mountpoint for this <paramref name="deviceName"/>. If it was already
        /// mounted, the current mountpoint is used.
        /// </summary>
        /// <param name="deviceName">
        /// Name of the device, such as <i>sda1</i>.
        /// </param>
        /// <param name="fileSystem">
        /// File system of the device. Normally this should be auto-detected
        /// by the core mount functionality, but you can still pass it here.
        /// See <i>/proc/filesystems</i> for possible values.
        /// </param>
        /// <returns>
        /// True when the device was mounted successfully.
        /// </returns>
        bool MountDevice(string deviceName, string fileSystem);

        /// <summary>
        /// Unmounts the specified mountpoint. The directory of the mountpoint is
        /// cleaned up after the successful unmounting.
        /// </summary>
        /// <param name="mountPoint">
        /// Mountpoint to unmount (e.g. <i>/mnt/external/sda1</i>).
        /// </param>
        /// <returns>
        /// True if the device was unmounted successfully.
        /// </returns>
        bool UnmountDevice(string mountPoint);

        /// <summary>
        /// Unmounts all available external devices.
        /// </summary>
        void UnmountDevices();

        /// <summary>
        /// Mounts any external storage devices. Only known file systems are
        /// used for mounting.
        /// </summary>
        void MountExternalStorage();

        /// <summary>
        /// Returns a list of all known 1-Wire IDs.
        /// </summary>
        string[] OneWireDeviceIds { get; }

        /// <summary>
        /// Configures and enables an external display connected to the module.
        /// </summary>
        void SetupExternalDisplay(ExternalDisplays externalDisplayType);

        /// <summary>
        /// Returns the currently connected external display or null, when
        /// no display currently is detected.
        /// </summary>
        IPixelDisplay? ExternalDisplay { get; }

        /// <summary>
        /// Returns the model string of the hardware.
        /// </summary>
        string HardwareModel { get; }

        /// <summary>
        /// Time of activity after which PubDisplayDuration2 shall be used instead of PubDisplayDuration1.
        /// </summary>
        TimeSpan BacklightDuration1 { get; set; }

        /// <summary>
        /// Time of activity after which the display shall be deactivated.
        /// </summary>
        TimeSpan BacklightDuration2 { get; set; }

        /// <summary>
        /// Sets the system's local date and time.
        /// This command is intended for isolated mode operation.
        /// It requires the IEEE 1588 PTP daemon (ptp4l) to be stopped before execution.
        /// After the time is set, chronyd must be started to resynchronize the system clock
        /// from other NTP sources.
        /// Requires sudo privileges.
        /// </summary>
        void SetSystemDateTime(DateTime newDateTime);

        /// <summary>
        /// Updates a previously saved NTP name for this system. It will be
        /// synchronized with the time service.
        /// </summary>
        /// <param name="ntpServer">NTP servername or numeric address.</param>
        void UpdateNtpSource(string ntpServer);

        /// <summary>
        /// Returns NTp status or null if strategy is not supported.
        /// </summary>
        /// <returns></returns>
        Task<(string? Source, string? RefId)> GetChronyStatus();
        
        /// <summary>
        /// Perform device wide global configuration.
        /// </summary>
        Task<IList<ConfigIssue>> VerifyGlobalConfig();

        /// <summary>
        /// Board type decides which optional hardware exists; BoardDigitalIo is null on boards
        /// without digital pins.
        /// </summary>
        HardwareBoardTypes HardwareBoard { get; }

        /// <summary>
        /// Digital input/output pins for boards that expose them (e.g. SE2), otherwise null.
        /// </summary>
        IBoardDigitalIo? BoardDigitalIo { get; }
    }
}
