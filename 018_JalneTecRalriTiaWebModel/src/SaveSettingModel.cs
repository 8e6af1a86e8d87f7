namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// One setting to write: Id is the known Setting id
/// (ESettingsId - the server narrows it to its Value subclasses,
/// i.e. the ValueEditor column, and refuses system type drift).
/// Value is whatever the control emitted: string for edit boxes,
/// bool for the switch, string for dropdowns, number for the
/// named mute threshold.
/// </summary>
public class SaveSettingModel
{
	public string Id { get; set; }
	/// <summary>
	/// Typed as object so one list can carry strings, bools and numbers. The reader must switch on
	/// the actual kind before converting.
	/// </summary>
	public object Value { get; set; }
}

/// <summary>
/// Body of POST: /api/settings - the settings page's Save. The
/// client sends only controls the user actually changed (dirty
/// tracked), so a zero-dirty save sends an empty list; the server
/// validates every entry before writing any, and, when any
/// applied controller setting is among them, panel-saves once
/// after the batch.
/// </summary>
public class SaveSettingsModel
{
	/// <summary>
	/// No initializer, so a body without this field gives null, not the empty list a zero-dirty
	/// save sends.
	/// </summary>
	public System.Collections.Generic.List<SaveSettingModel> Settings { get; set; }
}

/// <summary>
/// Result of saving settings: WillRestart is true when any
/// ServiceAffectingHttpServer setting was changed - the server
/// always applies the batch (the network section may be saved
/// knowingly), and the client shows its restart-confirmation
/// flow before actually restarting.
/// </summary>
public class SaveSettingsResponse : EmptyResponse
{
	/// <summary>
	/// When true, the batch is already written; only the restart waits for the client.
	/// </summary>
	public bool WillRestart { get; set; }
}
