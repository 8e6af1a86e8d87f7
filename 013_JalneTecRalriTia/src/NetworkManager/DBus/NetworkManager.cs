/*
 * Gives C# access to NetworkManager D-Bus objects through Tmds.DBus. Two property-bag classes hold
 * a whole set of properties at once, and static extension classes read or write one property at a
 * time by name. Each extension method is a one-line call to the object's GetAsync<T> or SetAsync.
 * It passes a literal property name and the CLR type the reply is converted into. The classes keep
 * no state beyond plain fields, so calls can be made in any order, and each extension call makes
 * its own request instead of reading a property bag.
 */
namespace NetworkManager.DBus
{
    /// <summary>
    /// DictionaryAttribute tells Tmds.DBus to map this class to and from a string-keyed dictionary,
    /// so each public property name must match the D-Bus property name exactly. A key missing from
    /// the data leaves its field at the default value: null, false or 0.
    /// </summary>
    [Tmds.DBus.DictionaryAttribute]
    class NetworkManagerProperties
    {
        /// <summary>
        /// Array-valued properties are null until they are populated, which is not the same as
        /// empty, so callers must null-check before iterating.
        /// </summary>
        private IDevice[] _Devices;
        public IDevice[] Devices
        {
            get => _Devices;
            set => _Devices = value;
        }
        private IDevice[] _AllDevices;
        public IDevice[] AllDevices
        {
            get => _AllDevices;
            set => _AllDevices = value;
        }
        private IDevice[] _Checkpoints;
        public IDevice[] Checkpoints
        {
            get => _Checkpoints;
            set => _Checkpoints = value;
        }
        /// <summary>
        /// The setters only change this local copy and send nothing to NetworkManager. Writes to
        /// the service go through the Set...Async extension methods below.
        /// </summary>
        private bool _NetworkingEnabled;
        public bool NetworkingEnabled
        {
            get => _NetworkingEnabled;
            set => _NetworkingEnabled = value;
        }
        private bool _WirelessEnabled;
        public bool WirelessEnabled
        {
            get => _WirelessEnabled;
            set => _WirelessEnabled = value;
        }
        private bool _WirelessHardwareEnabled;
        public bool WirelessHardwareEnabled
        {
            get => _WirelessHardwareEnabled;
            set => _WirelessHardwareEnabled = value;
        }
        private bool _WwanEnabled;
        public bool WwanEnabled
        {
            get => _WwanEnabled;
            set => _WwanEnabled = value;
        }
        private bool _WwanHardwareEnabled;
        public bool WwanHardwareEnabled
        {
            get => _WwanHardwareEnabled;
            set => _WwanHardwareEnabled = value;
        }
        private bool _WimaxEnabled;
        public bool WimaxEnabled
        {
            get => _WimaxEnabled;
            set => _WimaxEnabled = value;
        }
        private bool _WimaxHardwareEnabled;
        public bool WimaxHardwareEnabled
        {
            get => _WimaxHardwareEnabled;
            set => _WimaxHardwareEnabled = value;
        }
        private IDevice[] _ActiveConnections;
        public IDevice[] ActiveConnections
        {
            get => _ActiveConnections;
            set => _ActiveConnections = value;
        }
        private IDevice _PrimaryConnection;
        public IDevice PrimaryConnection
        {
            get => _PrimaryConnection;
            set => _PrimaryConnection = value;
        }
        private string _PrimaryConnectionType;
        public string PrimaryConnectionType
        {
            get => _PrimaryConnectionType;
            set => _PrimaryConnectionType = value;
        }
        /// <summary>
        /// Metered, State and Connectivity are kept as raw uint codes, and nothing here maps them
        /// to named values, so comparisons must use the service's numeric codes.
        /// </summary>
        private uint _Metered;
        public uint Metered
        {
            get => _Metered;
            set => _Metered = value;
        }
        private IDevice _ActivatingConnection;
        public IDevice ActivatingConnection
        {
            get => _ActivatingConnection;
            set => _ActivatingConnection = value;
        }
        private bool _Startup;
        public bool Startup
        {
            get => _Startup;
            set => _Startup = value;
        }
        private string _Version;
        public string Version
        {
            get => _Version;
            set => _Version = value;
        }
        /// <summary>
        /// Capabilities is a raw array of uint codes with no conversion or ordering applied.
        /// </summary>
        private uint[] _Capabilities;
        public uint[] Capabilities
        {
            get => _Capabilities;
            set => _Capabilities = value;
        }
        private uint _State;
        public uint State
        {
            get => _State;
            set => _State = value;
        }
        private uint _Connectivity;
        public uint Connectivity
        {
            get => _Connectivity;
            set => _Connectivity = value;
        }
        private bool _ConnectivityCheckAvailable;
        public bool ConnectivityCheckAvailable
        {
            get => _ConnectivityCheckAvailable;
            set => _ConnectivityCheckAvailable = value;
        }
        private bool _ConnectivityCheckEnabled;
        public bool ConnectivityCheckEnabled
        {
            get => _ConnectivityCheckEnabled;
            set => _ConnectivityCheckEnabled = value;
        }
        private string _ConnectivityCheckUri;
        public string ConnectivityCheckUri
        {
            get => _ConnectivityCheckUri;
            set => _ConnectivityCheckUri = value;
        }
        /// <summary>
        /// GlobalDnsConfiguration is an untyped string-to-object map. Each value arrives as
        /// whatever CLR type Tmds.DBus produced for it, so readers must cast key by key.
        /// </summary>
        private System.Collections.Generic.IDictionary<string, object> _GlobalDnsConfiguration;
        public System.Collections.Generic.IDictionary<string, object> GlobalDnsConfiguration
        {
            get => _GlobalDnsConfiguration;
            set => _GlobalDnsConfiguration = value;
        }
    }

    /// <summary>
    /// Each method passes a fixed property name to GetAsync&lt;T&gt;. The name is an unchecked
    /// string, so a misspelling still compiles and shows up only when the call runs. T must also
    /// match the property's wire type, or the reply cannot be converted.
    /// </summary>
    static class NetworkManagerExtensions
    {
        public static System.Threading.Tasks.Task<IDevice[]> GetDevicesAsync(this INetworkManager o) => o.GetAsync<IDevice[]>("Devices");
        public static System.Threading.Tasks.Task<IDevice[]> GetAllDevicesAsync(this INetworkManager o) => o.GetAsync<IDevice[]>("AllDevices");
        public static System.Threading.Tasks.Task<IDevice[]> GetCheckpointsAsync(this INetworkManager o) => o.GetAsync<IDevice[]>("Checkpoints");
        public static System.Threading.Tasks.Task<bool> GetNetworkingEnabledAsync(this INetworkManager o) => o.GetAsync<bool>("NetworkingEnabled");
        public static System.Threading.Tasks.Task<bool> GetWirelessEnabledAsync(this INetworkManager o) => o.GetAsync<bool>("WirelessEnabled");
        public static System.Threading.Tasks.Task<bool> GetWirelessHardwareEnabledAsync(this INetworkManager o) => o.GetAsync<bool>("WirelessHardwareEnabled");
        public static System.Threading.Tasks.Task<bool> GetWwanEnabledAsync(this INetworkManager o) => o.GetAsync<bool>("WwanEnabled");
        public static System.Threading.Tasks.Task<bool> GetWwanHardwareEnabledAsync(this INetworkManager o) => o.GetAsync<bool>("WwanHardwareEnabled");
        public static System.Threading.Tasks.Task<bool> GetWimaxEnabledAsync(this INetworkManager o) => o.GetAsync<bool>("WimaxEnabled");
        public static System.Threading.Tasks.Task<bool> GetWimaxHardwareEnabledAsync(this INetworkManager o) => o.GetAsync<bool>("WimaxHardwareEnabled");
        public static System.Threading.Tasks.Task<IConnection[]> GetActiveConnectionsAsync(this INetworkManager o) => o.GetAsync<IConnection[]>("ActiveConnections");
        public static System.Threading.Tasks.Task<IConnection> GetPrimaryConnectionAsync(this INetworkManager o) => o.GetAsync<IConnection>("PrimaryConnection");
        public static System.Threading.Tasks.Task<string> GetPrimaryConnectionTypeAsync(this INetworkManager o) => o.GetAsync<string>("PrimaryConnectionType");
        public static System.Threading.Tasks.Task<uint> GetMeteredAsync(this INetworkManager o) => o.GetAsync<uint>("Metered");
        public static System.Threading.Tasks.Task<IDevice> GetActivatingConnectionAsync(this INetworkManager o) => o.GetAsync<IDevice>("ActivatingConnection");
        public static System.Threading.Tasks.Task<bool> GetStartupAsync(this INetworkManager o) => o.GetAsync<bool>("Startup");
        public static System.Threading.Tasks.Task<string> GetVersionAsync(this INetworkManager o) => o.GetAsync<string>("Version");
        public static System.Threading.Tasks.Task<uint[]> GetCapabilitiesAsync(this INetworkManager o) => o.GetAsync<uint[]>("Capabilities");
        public static System.Threading.Tasks.Task<uint> GetStateAsync(this INetworkManager o) => o.GetAsync<uint>("State");
        public static System.Threading.Tasks.Task<uint> GetConnectivityAsync(this INetworkManager o) => o.GetAsync<uint>("Connectivity");
        public static System.Threading.Tasks.Task<bool> GetConnectivityCheckAvailableAsync(this INetworkManager o) => o.GetAsync<bool>("ConnectivityCheckAvailable");
        public static System.Threading.Tasks.Task<bool> GetConnectivityCheckEnabledAsync(this INetworkManager o) => o.GetAsync<bool>("ConnectivityCheckEnabled");
        /// <summary>
        /// The URI comes back as a plain string and is not parsed or checked here.
        /// </summary>
        public static System.Threading.Tasks.Task<string> GetConnectivityCheckUriAsync(this INetworkManager o) => o.GetAsync<string>("ConnectivityCheckUri");
        public static System.Threading.Tasks.Task<System.Collections.Generic.IDictionary<string, object>> GetGlobalDnsConfigurationAsync(this INetworkManager o) => o.GetAsync<System.Collections.Generic.IDictionary<string, object>>("GlobalDnsConfiguration");
        /// <summary>
        /// Only five NetworkManager properties get setters in this class. Each one forwards the
        /// value unchanged to SetAsync, and the returned Task must be awaited to see any error the
        /// service reports.
        /// </summary>
        public static System.Threading.Tasks.Task SetWirelessEnabledAsync(this INetworkManager o, bool val) => o.SetAsync("WirelessEnabled", val);
        public static System.Threading.Tasks.Task SetWwanEnabledAsync(this INetworkManager o, bool val) => o.SetAsync("WwanEnabled", val);
        public static System.Threading.Tasks.Task SetWimaxEnabledAsync(this INetworkManager o, bool val) => o.SetAsync("WimaxEnabled", val);
        public static System.Threading.Tasks.Task SetConnectivityCheckEnabledAsync(this INetworkManager o, bool val) => o.SetAsync("ConnectivityCheckEnabled", val);
        /// <summary>
        /// The whole dictionary is sent as given, and this code does no merge with the current
        /// configuration, so keys the caller leaves out are not added from the existing values.
        /// </summary>
        public static System.Threading.Tasks.Task SetGlobalDnsConfigurationAsync(this INetworkManager o, System.Collections.Generic.IDictionary<string, object> val) => o.SetAsync("GlobalDnsConfiguration", val);
    }
    /// <summary>
    /// Reads IPv4 configuration properties. There is no matching property-bag class, so each value
    /// needs its own call.
    /// </summary>
    static class IP4ConfigExtensions
    {
        /// <summary>
        /// Addresses and Routes are nested uint arrays with one inner array per entry. The layout
        /// of each inner array is not interpreted here.
        /// </summary>
        public static System.Threading.Tasks.Task<uint[][]> GetAddressesAsync(this IIP4Config o) => o.GetAsync<uint[][]>("Addresses");
        /// <summary>
        /// AddressData, RouteData and NameserverData return one dictionary per entry. Their values
        /// are untyped and must be cast by the caller.
        /// </summary>
        public static System.Threading.Tasks.Task<System.Collections.Generic.IDictionary<string, object>[]> GetAddressDataAsync(this IIP4Config o) => o.GetAsync<System.Collections.Generic.IDictionary<string, object>[]>("AddressData");
        public static System.Threading.Tasks.Task<string> GetGatewayAsync(this IIP4Config o) => o.GetAsync<string>("Gateway");
        public static System.Threading.Tasks.Task<uint[][]> GetRoutesAsync(this IIP4Config o) => o.GetAsync<uint[][]>("Routes");
        public static System.Threading.Tasks.Task<System.Collections.Generic.IDictionary<string, object>[]> GetRouteDataAsync(this IIP4Config o) => o.GetAsync<System.Collections.Generic.IDictionary<string, object>[]>("RouteData");
        public static System.Threading.Tasks.Task<System.Collections.Generic.IDictionary<string, object>[]> GetNameserverDataAsync(this IIP4Config o) => o.GetAsync<System.Collections.Generic.IDictionary<string, object>[]>("NameserverData");
        /// <summary>
        /// Nameservers and WinsServers come back as raw uint values, with no conversion to address
        /// objects.
        /// </summary>
        public static System.Threading.Tasks.Task<uint[]> GetNameserversAsync(this IIP4Config o) => o.GetAsync<uint[]>("Nameservers");
        public static System.Threading.Tasks.Task<string[]> GetDomainsAsync(this IIP4Config o) => o.GetAsync<string[]>("Domains");
        public static System.Threading.Tasks.Task<string[]> GetSearchesAsync(this IIP4Config o) => o.GetAsync<string[]>("Searches");
        public static System.Threading.Tasks.Task<string[]> GetDnsOptionsAsync(this IIP4Config o) => o.GetAsync<string[]>("DnsOptions");
        /// <summary>
        /// DnsPriority is the only signed integer property in this file, so negative values arrive
        /// unchanged.
        /// </summary>
        public static System.Threading.Tasks.Task<int> GetDnsPriorityAsync(this IIP4Config o) => o.GetAsync<int>("DnsPriority");
        public static System.Threading.Tasks.Task<string[]> GetWinsServerDataAsync(this IIP4Config o) => o.GetAsync<string[]>("WinsServerData");
        public static System.Threading.Tasks.Task<uint[]> GetWinsServersAsync(this IIP4Config o) => o.GetAsync<uint[]>("WinsServers");
    }

    /// <summary>
    /// Reads properties of an active connection. All object-valued properties here, such as
    /// Connection, Ip4Config and Master, are read with IDevice as the proxy type.
    /// </summary>
    static class ActiveExtensions
    {
        public static System.Threading.Tasks.Task<IDevice> GetConnectionAsync(this IActive o) => o.GetAsync<IDevice>("Connection");
        public static System.Threading.Tasks.Task<IDevice> GetSpecificObjectAsync(this IActive o) => o.GetAsync<IDevice>("SpecificObject");
        public static System.Threading.Tasks.Task<string> GetIdAsync(this IActive o) => o.GetAsync<string>("Id");
        public static System.Threading.Tasks.Task<string> GetUuidAsync(this IActive o) => o.GetAsync<string>("Uuid");
        public static System.Threading.Tasks.Task<string> GetTypeAsync(this IActive o) => o.GetAsync<string>("Type");
        public static System.Threading.Tasks.Task<IDevice[]> GetDevicesAsync(this IActive o) => o.GetAsync<IDevice[]>("Devices");
        /// <summary>
        /// State and StateFlags are raw uint values. StateFlags is read as one number and is not
        /// split into individual flags here.
        /// </summary>
        public static System.Threading.Tasks.Task<uint> GetStateAsync(this IActive o) => o.GetAsync<uint>("State");
        public static System.Threading.Tasks.Task<uint> GetStateFlagsAsync(this IActive o) => o.GetAsync<uint>("StateFlags");
        public static System.Threading.Tasks.Task<bool> GetDefaultAsync(this IActive o) => o.GetAsync<bool>("Default");
        public static System.Threading.Tasks.Task<IDevice> GetIp4ConfigAsync(this IActive o) => o.GetAsync<IDevice>("Ip4Config");
        public static System.Threading.Tasks.Task<IDevice> GetDhcp4ConfigAsync(this IActive o) => o.GetAsync<IDevice>("Dhcp4Config");
        public static System.Threading.Tasks.Task<bool> GetDefault6Async(this IActive o) => o.GetAsync<bool>("Default6");
        public static System.Threading.Tasks.Task<IDevice> GetIp6ConfigAsync(this IActive o) => o.GetAsync<IDevice>("Ip6Config");
        public static System.Threading.Tasks.Task<IDevice> GetDhcp6ConfigAsync(this IActive o) => o.GetAsync<IDevice>("Dhcp6Config");
        public static System.Threading.Tasks.Task<bool> GetVpnAsync(this IActive o) => o.GetAsync<bool>("Vpn");
        public static System.Threading.Tasks.Task<IDevice> GetMasterAsync(this IActive o) => o.GetAsync<IDevice>("Master");
    }

    /// <summary>
    /// Holds the statistics properties in one object: a refresh rate and two byte counters. Like
    /// the class above, its setters only change local fields.
    /// </summary>
    [Tmds.DBus.DictionaryAttribute]
    class StatisticsProperties
    {
        private uint _RefreshRateMs;
        public uint RefreshRateMs
        {
            get => _RefreshRateMs;
            set => _RefreshRateMs = value;
        }
        /// <summary>
        /// TxBytes and RxBytes are ulong, so counts above the uint limit of 4,294,967,295 bytes
        /// still fit. The difference between two reads gives the bytes moved in that interval: for
        /// example, 1,500,000 followed by 1,800,000 means 300,000 bytes.
        /// </summary>
        private ulong _TxBytes;
        public ulong TxBytes
        {
            get => _TxBytes;
            set => _TxBytes = value;
        }
        private ulong _RxBytes;
        public ulong RxBytes
        {
            get => _RxBytes;
            set => _RxBytes = value;
        }
    }

    /// <summary>
    /// Only RefreshRateMs is writable through these helpers, and the two byte counters have getters
    /// only.
    /// </summary>
    static class StatisticsExtensions
    {
        public static System.Threading.Tasks.Task<uint> GetRefreshRateMsAsync(this IStatistics o) => o.GetAsync<uint>("RefreshRateMs");
        public static System.Threading.Tasks.Task<ulong> GetTxBytesAsync(this IStatistics o) => o.GetAsync<ulong>("TxBytes");
        public static System.Threading.Tasks.Task<ulong> GetRxBytesAsync(this IStatistics o) => o.GetAsync<ulong>("RxBytes");
        /// <summary>
        /// The new rate is passed through unchanged, so a value of 0 is sent as 0 with no range
        /// check here.
        /// </summary>
        public static System.Threading.Tasks.Task SetRefreshRateMsAsync(this IStatistics o, uint val) => o.SetAsync("RefreshRateMs", val);
    }
}
