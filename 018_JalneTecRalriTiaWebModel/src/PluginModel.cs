using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// An installed plugin – feeds the plugins list and the enable
/// switch. Operational detail (Connected/Error) is polled over SSE.
/// </summary>
public class PluginModel
{
	/// <summary>
	/// Public constant, so client and server code can compare a field against the same masked text
	/// instead of a copied literal.
	/// </summary>
	public const string SecretPlaceholder = "••••••••";

	public string Code { get; set; }
	public string Name { get; set; }
	public string Version { get; set; }
	public bool Enabled { get; set; }
	/// <summary>
	/// State and Error are free text with no default, so both stay null unless the server sets
	/// them.
	/// </summary>
	public string State { get; set; }
	public string Error { get; set; }
	public int FaultCount { get; set; }
	public string PackageHash { get; set; }
	public bool BuiltIn { get; set; }

	/// <summary>
	/// The operational half of the plugin card. Carried on the
	/// plugins SSE pump, never on the key-up full refresh.
	/// </summary>
	public bool? Connected { get; set; }
	/// <summary>
	/// ConnectionDetail and MqttWarning have no default; null means there is nothing to report.
	/// </summary>
	public string ConnectionDetail { get; set; }
	public string MqttWarning { get; set; }

	/// <summary>
	/// The server's catalogue fields, filled in afterwards by the
	/// endpoint: PackageId joins the server's catalogue to names,
	/// versions and sources; Source/AvailableVersion/AutoUpdate
	/// drive the managed-only remote-update UI per card.
	/// </summary>
	public string PackageId { get; set; }
	public string Source { get; set; }
	public string AvailableVersion { get; set; }
	/// <summary>
	/// Nullable, so null (not reported) stays distinct from an explicit false.
	/// </summary>
	public bool? AutoUpdate { get; set; }

	/// <summary>
	/// The plugin's "Settings" tab. Each setting also carries a
	/// scoped key (meta.MetaScopes.Plugin(code)), and the
	/// resolved value rides along in SettingsValues so the tab
	/// is one round trip. Its states are the plugin's own
	/// business; they join Connected/Error/Triggers on the
	/// plugins SSE pump.
	/// </summary>
	public List<PluginSettingDescriptorModel> Settings { get; set; } = new();

	/// <summary>
	/// Setting key -> resolved value, as display strings.
	/// </summary>
	public Dictionary<string, string> SettingsValues { get; set; } = new();

	/// <summary>
	/// Starts empty rather than null, so a plugin with no triggers sends [].
	/// </summary>
	public List<PluginTriggerDescriptorModel> Triggers { get; set; } = new();
}

/// <summary>
/// One trigger a plugin exposes: Code is its key, Label and Description are display text.
/// </summary>
public class PluginTriggerDescriptorModel
{
	public string Code { get; set; }
	public string Label { get; set; }
	public string Description { get; set; }
}
