namespace JalneTec.RalriTia.Common
{
    /// <summary>
    /// The environment the current process is running under.
    /// </summary>
    public enum DeploymentEnvironment
    {
        /// <summary>
        /// Zero is the default, so an unset or undetected value reads as Unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>Linux container on balenaOS.</summary>
        LinuxBalena,

        /// <summary>Linux on Ubuntu Core, installed as a snap.</summary>
        LinuxSnap,

        /// <summary>Linux, on any other distribution.</summary>
        LinuxGeneric,

        /// <summary>Windows installed via ClickOnce.</summary>
        WindowsClickOnce,

        /// <summary>Windows installed via Velopack.</summary>
        WindowsVelopack,

        /// <summary>Windows, installed by any other means (e.g. a portable copy).</summary>
        WindowsGeneric,

        /// <summary>Running in a macOS .app bundle.</summary>
        MacOS,

        /// <summary>Names the server uses for the dedicated device on balenaOS (the built-in hardware).</summary>
        BalenaOS = LinuxBalena,
        Balena = LinuxBalena,
        IsBalena = LinuxBalena,
        Device = LinuxBalena,
        BuiltIn = LinuxBalena,
        Property = LinuxBalena,
        Host = LinuxBalena,
        Collapsed = LinuxBalena,

        /// <summary>Names the server uses for the other deployments.</summary>
        Snap = LinuxSnap,
        ClickOnce = WindowsClickOnce,
        WindowsInstalled = WindowsVelopack,
        WindowsNative = WindowsVelopack,
        WindowsDocker = WindowsGeneric,
        MacOSUnsigned = MacOS
    }
}
