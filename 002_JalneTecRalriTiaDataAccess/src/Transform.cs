/*
 * Converts between the Entity Framework row classes in DataModel and the BusinessObject types,
 * mostly as pairs of static methods: the plain-named method reads a row into a business object,
 * and the ToDb method writes a business object onto a row. Most mappers take an optional target,
 * create it when null, overwrite its fields in place and return it, so a caller can update an
 * object it already holds. Reads parse stored strings into enums case-insensitively with per-field
 * fallbacks and decode JSON or comma lists. Writes mostly store upper-cased enum names, trimmed
 * codes and serialized collections. Timeline and user child rows are reconciled against the
 * context through ListMerger.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Storage;
using Haukcode.UsefulDotNet;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Linq;
using AuditTypes = JalneTec.RalriTia.BusinessObject.AuditTypes;

using CueTypes = JalneTec.WelvaLio.Contract.CueTypes;
using DmxTriggerModes = JalneTec.WelvaLio.Contract.DmxTriggerModes;
using Milliseconds = JalneTec.WelvaLio.Contract.Milliseconds;
using OutputProtocols = JalneTec.WelvaLio.Contract.OutputProtocols;
using SoundFileFormats = JalneTec.WelvaLio.Contract.SoundFileFormats;
using StreamPortTypes = JalneTec.WelvaLio.Contract.StreamPortTypes;

namespace JalneTec.RalriTia.DataAccess;

public static class Transform
{
	/// <summary>Legacy API <c>Type</c> value before <c>SATELLITE</c> was introduced.</summary>
	public const string LegacySatelliteUnitType = "REMOTECONTROL";

	/// <summary>
	/// Role permission token that Role checks only after the UserPermissions parse fails; the
	/// comparison ignores case, so the stored value is expanded whatever its casing.
	/// </summary>
	private const string LegacyEditRemoteControl = "EDITREMOTECONTROL";

	#region Api
				
	/// <summary>
	/// Approval is reduced to a flag: any stored approval timestamp makes Approved true.
	/// IsSatelliteUnit comes from its own column and is not derived from Type.
	/// </summary>
	public static BusinessObject.Api Api(DataModel.Api source, BusinessObject.Api target = null)
	{
		// When the caller passes an existing object it is updated in place; otherwise a fresh one
		// is created. Most mappers below open with the same step.
		if (target == null)
		{
			target = new BusinessObject.Api();
		}
				
		target.ApiId = source.ApiId;
		target.Name = source.Name;
		target.Created = source.Created;
		target.IsSatelliteUnit = source.RemoteControl;
		target.ApiKey = source.ApiKey;
		target.Approved = source.Approved.HasValue;
		target.Deleted = source.Deleted;
		target.LastConnect = source.LastConnect;
		target.FirstUsed = source.FirstUsed;

		// Type is resolved in three steps: a current ApiTypes name in any case, then the legacy
		// value mapped to SatelliteUnitV1, and otherwise, including null or empty, ControlPanelV1.
		// Enum.TryParse also accepts numeric text, so a stored number parses to that value here
		// instead of reaching the fallbacks; the same holds for every TryParse fallback in this
		// class.
		if (Enum.TryParse<ApiTypes>(source.Type, true, out ApiTypes parsedSatelliteUnitType))
		{
			target.Type = parsedSatelliteUnitType;
		}
		else if (string.Equals(source.Type, LegacySatelliteUnitType, StringComparison.OrdinalIgnoreCase))
		{
			target.Type = ApiTypes.SatelliteUnitV1;
		}
		else
		{
			target.Type = ApiTypes.ControlPanelV1;
		}

		return target;
	}
				
	/// <summary>
	/// Writes only the editable fields; ApiId, Created, ApiKey and Deleted keep whatever target
	/// already holds. Type is stored as the upper-cased member name, e.g. SatelliteUnitV1 becomes
	/// "SATELLITEUNITV1", which Api parses back case-insensitively.
	/// </summary>
	public static DataModel.Api ApiToDb(BusinessObject.Api source, DataModel.Api target = null)
	{
		if (target == null)
		{
			target = new DataModel.Api();
		}
				
		target.Name = source.Name;
		target.RemoteControl = source.IsSatelliteUnit;
		target.Type = source.Type.ToString().ToUpper();

		// Approval keeps its first timestamp: an already approved row is not restamped on later
		// saves, a newly approved one gets the current UTC time, and clearing the flag erases the
		// timestamp, so a later re-approval gets a fresh one.
		if (source.Approved)
		{
			if (target.Approved == null)
			{
				target.Approved = DateTime.UtcNow;
			}
		}
		else
		{
			target.Approved = null;
		}
				
		target.LastConnect = source.LastConnect;
		target.FirstUsed = source.FirstUsed;

		return target;
	}
	#endregion

	#region Audit

	/// <summary>
	/// Type and Source have no fallback: a value that does not parse leaves the property at
	/// whatever target already held, which for a freshly created object is the enum default.
	/// </summary>
	public static BusinessObject.Audit Audit(DataModel.Audit source, BusinessObject.Audit target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.Audit();
		}

		target.AuditId = source.AuditId;
		target.Created = source.Created;
		target.UserId = source.UserId;
		target.UserName = source.UserName;
		target.Details = source.Details;
		target.ClientIP = source.ClientIP;

		if (Enum.TryParse<AuditTypes>(source.Type, true, out var parsedType))
		{
			target.Type = parsedType;
		}

		if (Enum.TryParse<AuditSources>(source.Source, true, out var parsedSource))
		{
			target.Source = parsedSource;
		}

		return target;
	}

	#endregion Audit

	#region ButtonAppearance

	/// <summary>
	/// Columns use On/Off while the business properties use Active/Inactive; Active maps to On and
	/// Inactive to Off for both background and indicator colors, and ButtonAppearance below mirrors
	/// this exactly.
	/// </summary>
	public static DataModel.ButtonAppearance ButtonAppearanceToDb(BusinessObject.ButtonAppearance source, DataModel.ButtonAppearance target = null)
	{
		if (target == null)
		{
			target = new DataModel.ButtonAppearance();
		}

		target.Icon = source.Icon;
		target.FontSize = source.FontSize;
		target.BackgroundColorOn = source.BackgroundColorActive;
		target.BackgroundColorOff = source.BackgroundColorInactive;
		target.IndicatorColorOn = source.IndicatorColorActive;
		target.IndicatorColorOff = source.IndicatorColorInactive;

		return target;
	}

	public static BusinessObject.ButtonAppearance ButtonAppearance(DataModel.ButtonAppearance source,
		BusinessObject.ButtonAppearance target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.ButtonAppearance();
		}

		target.Icon = source.Icon;
		target.FontSize = source.FontSize;
		target.BackgroundColorActive = source.BackgroundColorOn;
		target.BackgroundColorInactive = source.BackgroundColorOff;
		target.IndicatorColorActive = source.IndicatorColorOn;
		target.IndicatorColorInactive = source.IndicatorColorOff;

		return target;
	}

	#endregion ButtonAppearance

	#region ChannelRule

	/// <summary>
	/// A rule type that is null, empty or names no ChannelRuleTypes member reads as Clone.
	/// </summary>
	public static BusinessObject.ChannelRule ChannelRule(DataModel.ChannelRule source, BusinessObject.ChannelRule target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.ChannelRule();
		}

		target.ChannelRuleId = source.ChannelRuleId;
		target.Name = source.Name;
		if (Enum.TryParse<ChannelRuleTypes>(source.RuleType, true, out var parsedType))
		{
			target.RuleType = parsedType;
		}
		else
		{
			target.RuleType = ChannelRuleTypes.Clone;
		}
		target.CosmosId = source.CosmosId;
		target.ChannelStart = source.ChannelStart;
		target.ChannelEnd = source.ChannelEnd;
		target.DestinationCosmosId = source.DestinationCosmosId;
		target.DestinationChannelStart = source.DestinationChannelStart;
		target.DestinationChannelEnd = source.DestinationChannelEnd;
		target.Limit = source.Limit;
		target.Enabled = source.Enabled;
		return target;
	}

	/// <summary>
	/// ChannelRuleId is not written. RuleType is stored upper-cased, e.g. Clone becomes "CLONE",
	/// and ChannelRule parses it back case-insensitively.
	/// </summary>
	public static DataModel.ChannelRule ChannelRuleToDb(BusinessObject.ChannelRule source, DataModel.ChannelRule target = null)
	{
		if (target == null)
		{
			target = new DataModel.ChannelRule();
		}

		target.Name = source.Name;
		target.RuleType = source.RuleType.ToString().ToUpper();
		target.CosmosId = source.CosmosId;
		target.ChannelStart = source.ChannelStart;
		target.ChannelEnd = source.ChannelEnd;
		target.DestinationCosmosId = source.DestinationCosmosId;
		target.DestinationChannelStart = source.DestinationChannelStart;
		target.DestinationChannelEnd = source.DestinationChannelEnd;
		target.Limit = source.Limit;
		target.Enabled = source.Enabled;
		return target;
	}

	#endregion
		
	#region Color Palette

	/// <summary>
	/// Drops null properties from each serialized stop so the stored JSON omits unset values. Only
	/// ColorPaletteToDb uses it; reading uses the default settings.
	/// </summary>
	private static readonly JsonSerializerSettings ColorPaletteJsonSettings = new JsonSerializerSettings
	{
		NullValueHandling = NullValueHandling.Ignore
	};

	/// <summary>
	/// Stops is stored as a JSON array. A null or empty column and the literal JSON null all yield
	/// an empty list, so Stops is never null after this call; malformed JSON raises the Json.NET
	/// exception.
	/// </summary>
	public static BusinessObject.ColorPalette ColorPalette(DataModel.ColorPalette source, BusinessObject.ColorPalette target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.ColorPalette();
		}

		DataEntity(target, source.Created, source.LastModified, source.CreatedUserId);
		target.ColorPaletteId = source.ColorPaletteId;
		target.Code = source.Code;
		target.Name = source.Name;

		target.Stops = !string.IsNullOrEmpty(source.Stops)
			? JsonConvert.DeserializeObject<List<ColorPaletteStop>>(source.Stops) ?? new List<ColorPaletteStop>()
			: new List<ColorPaletteStop>();

		return target;
	}

	/// <summary>
	/// Code and Name are trimmed, so both must be non-null. The id and audit fields are not
	/// written, and Stops is re-serialized in full on every save.
	/// </summary>
	public static DataModel.ColorPalette ColorPaletteToDb(BusinessObject.ColorPalette source, DataModel.ColorPalette target = null)
	{
		if (target == null)
		{
			target = new DataModel.ColorPalette();
		}

		target.Code = source.Code.Trim();
		target.Name = source.Name.Trim();
		target.Stops = JsonConvert.SerializeObject(source.Stops, ColorPaletteJsonSettings);

		return target;
	}

	#endregion Color Palette

	#region Color Palette Group

	/// <summary>
	/// PaletteCodes is a JSON array of palette codes; as with Stops, an absent column or the
	/// literal null reads as an empty list.
	/// </summary>
	public static BusinessObject.ColorPaletteGroup ColorPaletteGroup(DataModel.ColorPaletteGroup source, BusinessObject.ColorPaletteGroup target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.ColorPaletteGroup();
		}

		DataEntity(target, source.Created, source.LastModified, source.CreatedUserId);
		target.ColorPaletteGroupId = source.ColorPaletteGroupId;
		target.Code = source.Code;
		target.Name = source.Name;
		target.PaletteCodes = !string.IsNullOrEmpty(source.PaletteCodes)
			? JsonConvert.DeserializeObject<List<string>>(source.PaletteCodes) ?? new List<string>()
			: new List<string>();

		return target;
	}

	/// <summary>
	/// A null PaletteCodes list serializes as the text null, which ColorPaletteGroup reads back as
	/// an empty list, so null and empty lists round-trip to the same result.
	/// </summary>
	public static DataModel.ColorPaletteGroup ColorPaletteGroupToDb(BusinessObject.ColorPaletteGroup source, DataModel.ColorPaletteGroup target = null)
	{
		if (target == null)
		{
			target = new DataModel.ColorPaletteGroup();
		}

		target.Code = source.Code.Trim();
		target.Name = source.Name.Trim();
		target.PaletteCodes = JsonConvert.SerializeObject(source.PaletteCodes);

		return target;
	}

	#endregion Color Palette Group

	#region ContinuousAction

	/// <summary>
	/// Target is stored as an integer and cast back without a range check, so an undefined number
	/// yields an enum value with no named member. A null Loop reads as 1.
	/// </summary>
	public static BusinessObject.ContinuousAction ContinuousAction(DataModel.ContinuousAction source,
		BusinessObject.ContinuousAction target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.ContinuousAction();
		}

		target.ContinuousActionId = source.ContinuousActionId;
		target.Target = (ContinuousActionTarget)source.Target;
		target.TargetCode = source.TargetCode;
		target.MinValue = source.MinValue;
		target.MaxValue = source.MaxValue;
		target.Inverted = source.Inverted;
		target.Loop = source.Loop ?? 1;
		return target;
	}

	/// <summary>
	/// Loop is written as it is; the default of 1 applies only when a null is read.
	/// </summary>
	public static DataModel.ContinuousAction ContinuousActionToDb(BusinessObject.ContinuousAction source,
		DataModel.ContinuousAction target = null)
	{
		if (target == null)
		{
			target = new DataModel.ContinuousAction();
		}

		target.Target = (int)source.Target;
		target.TargetCode = source.TargetCode;
		target.MinValue = source.MinValue;
		target.MaxValue = source.MaxValue;
		target.Inverted = source.Inverted;
		target.Loop = source.Loop;
		return target;
	}

	#endregion ContinuousAction

	#region Control Surface

	/// <summary>
	/// Builds a whole surface graph: scalar settings, banks in BankIndex order, sections in Ordinal
	/// order, and assignments linked to both. Banks, Sections and Assignments must be loaded on
	/// source, since the LINQ calls throw on a null collection. Transport falls back to ComPort;
	/// LedProtocol and DeviceModel fall back to None, and both MIDI network modes to Off.
	/// </summary>
	public static BusinessObject.ControlSurface ControlSurface(DataModel.ControlSurface source,
		BusinessObject.ControlSurface target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.ControlSurface();
		}

		target.ControlSurfaceId = source.ControlSurfaceId;
		target.Name = source.Name;
		target.Transport = Enum.TryParse<ControlSurfaceTransport>(source.Transport, true, out var transport)
			? transport
			: ControlSurfaceTransport.ComPort;
		// Type is parsed only when the column has text; when it is empty or names no member, it is
		// derived from the already resolved Transport through FromTransport, which is why
		// Transport is assigned first.
		target.Type = !string.IsNullOrEmpty(source.Type) && Enum.TryParse<ControlSurfaceType>(source.Type, true, out var csType)
			? csType
			: target.Transport.FromTransport();
		target.Settings = source.Settings;
		target.LedProtocol = Enum.TryParse<ControlSurfaceLedProtocol>(source.LedProtocol, true, out var ledProtocol)
			? ledProtocol
			: ControlSurfaceLedProtocol.None;
		target.Model = source.Model;
		target.DeviceModel = Enum.TryParse<ControlSurfaceDeviceModel>(source.DeviceModel, true, out var deviceModel)
			? deviceModel
			: ControlSurfaceDeviceModel.None;
		target.Enabled = source.Enabled;
		target.SerialNumber = source.SerialNumber;
		target.NetworkAddress = source.NetworkAddress;
		target.NetworkPort = source.NetworkPort;
		target.MidiPortName = source.MidiPortName;
		target.MidiPortId = source.MidiPortId;
		target.OscClientId = source.OscClientId;
		// The linked client is mapped only when it is loaded and not soft-deleted; a deleted
		// client gives a null OscClient while OscClientId above still holds its key.
		target.OscClient = source.OscClient is { Deleted: null }
			? OscClient(source.OscClient)
			: null;
		target.RtpMidiMode = Enum.TryParse<ControlSurfaceRtpMidiMode>(source.RtpMidiMode, true, out var rtpMode)
			? rtpMode
			: ControlSurfaceRtpMidiMode.Off;
		target.RtpMidiSessionName = source.RtpMidiSessionName;
		target.RtpMidiPort = source.RtpMidiPort;
		target.RtpMidiRemoteHost = source.RtpMidiRemoteHost;
		target.RtpMidiRemotePort = source.RtpMidiRemotePort;
		target.NetworkMidi2Mode = Enum.TryParse<ControlSurfaceNetworkMidi2Mode>(source.NetworkMidi2Mode, true, out var nm2Mode)
			? nm2Mode
			: ControlSurfaceNetworkMidi2Mode.Off;
		target.NetworkMidi2SessionName = source.NetworkMidi2SessionName;
		target.NetworkMidi2Port = source.NetworkMidi2Port;
		target.NetworkMidi2RemoteHost = source.NetworkMidi2RemoteHost;
		target.NetworkMidi2RemotePort = source.NetworkMidi2RemotePort;

		// This ordering fixes the order of target.Banks; each bank's own Assignments list gets
		// slot order from the loop below.
		var banks = source.Banks
			.OrderBy(b => b.BankIndex)
			.Select(b => ControlSurfaceBank(b))
			.ToList();

		// Key lookup used to wire assignments to their bank; ToDictionary throws if two banks
		// share an id, and the same holds for sections below.
		var bankDictionary = banks.ToDictionary(b => b.ControlSurfaceBankId);

		var sections = source.Sections
			.OrderBy(s => s.Ordinal)
			.Select(s => ControlSurfaceSection(s))
			.ToList();

		var sectionDictionary = sections.ToDictionary(s => s.ControlSurfaceSectionId);

		target.Banks = banks;
		target.Sections = sections;

		var assignments = new List<BusinessObject.ControlSurfaceAssignment>();

		// Walking assignments in SlotIndex order leaves each section's and bank's Assignments list
		// in slot order too. Links are set both ways, assignment to parent and parent to
		// assignment. An assignment whose section or bank is not among the loaded ones keeps that
		// link unset but is still added to target.Assignments.
		foreach (var assignment in source.Assignments.OrderBy(a => a.SlotIndex))
		{
			var assignmentBo = ControlSurfaceAssignment(assignment);

			if (sectionDictionary.TryGetValue(assignment.ControlSurfaceSectionId, out var sectionBo))
			{
				assignmentBo.Section = sectionBo;
				sectionBo.Assignments.Add(assignmentBo);
			}

			// ControlSurfaceBankId is nullable; a null key means the assignment belongs to no bank
			// and the dictionary is not consulted.
			if (assignment.ControlSurfaceBankId != null
				&& bankDictionary.TryGetValue(assignment.ControlSurfaceBankId.Value, out var bankBo))
			{
				assignmentBo.Bank = bankBo;
				bankBo.Assignments.Add(assignmentBo);
			}

			assignments.Add(assignmentBo);
		}

		target.Assignments = assignments;
		// DataEntity only sets audit fields, so running it after the graph is built does not
		// affect the links above.
		DataEntity(target, source.Created, source.LastModified, source.CreatedUserId);

		return target;
	}

	/// <summary>
	/// Writes only the surface's own columns: banks, sections, assignments and the OscClient
	/// navigation are not touched, and only OscClientId links the client. Each enum is stored as
	/// its upper-cased name, which ControlSurface parses case-insensitively.
	/// </summary>
	public static DataModel.ControlSurface ControlSurfaceToDb(BusinessObject.ControlSurface source,
		DataModel.ControlSurface target = null)
	{
		if (target == null)
		{
			target = new DataModel.ControlSurface();
		}

		target.Name = source.Name;
		target.Type = source.Type.ToString().ToUpper();
		target.Transport = source.Transport.ToString().ToUpper();
		target.Settings = source.Settings;
		target.LedProtocol = source.LedProtocol.ToString().ToUpper();
		target.Model = source.Model;
		target.DeviceModel = source.DeviceModel.ToString().ToUpper();
		target.Enabled = source.Enabled;
		target.SerialNumber = source.SerialNumber;
		target.NetworkAddress = source.NetworkAddress;
		target.NetworkPort = source.NetworkPort;
		target.MidiPortName = source.MidiPortName;
		target.MidiPortId = source.MidiPortId;
		target.OscClientId = source.OscClientId;
		target.RtpMidiMode = source.RtpMidiMode.ToString().ToUpper();
		target.RtpMidiSessionName = source.RtpMidiSessionName;
		target.RtpMidiPort = source.RtpMidiPort;
		target.RtpMidiRemoteHost = source.RtpMidiRemoteHost;
		target.RtpMidiRemotePort = source.RtpMidiRemotePort;
		target.NetworkMidi2Mode = source.NetworkMidi2Mode.ToString().ToUpper();
		target.NetworkMidi2SessionName = source.NetworkMidi2SessionName;
		target.NetworkMidi2Port = source.NetworkMidi2Port;
		target.NetworkMidi2RemoteHost = source.NetworkMidi2RemoteHost;
		target.NetworkMidi2RemotePort = source.NetworkMidi2RemotePort;

		return target;
	}

	/// <summary>
	/// Maps one assignment with its optional MIDI and OSC bindings, trigger action, continuous
	/// action and appearance, each null when its row is absent. Section is not set here;
	/// ControlSurface links it. TriggerActionBase parses strictly and throws on an unrecognized
	/// action type.
	/// </summary>
	public static BusinessObject.ControlSurfaceAssignment ControlSurfaceAssignment(DataModel.ControlSurfaceAssignment source,
		BusinessObject.ControlSurfaceAssignment target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.ControlSurfaceAssignment();
		}

		target.ControlSurfaceAssignmentId = source.ControlSurfaceAssignmentId;
		target.Label = source.Label;
		target.SlotIndex = source.SlotIndex;

		target.Bank = null; // assigned externally

		target.MidiBinding = source.MidiBinding != null
			? MidiBinding(source.MidiBinding)
			: null;

		target.OscBinding = source.OscBinding != null
			? OscBinding(source.OscBinding)
			: null;

		target.Action = source.TriggerAction != null ? TriggerActionBase(source.TriggerAction) : null;

		target.ContinuousAction = source.ContinuousAction != null ? ContinuousAction(source.ContinuousAction) : null;

		target.Appearance = source.ButtonAppearance != null ? ButtonAppearance(source.ButtonAppearance) : null;

		target.HoldToConfirm = source.HoldToConfirm;
		target.ShowValue = source.ShowValue;
		target.ValueFormat = source.ValueFormat;

		return target;
	}

	/// <summary>
	/// Writes only the scalar columns; bindings, actions, appearance, section and bank are left to
	/// the caller. A blank or whitespace ValueFormat is stored as null and any other value trimmed,
	/// e.g. " 0.0 " becomes "0.0".
	/// </summary>
	public static DataModel.ControlSurfaceAssignment ControlSurfaceAssignmentToDb(BusinessObject.ControlSurfaceAssignment source,
		DataModel.ControlSurfaceAssignment target = null)
	{
		if (target == null)
		{
			target = new DataModel.ControlSurfaceAssignment();
		}

		target.Label = source.Label;
		target.SlotIndex = source.SlotIndex;
		target.HoldToConfirm = source.HoldToConfirm;
		target.ShowValue = source.ShowValue;
		target.ValueFormat = string.IsNullOrWhiteSpace(source.ValueFormat) ? null : source.ValueFormat.Trim();

		return target;
	}

	/// <summary>
	/// Maps the bank itself with the same On/Off to Active/Inactive color naming as
	/// ButtonAppearance; its Assignments list is filled by ControlSurface.
	/// </summary>
	public static BusinessObject.ControlSurfaceBank ControlSurfaceBank(DataModel.ControlSurfaceBank source,
		BusinessObject.ControlSurfaceBank target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.ControlSurfaceBank();
		}

		target.ControlSurfaceBankId = source.ControlSurfaceBankId;
		target.BankIndex = source.BankIndex;
		target.Label = source.Label;
		target.DefaultIndicatorColorActive = source.DefaultIndicatorColorOn;
		target.DefaultIndicatorColorInactive = source.DefaultIndicatorColorOff;

		return target;
	}

	public static DataModel.ControlSurfaceBank ControlSurfaceBankToDb(BusinessObject.ControlSurfaceBank source,
		DataModel.ControlSurfaceBank target = null)
	{
		if (target == null)
		{
			target = new DataModel.ControlSurfaceBank();
		}

		target.BankIndex = source.BankIndex;
		target.Label = source.Label;
		target.DefaultIndicatorColorOn = source.DefaultIndicatorColorActive;
		target.DefaultIndicatorColorOff = source.DefaultIndicatorColorInactive;

		return target;
	}

	/// <summary>
	/// An empty or unknown WidgetType or InputMode falls back to default, the member whose value is
	/// 0.
	/// </summary>
	public static BusinessObject.ControlSurfaceSection ControlSurfaceSection(DataModel.ControlSurfaceSection source, BusinessObject.ControlSurfaceSection target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.ControlSurfaceSection();
		}

		target.ControlSurfaceSectionId = source.ControlSurfaceSectionId;
		target.Ordinal = source.Ordinal;
		target.Label = source.Label;
		target.GridColumns = source.GridColumns;
		target.LayoutReversed = source.LayoutReversed;
		target.BankScoped = source.BankScoped;
		target.WidgetType = Enum.TryParse<ControlSurfaceWidgetType>(source.WidgetType, true, out var type)
			? type
			: default;
		target.InputMode = Enum.TryParse<ContinuousInputMode>(source.InputMode, true, out var mode)
			? mode
			: default;

		return target;
	}

	public static DataModel.ControlSurfaceSection ControlSurfaceSectionToDb(BusinessObject.ControlSurfaceSection source, DataModel.ControlSurfaceSection target = null)
	{
		if (target == null)
		{
			target = new DataModel.ControlSurfaceSection();
		}

		target.Ordinal = source.Ordinal;
		target.Label = source.Label;
		target.GridColumns = source.GridColumns;
		target.LayoutReversed = source.LayoutReversed;
		target.BankScoped = source.BankScoped;
		target.WidgetType = source.WidgetType.ToString().ToUpper();
		target.InputMode = source.InputMode.ToString().ToUpper();

		return target;
	}

	#endregion Control Surface

	#region Control Value

	/// <summary>
	/// Kind falls back to Selector. Choices is stored as JSON; a null or empty column and the
	/// literal null read as an empty list. Drives is mapped from its loaded continuous action and
	/// is null when none is linked.
	/// </summary>
	public static BusinessObject.ControlValue ControlValue(DataModel.ControlValue source, BusinessObject.ControlValue target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.ControlValue();
		}

		DataEntity(target, source.Created, source.LastModified, source.CreatedUserId);
		target.ControlValueId = source.ControlValueId;
		target.Name = source.Name;
		target.Code = source.Code;
		target.Enabled = source.Enabled;
		if (Enum.TryParse<ControlValueKinds>(source.Kind, true, out var kind))
		{
			target.Kind = kind;
		}
		else
		{
			target.Kind = ControlValueKinds.Selector;
		}
		target.PluginName = source.PluginName;
		target.ControlId = source.ControlId;
		target.StatusControlId = source.StatusControlId;
		target.StepSize = source.StepSize;
		target.WrapSelector = source.WrapSelector;
		if (!string.IsNullOrEmpty(source.ChoicesJson))
		{
			target.Choices = JsonConvert.DeserializeObject<List<ControlValueChoice>>(source.ChoicesJson)
				?? new List<ControlValueChoice>();
		}
		else
		{
			target.Choices = new List<ControlValueChoice>();
		}

		target.CounterMin = source.CounterMin;
		target.CounterMax = source.CounterMax;
		target.CounterStep = source.CounterStep;
		target.CounterWrap = source.CounterWrap;
		target.MuteControlId = source.MuteControlId;
		target.UnmuteOnLevelChange = source.UnmuteOnLevelChange;
		target.Drives = source.Drives != null
			? ContinuousAction(source.Drives)
			: null;

		return target;
	}

	/// <summary>
	/// Code is trimmed and must be non-null, while Name is written untrimmed. Drives is not written
	/// here.
	/// </summary>
	public static DataModel.ControlValue ControlValueToDb(BusinessObject.ControlValue source, DataModel.ControlValue target = null)
	{
		if (target == null)
		{
			target = new DataModel.ControlValue();
		}

		target.Name = source.Name;
		target.Code = source.Code.Trim();
		target.Enabled = source.Enabled;
		target.Kind = source.Kind.ToString().ToUpper();
		target.PluginName = source.PluginName;
		target.ControlId = source.ControlId;
		target.StatusControlId = source.StatusControlId;
		target.StepSize = source.StepSize;
		target.WrapSelector = source.WrapSelector;
		// An empty or null Choices list is stored as null rather than "[]"; ControlValue reads
		// both back as an empty list.
		if (source.Choices?.Count > 0)
		{
			target.ChoicesJson = JsonConvert.SerializeObject(source.Choices);
		}
		else
		{
			target.ChoicesJson = null;
		}

		target.CounterMin = source.CounterMin;
		target.CounterMax = source.CounterMax;
		target.CounterStep = source.CounterStep;
		target.CounterWrap = source.CounterWrap;
		target.MuteControlId = source.MuteControlId;
		target.UnmuteOnLevelChange = source.UnmuteOnLevelChange;

		return target;
	}

	#endregion Control Value

	#region Cue

	/// <summary>
	/// CueType falls back to Unknown. Durations are stored as raw numbers and wrapped in
	/// Milliseconds here; CueToDb unwraps them through InternalValue.
	/// </summary>
	public static BusinessObject.Cue Cue(DataModel.Cue source, BusinessObject.Cue target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.Cue();
		}

		DataEntity(target, source.Created, source.LastModified, source.CreatedUserId);
		target.CueId = source.CueId;
		target.Name = source.Name;
		target.Description = source.Description;
		target.Code = source.Code;

		if (Enum.TryParse<CueTypes>(source.CueType, true, out var parsedType))
		{
			target.CueType = parsedType;
		}
		else
		{
			target.CueType = CueTypes.Unknown;
		}

		target.Bytes = source.Bytes;
		target.StoredBytes = source.StoredBytes;
		target.FileDurationMS = new Milliseconds(source.DurationMS);
		target.PeriodMS = new Milliseconds(source.PeriodMS);
		target.OnlyAdmin = source.OnlyAdmin;
		target.Bounce = source.Bounce;
		target.SoundId = source.SoundId;
		target.SoundLoop = source.SoundLoop;
		target.ContentHash = source.ContentHash;
		// UsedCosmosIds is a comma list, e.g. "3,7,12" gives [3, 7, 12], and an empty column gives
		// an empty list. int.Parse throws on any piece that is not a number.
		if (string.IsNullOrEmpty(source.UsedCosmosIds))
		{
			target.UsedCosmosIds = new List<int>();
		}
		else
		{
			target.UsedCosmosIds = source.UsedCosmosIds.Split(",").Select(x => int.Parse(x)).ToList();
		}

		target.ExternalId = source.ExternalId;
		target.ChannelStart = source.ChannelStart;
		target.ChannelEnd = source.ChannelEnd;
		target.InPointMS = source.InPointMS;
		target.OutPointMS = source.OutPointMS;
		target.RestartSoundAtLoop = source.RestartSoundAtLoop;
		target.Favorite = source.Favorite;
		target.SoundVolume = source.SoundVolume;
		target.Dimmer = source.Dimmer;
		target.SoundOffsetMS = source.SoundOffsetMS;
		target.ZoneId = source.ZoneId;
		target.PlaybackLayer = source.PlaybackLayer;
		target.Priority = source.Priority;

		return target;
	}

	/// <summary>
	/// Code is trimmed and must be non-null. Audit fields and CueId are not written.
	/// </summary>
	public static DataModel.Cue CueToDb(BusinessObject.Cue source, DataModel.Cue target = null)
	{
		if (target == null)
		{
			target = new DataModel.Cue();
		}

		target.Name = source.Name;
		target.Description = source.Description;
		target.Code = source.Code.Trim();
		target.CueType = source.CueType.ToString().ToUpper();
		target.Bytes = source.Bytes;
		target.StoredBytes = source.StoredBytes;
		target.DurationMS = source.FileDurationMS.InternalValue;
		target.PeriodMS = source.PeriodMS.InternalValue;
		target.OnlyAdmin = source.OnlyAdmin;
		target.Bounce = source.Bounce;
		target.SoundId = source.SoundId;
		target.SoundLoop = source.SoundLoop;
		target.ContentHash = source.ContentHash;

		// A null list is stored as an empty string, and an empty list joins to that same empty
		// string; Cue reads both back as an empty list.
		if (source.UsedCosmosIds != null)
		{
			target.UsedCosmosIds = string.Join(',', source.UsedCosmosIds);
		}
		else
		{
			target.UsedCosmosIds = string.Empty;
		}

		target.ExternalId = source.ExternalId;
		target.ChannelStart = source.ChannelStart;
		target.ChannelEnd = source.ChannelEnd;
		target.InPointMS = source.InPointMS;
		target.OutPointMS = source.OutPointMS;
		target.RestartSoundAtLoop = source.RestartSoundAtLoop;
		target.Favorite = source.Favorite;
		target.SoundVolume = source.SoundVolume;
		target.Dimmer = source.Dimmer;
		target.SoundOffsetMS = source.SoundOffsetMS;
		target.ZoneId = source.ZoneId;
		target.PlaybackLayer = source.PlaybackLayer;
		target.Priority = source.Priority;

		return target;
	}

	#endregion Cue

	#region CueFadeMask

	/// <summary>
	/// The stored byte array is expanded to one bool per byte, and only the byte value 1 counts as
	/// set: bytes {1, 0, 2} give {true, false, false}. A null Bitmask throws.
	/// </summary>
	public static BusinessObject.CueFadeMask CueFadeMask(DataModel.CueFadeMask source, BusinessObject.CueFadeMask target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.CueFadeMask();
		}

		target.CueFadeMaskId = source.CueFadeMaskId;
		target.CosmosId = source.CosmosId;
		target.Bitmask = source.Bitmask.Select(x => x == 1).ToArray();
		target.Enabled = source.Enabled;

		return target;
	}

	/// <summary>
	/// Each flag is written back as 1 or 0, so the array length is kept and CueFadeMask reads it
	/// back unchanged.
	/// </summary>
	public static DataModel.CueFadeMask CueFadeMaskToDb(BusinessObject.CueFadeMask source, DataModel.CueFadeMask target = null)
	{
		if (target == null)
		{
			target = new DataModel.CueFadeMask();
		}

		target.CosmosId = source.CosmosId;
		target.Bitmask = source.Bitmask.Select(x => (byte)(x ? 1 : 0)).ToArray();
		target.Enabled = source.Enabled;

		return target;
	}

	#endregion CueFadeMask

	#region DataEntity

	/// <summary>
	/// Copies the three audit fields onto any business entity and returns the same instance. Read
	/// mappers call it with the row's values; most ToDb mappers leave these columns unwritten.
	/// </summary>
	public static BusinessObject.DataEntity DataEntity(BusinessObject.DataEntity target, DateTimeOffset created, DateTimeOffset? lastModified, int? createdUserId)
	{
		target.Created = created;
		target.LastModified = lastModified;
		target.CreatedUserId = createdUserId;
		return target;
	}

	#endregion DataEntity

	#region Effect

	/// <summary>
	/// Generator has no fallback: an unknown name leaves target.Generator unchanged. Parameters is
	/// a JSON object of names to numbers and Colors a JSON array; absent columns or the literal
	/// null read as empty collections. An empty PaletteCode is normalized to null.
	/// </summary>
	public static BusinessObject.Effect Effect(DataModel.Effect source, BusinessObject.Effect target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.Effect();
		}

		DataEntity(target, source.Created, source.LastModified, source.CreatedUserId);
		target.EffectId = source.EffectId;
		target.Name = source.Name;
		target.Code = source.Code;

		if (Enum.TryParse(source.Generator, true, out BusinessObject.EffectGenerator.GeneratorType generatorType))
		{
			target.Generator = generatorType;
		}

		target.Parameters = !string.IsNullOrEmpty(source.Parameters)
			? JsonConvert.DeserializeObject<Dictionary<string, double>>(source.Parameters) ?? new Dictionary<string, double>()
			: new Dictionary<string, double>();
		target.Colors = !string.IsNullOrEmpty(source.Colors)
			? JsonConvert.DeserializeObject<List<string>>(source.Colors) ?? new List<string>()
			: new List<string>();
		target.PaletteCode = string.IsNullOrEmpty(source.PaletteCode) ? null : source.PaletteCode;

		return target;
	}

	/// <summary>
	/// Generator uses ToUpperInvariant, so the stored name does not depend on the current culture.
	/// Parameters is always serialized, while an empty Colors list is stored as null; Colors must
	/// be non-null because its Count is read. A whitespace PaletteCode becomes null, any other
	/// value is trimmed.
	/// </summary>
	public static DataModel.Effect EffectToDb(BusinessObject.Effect source, DataModel.Effect target = null)
	{
		if (target == null)
		{
			target = new DataModel.Effect();
		}

		target.Name = source.Name;
		target.Code = source.Code.Trim();
		target.Generator = source.Generator.ToString().ToUpperInvariant();
		target.Parameters = JsonConvert.SerializeObject(source.Parameters);
		target.Colors = source.Colors.Count > 0 ? JsonConvert.SerializeObject(source.Colors) : null;
		target.PaletteCode = string.IsNullOrWhiteSpace(source.PaletteCode) ? null : source.PaletteCode.Trim();

		return target;
	}

	#endregion Effect

	#region FixtureInstance

	/// <summary>
	/// The zone name is supplied by the caller rather than read from a navigation. A fixture uses
	/// either a plugin profile code or a numeric profile id: with a code, FixtureProfileId is
	/// derived from it through PluginProfileCatalog; without one, a null id becomes 0 and
	/// PluginProfileCode is cleared.
	/// </summary>
	public static BusinessObject.FixtureInstance FixtureInstance(DataModel.FixtureInstance source, string zoneName, BusinessObject.FixtureInstance target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.FixtureInstance();
		}

		target.FixtureInstanceId = source.FixtureInstanceId;
		if (!string.IsNullOrEmpty(source.PluginProfileCode))
		{
			target.FixtureProfileId = BusinessObject.PluginProfileCatalog.IdFromCode(source.PluginProfileCode);
			target.PluginProfileCode = source.PluginProfileCode;
		}
		else
		{
			target.FixtureProfileId = source.FixtureProfileId.GetValueOrDefault();
			target.PluginProfileCode = null;
		}
		target.ZoneId = source.ZoneId;
		target.ZoneName = zoneName;
		target.Name = source.Name;
		target.Code = source.Code;
		target.StartChannel = source.StartChannel;
		target.CosmosId = source.CosmosId;
		target.Personality = source.Personality;
		target.Copies = source.Copies;
		target.Enabled = source.Enabled;

		// CustomOptions is a JSON object of string values; when the JSON is the literal null,
		// target keeps the dictionary it already had.
		if (source.CustomOptions != null)
		{
			var customOptions = JsonConvert.DeserializeObject<Dictionary<string, string>>(source.CustomOptions);
			if (customOptions != null)
				target.CustomOptions = customOptions;
		}

		// HiddenFunctions is a JSON array of names; an empty column, which FixtureInstanceToDb
		// writes when nothing is hidden, leaves target's existing list in place.
		if (!string.IsNullOrEmpty(source.HiddenFunctions))
		{
			var hidden = JsonConvert.DeserializeObject<List<string>>(source.HiddenFunctions);
			if (hidden != null)
				target.HiddenFunctions = hidden;
		}

		// Cleared first so that a reused target never keeps stale trims when the column is empty.
		// Stored trims are normalized against Copies on read, just as FixtureInstanceToDb does on
		// write.
		target.IntensityTrims = null;
		if (!string.IsNullOrEmpty(source.IntensityTrims))
		{
			var trims = JsonConvert.DeserializeObject<double[]>(source.IntensityTrims);
			target.IntensityTrims = BusinessObject.FixtureInstance.NormalizeIntensityTrims(trims, source.Copies);
		}

		// The curve is parsed from its stored wire name, the form FixtureInstanceToDb writes with
		// ToWireName.
		target.DimmerCurve = BusinessObject.DimmerCurves.Parse(source.DimmerCurve);

		return target;
	}

	/// <summary>
	/// Profile identity is exclusive on the row: a plugin code clears FixtureProfileId, and a
	/// numeric id clears PluginProfileCode. Code is trimmed and must be non-null.
	/// </summary>
	public static DataModel.FixtureInstance FixtureInstanceToDb(BusinessObject.FixtureInstance source, DataModel.FixtureInstance target = null)
	{
		if (target == null)
		{
			target = new DataModel.FixtureInstance();
		}

		if (!string.IsNullOrEmpty(source.PluginProfileCode))
		{
			target.FixtureProfileId = null;
			target.PluginProfileCode = source.PluginProfileCode;
		}
		else
		{
			target.FixtureProfileId = source.FixtureProfileId;
			target.PluginProfileCode = null;
		}
		target.ZoneId = source.ZoneId;
		target.Name = source.Name;
		target.Code = source.Code.Trim(); 
		target.StartChannel = source.StartChannel;
		target.CosmosId = source.CosmosId;
		target.Personality = source.Personality;
		target.Copies = source.Copies;
		target.Enabled = source.Enabled;

		// A null dictionary is stored as an empty string rather than null, and an empty or null
		// HiddenFunctions list likewise, so these columns hold text even when unset.
		if (source.CustomOptions != null)
		{
			target.CustomOptions = JsonConvert.SerializeObject(source.CustomOptions);
		}
		else
		{
			target.CustomOptions = string.Empty;
		}

		if (source.HiddenFunctions != null && source.HiddenFunctions.Count > 0)
		{
			target.HiddenFunctions = JsonConvert.SerializeObject(source.HiddenFunctions);
		}
		else
		{
			target.HiddenFunctions = string.Empty;
		}

		// Trims are normalized against Copies before saving; a null result is stored as an empty
		// string, which FixtureInstance reads as no trims.
		var trims = BusinessObject.FixtureInstance.NormalizeIntensityTrims(source.IntensityTrims, source.Copies);
		target.IntensityTrims = trims != null ? JsonConvert.SerializeObject(trims) : string.Empty;
		target.DimmerCurve = source.DimmerCurve.HasValue
			? BusinessObject.DimmerCurves.ToWireName(source.DimmerCurve.Value)
			: null;

		return target;
	}

	#endregion FixtureInstance

	#region FixtureProfile

	/// <summary>
	/// The profile body is JSON in Content whose layout is chosen by ContentType: null selects the
	/// first layout and "fixtureprofile/1" the second, matched exactly and case-sensitively; any
	/// other type throws NotImplementedException.
	/// </summary>
	public static BusinessObject.FixtureProfile FixtureProfile(DataModel.FixtureProfile source, BusinessObject.FixtureProfile target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.FixtureProfile();
		}

		switch (source.ContentType)
		{
			case null:
				PopulateFromVersion0(source.Content, target);
				break;
			case "fixtureprofile/1":
				PopulateFromVersion1(source.Content, target);
				break;
			default:
				throw new NotImplementedException("Unsupported content type: " + source.ContentType);
		}

		// Identity columns are applied after the content is populated, so the row's id,
		// ExternalId, Name and Manufacturer replace any values the JSON body set.
		target.FixtureProfileId = source.FixtureProfileId;
		target.ExternalId = source.ExternalId;
		target.Name = source.Name;
		target.Manufacturer = source.Manufacturer;		
		return target;
	}

	/// <summary>
	/// Deserializes the first content layout and lets it fill target. Any exception, from
	/// unreadable JSON or from Populate, ends the attempt without reaching the caller, so target
	/// keeps whatever fields were set before it.
	/// </summary>
	private static void PopulateFromVersion0(string content, BusinessObject.FixtureProfile target)
	{
		try
		{
			var version0 = JsonConvert.DeserializeObject<FixtureProfileVersion0>(content);
			version0.Populate(target);
		}
		catch 
		{
		}
	}

	/// <summary>
	/// Same as PopulateFromVersion0 for the "fixtureprofile/1" layout, with the same handling of
	/// exceptions.
	/// </summary>
	private static void PopulateFromVersion1(string content, BusinessObject.FixtureProfile target)
	{
		try
		{
			var version1 = JsonConvert.DeserializeObject<FixtureProfileVersion1>(content);
			version1.Populate(target);
		}
		catch
		{
		}
	}
	
	/// <summary>
	/// Always saves in the "fixtureprofile/1" layout, so a profile read from the older layout is
	/// stored in the newer one on its next save. StringEnumConverter stores enums in the body as
	/// names rather than numbers. A null ExternalId is written as an empty string.
	/// </summary>
	public static DataModel.FixtureProfile FixtureProfileToDb(BusinessObject.FixtureProfile source, DataModel.FixtureProfile target = null)
	{
		if (target == null)
		{
			target = new DataModel.FixtureProfile();
		}

		target.Name = source.Name;
		target.Manufacturer = source.Manufacturer;
		target.ExternalId = source.ExternalId ?? string.Empty;
		var version1 = new FixtureProfileVersion1(source);

		target.ContentType = "fixtureprofile/1";
		target.Content = JsonConvert.SerializeObject(version1, new JsonSerializerSettings { Converters = new List<JsonConverter> { new StringEnumConverter() } });

		return target;
	}

	#endregion FixtureProfile

	#region InputMapping

	/// <summary>
	/// An empty or unknown PortType reads as ArtNet.
	/// </summary>
	public static BusinessObject.InputMapping InputMapping(DataModel.InputMapping source, BusinessObject.InputMapping target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.InputMapping();
		}

		target.InputMappingId = source.InputMappingId;
		target.PortType = System.Enum.TryParse<StreamPortTypes>(source.PortType, true, out var parsedPortType) ? parsedPortType : StreamPortTypes.ArtNet;
		target.StartUniverseId = source.StartUniverseId;
		target.UniverseCount = source.UniverseCount;
		target.StartCosmosId = source.StartCosmosId;
		target.Enabled = source.Enabled;

		return target;
	}

	public static DataModel.InputMapping InputMappingToDb(BusinessObject.InputMapping source, DataModel.InputMapping target = null)
	{
		if (target == null)
		{
			target = new DataModel.InputMapping();
		}

		target.PortType = source.PortType.ToString().ToUpper();
		target.StartUniverseId = source.StartUniverseId;
		target.UniverseCount = source.UniverseCount;
		target.StartCosmosId = source.StartCosmosId;
		target.Enabled = source.Enabled;

		return target;
	}

	#endregion InputMapping

	#region InputTrigger

	/// <summary>
	/// Reads a trigger with per-field fallbacks: Type to Unknown, Mode to Edge and DmxTriggerMode
	/// to Unknown. ContinuousAction is null when none is linked.
	/// </summary>
	public static BusinessObject.InputTrigger InputTrigger(DataModel.InputTrigger source, BusinessObject.InputTrigger target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.InputTrigger();
		}

		DataEntity(target, source.Created, source.LastModified, source.CreatedUserId);
		target.InputTriggerId = source.InputTriggerId;
		target.Name = source.Name;
		target.Enabled = source.Enabled;
		target.Code = source.Code;
		if (Enum.TryParse<TriggerTypes>(source.Type, true, out var parsedType))
		{
			target.Type = parsedType;
		}
		else
		{
			target.Type = TriggerTypes.Unknown;
		}
		target.Address = source.Address;
		target.StartPayload = source.StartPayload;
		target.StopPayload = source.StopPayload;
		target.Port = source.Port;
		target.UniverseId = source.UniverseId;
		target.Channel = source.Channel;
		target.Threshold = source.Threshold;
		target.ExternalId = source.ExternalId;
		target.SatelliteUnitApiId = source.SatelliteUnitApiId;
		target.Mode = Enum.TryParse<TriggerModes>(source.Mode, true, out var modeParsed)
			? modeParsed
			: TriggerModes.Edge;
		target.InputMin = source.InputMin;
		target.InputMax = source.InputMax;
		target.InputJsonPath = source.InputJsonPath;
		target.ValueTransformScriptCode = source.ValueTransformScriptCode;
		target.ContinuousAction = source.ContinuousAction != null
			? ContinuousAction(source.ContinuousAction)
			: null;

		if (Enum.TryParse<DmxTriggerModes>(source.DmxTriggerMode, true, out var parsedMode))
		{
			target.DmxTriggerMode = parsedMode;
		}
		else
		{
			target.DmxTriggerMode = DmxTriggerModes.Unknown;
		}

		// A missing action row becomes a placeholder of type None, so Action is never null after
		// this call.
		if (source.TriggerAction != null)
		{
			target.Action = TriggerActionBase(source.TriggerAction);
		}
		else
		{
			target.Action = new BusinessObject.TriggerActionBase()
			{
				Type = TriggerActionTypes.None
			};
		}

		return target;
	}

	#endregion InputTrigger

	#region InstalledPlugin

	/// <summary>
	/// Source defaults to "UPLOAD" when the column is null or empty.
	/// </summary>
	public static BusinessObject.InstalledPlugin InstalledPlugin(DataModel.InstalledPlugin source, BusinessObject.InstalledPlugin target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.InstalledPlugin();
		}

		DataEntity(target, source.Created, source.LastModified, source.CreatedUserId);
		target.InstalledPluginId = source.InstalledPluginId;
		target.Code = source.Code;
		target.Name = source.Name;
		target.Version = source.Version;
		target.Enabled = source.Enabled;
		target.PackageHash = source.PackageHash;
		target.PackageId = source.PackageId;
		target.Source = string.IsNullOrEmpty(source.Source) ? "UPLOAD" : source.Source;
		target.AvailableVersion = source.AvailableVersion;
		target.AutoUpdate = source.AutoUpdate;
		return target;
	}

	#endregion InstalledPlugin

	#region MidiBinding

	/// <summary>
	/// An empty or unknown MessageType reads as NoteOn.
	/// </summary>
	public static BusinessObject.MidiBinding MidiBinding(DataModel.MidiBinding source, BusinessObject.MidiBinding target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.MidiBinding();
		}

		target.MidiBindingId = source.MidiBindingId;
		target.MessageType = Enum.TryParse<MidiMessageType>(source.MessageType, true, out var messageType)
			? messageType
			: MidiMessageType.NoteOn;
		target.Channel = source.Channel;
		target.Number = source.Number;

		return target;
	}

	public static DataModel.MidiBinding MidiBindingToDb(BusinessObject.MidiBinding source, DataModel.MidiBinding target = null)
	{
		if (target == null)
		{
			target = new DataModel.MidiBinding();
		}

		target.MessageType = source.MessageType.ToString().ToUpper();
		target.Channel = source.Channel;
		target.Number = source.Number;

		return target;
	}

	#endregion MidiBinding

	#region PeripheralDevice

	/// <summary>
	/// Kind falls back to Online. Of the audit fields only Created is read.
	/// </summary>
	public static BusinessObject.MonitoredAttributeInfo MonitoredAttribute(DataModel.MonitoredAttribute source, BusinessObject.MonitoredAttributeInfo target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.MonitoredAttributeInfo();
		}

		target.MonitoredAttributeId = source.MonitoredAttributeId;
		target.DeviceKey = source.DeviceKey;
		target.Kind = Enum.TryParse<BusinessObject.MonitoredAttributeKinds>(source.Kind, true, out var kind)
			? kind : BusinessObject.MonitoredAttributeKinds.Online;
		target.Selector = source.Selector;
		target.ExpectedJson = source.ExpectedJson;
		target.Enabled = source.Enabled;
		target.Created = source.Created;
		return target;
	}

	/// <summary>
	/// Unlike most ToDb mappers this one copies the primary key. Kind is stored with ToString in
	/// the enum's own casing; MonitoredAttribute parses case-insensitively, so either casing reads
	/// back.
	/// </summary>
	public static DataModel.MonitoredAttribute MonitoredAttributeToDb(BusinessObject.MonitoredAttributeInfo source, DataModel.MonitoredAttribute target = null)
	{
		if (target == null)
		{
			target = new DataModel.MonitoredAttribute();
		}

		target.MonitoredAttributeId = source.MonitoredAttributeId;
		target.DeviceKey = source.DeviceKey;
		target.Kind = source.Kind.ToString();
		target.Selector = source.Selector;
		target.ExpectedJson = source.ExpectedJson;
		target.Enabled = source.Enabled;
		return target;
	}

	/// <summary>
	/// Device type and connection fall back to Unknown and the check method to None.
	/// </summary>
	public static BusinessObject.MonitoredDeviceInfo MonitoredDevice(DataModel.MonitoredDevice source, BusinessObject.MonitoredDeviceInfo target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.MonitoredDeviceInfo();
		}

		target.MonitoredDeviceId = source.MonitoredDeviceId;
		target.Name = source.Name;
		target.DeviceKey = source.DeviceKey;
		target.DeviceType = Enum.TryParse<PeripheralDeviceTypes>(source.DeviceType, true, out var devType) ? devType : PeripheralDeviceTypes.Unknown;
		target.ConnectionType = Enum.TryParse<PeripheralDeviceConnections>(source.ConnectionType, true, out var connType) ? connType : PeripheralDeviceConnections.Unknown;
		target.IPAddress = source.IPAddress;
		target.MacAddress = source.MacAddress;
		target.SerialNumber = source.SerialNumber;
		target.DevicePath = source.DevicePath;
		target.CheckMethod = Enum.TryParse<MonitoredDeviceCheckMethods>(source.CheckMethod, true, out var checkMethod) ? checkMethod : MonitoredDeviceCheckMethods.None;
		target.CheckIntervalSeconds = source.CheckIntervalSeconds;
		target.Enabled = source.Enabled;
		target.ExposeViaTunnel = source.ExposeViaTunnel;
		target.Password = source.Password;
		target.Created = source.Created;
		return target;
	}

	/// <summary>
	/// Copies the key and stores enum names in their own casing, as MonitoredAttributeToDb does;
	/// Created is not written.
	/// </summary>
	public static DataModel.MonitoredDevice MonitoredDeviceToDb(BusinessObject.MonitoredDeviceInfo source, DataModel.MonitoredDevice target = null)
	{
		if (target == null)
		{
			target = new DataModel.MonitoredDevice();
		}

		target.MonitoredDeviceId = source.MonitoredDeviceId;
		target.Name = source.Name;
		target.DeviceKey = source.DeviceKey;
		target.DeviceType = source.DeviceType.ToString();
		target.ConnectionType = source.ConnectionType.ToString();
		target.IPAddress = source.IPAddress;
		target.MacAddress = source.MacAddress;
		target.SerialNumber = source.SerialNumber;
		target.DevicePath = source.DevicePath;
		target.CheckMethod = source.CheckMethod.ToString();
		target.CheckIntervalSeconds = source.CheckIntervalSeconds;
		target.Enabled = source.Enabled;
		target.ExposeViaTunnel = source.ExposeViaTunnel;
		target.Password = source.Password;
		return target;
	}

	#endregion

	#region MusicShow

	/// <summary>
	/// Settings shared by every music-show read and write. Enum names pass through
	/// UpperCaseNamingStrategy, and the converter's second argument lets integer values be read
	/// too. Null properties are omitted, which lets default style values drop out of the stored
	/// envelope. Replace makes the deserializer assign new collections instead of adding to ones a
	/// constructor already created.
	/// </summary>
	private static readonly JsonSerializerSettings MusicShowJsonSettings = new JsonSerializerSettings
	{
		Converters = new List<JsonConverter> { new StringEnumConverter(new Common.UpperCaseNamingStrategy(), true) },
		NullValueHandling = NullValueHandling.Ignore,
		ObjectCreationHandling = ObjectCreationHandling.Replace
	};

	/// <summary>
	/// The Zones column holds the full content: either a bare zones array or an envelope with style
	/// values. Missing style values read as the defaults Brightness 1.0, Excitement 0.0 and
	/// Background 0.0, the same defaults MusicShowContentToJson leaves out when writing.
	/// </summary>
	public static BusinessObject.MusicShow MusicShow(DataModel.MusicShow source, BusinessObject.MusicShow target = null)
	{
		if (target == null)
			target = new BusinessObject.MusicShow();

		DataEntity(target, source.Created, source.LastModified, source.CreatedUserId);
		target.MusicShowId = source.MusicShowId;
		target.Code = source.Code;
		target.Name = source.Name;
		target.Description = source.Description;
		target.CrossfadeMS = source.CrossfadeMS;
		target.PaletteGroupCode = source.PaletteGroupCode;

		var content = MusicShowContentFromJson(source.Zones);
		target.Zones = content.Zones ?? new List<MusicZone>();
		target.Brightness = content.Brightness ?? 1.0;
		target.Excitement = content.Excitement ?? 0.0;
		target.Background = content.Background ?? 0.0;
		return target;
	}

	/// <summary>
	/// Code and Name are trimmed and must be non-null. The Zones column is rewritten from both the
	/// zones and the style values.
	/// </summary>
	public static DataModel.MusicShow MusicShowToDb(BusinessObject.MusicShow source, DataModel.MusicShow target = null)
	{
		if (target == null)
			target = new DataModel.MusicShow();

		target.Code = source.Code.Trim();
		target.Name = source.Name.Trim();
		target.Description = source.Description;
		target.CrossfadeMS = source.CrossfadeMS;
		target.PaletteGroupCode = source.PaletteGroupCode;
		target.Zones = MusicShowContentToJson(source);
		return target;
	}

	/// <summary>
	/// Stored envelope for a music show. The style values are nullable so that one left out of the
	/// JSON can be told apart from an explicit value and replaced by its default.
	/// </summary>
	public sealed class MusicShowContent
	{
		public double? Brightness { get; set; }
		public double? Excitement { get; set; }
		public double? Background { get; set; }
		public List<MusicZone> Zones { get; set; }
	}

	/// <summary>
	/// Accepts both stored layouts and always returns a non-null Zones list, while the style values
	/// stay null when absent. Malformed JSON raises the Json.NET exception.
	/// </summary>
	public static MusicShowContent MusicShowContentFromJson(string json)
	{
		// Leading whitespace is skipped so the first-character test below sees the real start;
		// null or blank input gives empty zones.
		var trimmed = json?.TrimStart() ?? string.Empty;
		if (trimmed.Length == 0)
			return new MusicShowContent { Zones = new List<MusicZone>() };

		// A leading '[' marks the bare zones array, which carries no style values; anything else
		// is read as the envelope object.
		if (trimmed[0] == '[')
			return new MusicShowContent { Zones = JsonConvert.DeserializeObject<List<MusicZone>>(trimmed, MusicShowJsonSettings) ?? new List<MusicZone>() };

		var content = JsonConvert.DeserializeObject<MusicShowContent>(trimmed, MusicShowJsonSettings) ?? new MusicShowContent();
		// An envelope without a Zones property still yields an empty list.
		content.Zones ??= new List<MusicZone>();
		return content;
	}

	/// <summary>
	/// Writes the bare zones array when the show reports HasDefaultStyle. Otherwise each style
	/// value equal to its default is nulled and so omitted: Brightness 0.8 with Excitement and
	/// Background at 0 stores only Brightness and Zones, and MusicShow restores the two omitted
	/// values as 0.
	/// </summary>
	public static string MusicShowContentToJson(BusinessObject.MusicShow show) =>
		show.HasDefaultStyle
			? JsonConvert.SerializeObject(show.Zones, MusicShowJsonSettings)
			: JsonConvert.SerializeObject(
				new MusicShowContent
				{
					Brightness = show.Brightness == 1.0 ? null : (double?)show.Brightness,
					Excitement = show.Excitement == 0.0 ? null : (double?)show.Excitement,
					Background = show.Background == 0.0 ? null : (double?)show.Background,
					Zones = show.Zones
				},
				MusicShowJsonSettings);

	/// <summary>Returns just the zones array from a stored music-show content blob. Both the
	/// legacy zones-array format and the current envelope are accepted.</summary>
	public static List<MusicZone> MusicShowZonesFromJson(string json) =>
		MusicShowContentFromJson(json).Zones ?? new List<MusicZone>();

	/// <summary>Serialises just the zones array.</summary>
	public static string MusicShowZonesToJson(List<MusicZone> zones) =>
		JsonConvert.SerializeObject(zones, MusicShowJsonSettings);

	#endregion MusicShow

	#region OscBinding

	public static BusinessObject.OscBinding OscBinding(DataModel.OscBinding source, BusinessObject.OscBinding target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.OscBinding();
		}

		target.OscBindingId = source.OscBindingId;
		target.AddressPath = source.AddressPath;
		target.ArgIndex = source.ArgIndex;

		return target;
	}

	public static DataModel.OscBinding OscBindingToDb(BusinessObject.OscBinding source, DataModel.OscBinding target = null)
	{
		if (target == null)
		{
			target = new DataModel.OscBinding();
		}

		target.AddressPath = source.AddressPath;
		target.ArgIndex = source.ArgIndex;

		return target;
	}

	#endregion OscBinding

	#region OscClient

	public static BusinessObject.OscClient OscClient(DataModel.OscClient source, BusinessObject.OscClient target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.OscClient();
		}

		target.OscClientId = source.OscClientId;
		target.Name = source.Name;
		target.SourceIp = source.SourceIp;
		target.AnySource = source.AnySource;
		target.FeedbackPort = source.FeedbackPort;
		target.SendStatusUpdates = source.SendStatusUpdates;
		target.FeedbackTimeoutHours = source.FeedbackTimeoutHours;
		target.Enabled = source.Enabled;
		DataEntity(target, source.Created, source.LastModified, source.CreatedUserId);

		return target;
	}

	public static DataModel.OscClient OscClientToDb(BusinessObject.OscClient source, DataModel.OscClient target = null)
	{
		if (target == null)
		{
			target = new DataModel.OscClient();
		}

		target.Name = source.Name;
		target.SourceIp = source.SourceIp;
		target.AnySource = source.AnySource;
		target.FeedbackPort = source.FeedbackPort;
		target.SendStatusUpdates = source.SendStatusUpdates;
		target.FeedbackTimeoutHours = source.FeedbackTimeoutHours;
		target.Enabled = source.Enabled;

		return target;
	}

	#endregion OscClient

	#region Output

	/// <summary>
	/// StartCosmosId defaults to StartUniverseId when null, e.g. universe 5 with no cosmos id gives
	/// StartCosmosId 5. Options may be null after reading, since ParseOptions returns null for
	/// blank or unreadable JSON.
	/// </summary>
	public static BusinessObject.Output Output(DataModel.Output source, BusinessObject.Output target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.Output();
		}

		target.OutputId = source.OutputId;
		target.Name = source.Name;
		target.Code = source.Code;
		target.StartUniverseId = source.StartUniverseId;
		target.UniverseCount = source.UniverseCount;
		target.StartCosmosId = source.StartCosmosId ?? source.StartUniverseId;
		// OutputType is one column with three meanings: a StreamPortTypes name; any other
		// non-empty text, which marks a plugin port and is kept verbatim in PluginPortType; or
		// nothing, which reads as ArtNet.
		if (Enum.TryParse<StreamPortTypes>(source.OutputType, true, out var parsedOutputType))
		{
			target.OutputType = parsedOutputType;
			target.PluginPortType = null;
		}
		else if (!string.IsNullOrEmpty(source.OutputType))
		{
			target.OutputType = StreamPortTypes.Plugin;
			target.PluginPortType = source.OutputType;
		}
		else
		{
			target.OutputType = StreamPortTypes.ArtNet;
			target.PluginPortType = null;
		}
		target.Destination = source.Destination;
		target.DestinationAddress = source.DestinationAddress;
		target.Enabled = source.Enabled;
		target.PortId = source.PortId;
		target.DeviceId = source.DeviceId;
		target.SubPort = source.SubPort;
		target.ChannelOffset = source.ChannelOffset;
		target.ZoneId = source.ZoneId;
		target.SendSync = source.SendSync;
		// A stored priority of 0 reads as 100; any other value is kept as it is.
		target.SendPriority = source.SendPriority == 0 ? (byte)100 : source.SendPriority;
		target.SourceDeviceKey = source.SourceDeviceKey;
		target.SourceSelector = source.SourceSelector;
		target.SourceCreatedUtc = source.SourceCreatedUtc;
		target.Options = ParseOptions(source.Options);

		// OutputProtocol is the canonical column; ProtocolVersion drives the
		// 1→KiNetV1DmxOut, 2→KiNetV2PortOut fallback. Unknown plugin values
		// stay in target.PluginProtocol.
		if (Enum.TryParse<OutputProtocols>(source.OutputProtocol, true, out var parsedOutputProtocol))
		{
			target.OutputProtocol = parsedOutputProtocol;
			target.PluginProtocol = null;
		}
		else if (!string.IsNullOrEmpty(source.OutputProtocol))
		{
			target.OutputProtocol = null;
			target.PluginProtocol = source.OutputProtocol;
		}
		else
		{
			// Any ProtocolVersion other than 1 or 2 leaves whatever OutputProtocol target already
			// held.
			target.OutputProtocol = source.ProtocolVersion switch
			{
				1 => OutputProtocols.KiNetV1DmxOut,
				2 => OutputProtocols.KiNetV2PortOut,
				_ => target.OutputProtocol
			};
		}

		return target;
	}

	/// <summary>
	/// Code is trimmed and must be non-null. ProtocolVersion is not written; it matters on read
	/// only when the OutputProtocol column is empty.
	/// </summary>
	public static DataModel.Output OutputToDb(BusinessObject.Output source, DataModel.Output target = null)
	{
		if (target == null)
		{
			target = new DataModel.Output();
		}

		target.Name = source.Name;
		target.Code = source.Code.Trim();
		target.StartUniverseId = source.StartUniverseId;
		target.UniverseCount = source.UniverseCount;
		target.StartCosmosId = source.StartCosmosId;
		// PluginPortType takes precedence over OutputType.
		target.OutputType = source.PluginPortType?.ToUpper() ?? source.OutputType.ToString().ToUpper();
		target.Destination = source.Destination;
		target.DestinationAddress = source.DestinationAddress;
		target.Enabled = source.Enabled;
		target.PortId = source.PortId;
		target.DeviceId = source.DeviceId;
		// PluginProtocol takes precedence over OutputProtocol.
		target.OutputProtocol = source.PluginProtocol?.ToUpper() ?? source.OutputProtocol?.ToString().ToUpper();
		target.SubPort = source.SubPort;
		target.ChannelOffset = source.ChannelOffset;
		target.ZoneId = source.ZoneId;
		target.SendSync = source.SendSync;
		// Written as it is; a 0 stored here reads back as 100.
		target.SendPriority = source.SendPriority;
		target.SourceDeviceKey = source.SourceDeviceKey;
		target.SourceSelector = source.SourceSelector;
		target.SourceCreatedUtc = source.SourceCreatedUtc;
		// An empty or null dictionary is stored as null, which ParseOptions reads back as null.
		target.Options = source.Options is { Count: > 0 } ? JsonConvert.SerializeObject(source.Options) : null;

		return target;
	}

	/// <summary>
	/// Returns null for blank text and for text Json.NET cannot parse; a valid JSON null also gives
	/// null. JsonException is the base of Json.NET's reader and serialization exceptions, so both
	/// kinds are caught.
	/// </summary>
	private static Dictionary<string, string> ParseOptions(string json)
	{
		if (string.IsNullOrWhiteSpace(json))
		{
			return null;
		}

		try
		{
			return JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
		}
		catch (JsonException)
		{
			// Corrupt row — surface as null rather than throwing.
			return null;
		}
	}

	#endregion Output

	#region OutputEvent

	/// <summary>
	/// An empty or unknown Type reads as sACN.
	/// </summary>
	public static BusinessObject.OutputEvent OutputEvent(DataModel.OutputEvent source, BusinessObject.OutputEvent target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.OutputEvent();
		}

		DataEntity(target, source.Created, source.LastModified, source.CreatedUserId);
		target.OutputEventId = source.OutputEventId;
		target.Name = source.Name;
		target.Code = source.Code;
		target.Enabled = source.Enabled;
		if (Enum.TryParse<OutputEventTypes>(source.Type, true, out var parsedType))
		{
			target.Type = parsedType;
		}
		else
		{
			target.Type = OutputEventTypes.sACN;
		}
		target.Destination = source.Destination;
		target.Address = source.Address;
		target.Payload = source.Payload;
		target.Port = source.Port;
		target.UniverseId = source.UniverseId;
		target.Channel = source.Channel;
		target.ExternalId = source.ExternalId;
		target.PluginName = source.PluginName;
		target.PulseWidthMS = source.PulseWidthMS;
		target.Inverted = source.Inverted;
		target.IgnoreBlackout = source.IgnoreBlackout;
		target.SatelliteUnitApiId = source.SatelliteUnitApiId;

		return target;
	}

	public static DataModel.OutputEvent OutputEventToDb(BusinessObject.OutputEvent source, DataModel.OutputEvent target = null)
	{
		if (target == null)
		{
			target = new DataModel.OutputEvent();
		}

		target.Name = source.Name;
		target.Code = source.Code.Trim();
		target.Type = source.Type.ToString().ToUpper();
		target.Enabled = source.Enabled;
		target.Destination = source.Destination;
		target.Address = source.Address;
		target.Payload = source.Payload;
		target.Port = source.Port;
		target.UniverseId = source.UniverseId;
		target.Channel = source.Channel;
		target.ExternalId = source.ExternalId;
		target.PluginName = source.PluginName;
		target.PulseWidthMS = source.PulseWidthMS;
		target.Inverted = source.Inverted;
		target.IgnoreBlackout = source.IgnoreBlackout;
		// The satellite unit link is kept only for SatelliteUnit events; changing an event to any
		// other type clears it on save.
		target.SatelliteUnitApiId = source.Type == OutputEventTypes.SatelliteUnit ? source.SatelliteUnitApiId : null;

		return target;
	}

	#endregion OutputEvent

	#region Preset

	/// <summary>
	/// Entries are deserialized only when includeContent is true and Content is non-empty;
	/// otherwise target.Entries is left as it was, so callers that pass false skip parsing the
	/// content. The two lookup functions are passed through for the oldest content layout.
	/// </summary>
	public static BusinessObject.Preset Preset(DataModel.Preset source, Func<int, string> fixtureInstanceIdToCodeFunc, Func<int, string> zoneIdToCodeFunc, BusinessObject.Preset target = null, bool includeContent = false)
	{
		if (target == null)
		{
			target = new BusinessObject.Preset();
		}

		DataEntity(target, source.Created, source.LastModified, source.CreatedUserId);
		target.PresetId = source.PresetId;
		target.Name = source.Name;
		target.Code = source.Code;
		target.OnlyAdmin = source.OnlyAdmin;
		target.Favorite = source.Favorite;
		target.ReleaseAtEnd = source.ReleaseAtEnd;
		target.IsAmbient = source.IsAmbient;
		target.AvailableAsScene = source.AvailableAsScene;
		target.SceneSortOrder = source.SceneSortOrder;
		target.SceneColor = source.SceneColor;
		target.Dimmer = source.Dimmer;

		if (includeContent && !string.IsNullOrEmpty(source.Content))
		{
			target.Entries = DeserializeEntries(source.Content, source.SerializationVersion, source.PresetType, source.EffectCode, fixtureInstanceIdToCodeFunc, zoneIdToCodeFunc);
		}

		return target;
	}

	/// <summary>
	/// Dispatches on the row's serialization version. Versions 0 to 2 hold per-scope fixture state,
	/// converted to entries with the row's legacy preset type and effect code; version 3 holds
	/// entries directly. Only version 0 uses the id-to-code functions. JSON null gives an empty
	/// list, and an unknown version throws NotImplementedException.
	/// </summary>
	public static List<PresetEntry> DeserializeEntries(string content, int serializationVersion, string legacyPresetType, string legacyEffectCode, Func<int, string> fixtureInstanceIdToCodeFunc, Func<int, string> zoneIdToCodeFunc)
	{
		switch (serializationVersion)
		{
			case 0:
				{
					var version0 = JsonConvert.DeserializeObject<FixtureStateVersion0>(content);
					if (version0 == null) return new List<PresetEntry>();
					var state = version0.GetFixtureState(fixtureInstanceIdToCodeFunc, zoneIdToCodeFunc);
					return MigrateFixtureStateToEntries(state, legacyPresetType, legacyEffectCode);
				}
			case 1:
				{
					var version1 = JsonConvert.DeserializeObject<FixtureStateVersion1>(content);
					if (version1 == null) return new List<PresetEntry>();
					var state = version1.GetFixtureState();
					return MigrateFixtureStateToEntries(state, legacyPresetType, legacyEffectCode);
				}
			case 2:
				{
					var version2 = JsonConvert.DeserializeObject<FixtureStateVersion2>(content);
					if (version2 == null) return new List<PresetEntry>();
					var state = version2.GetFixtureState();
					return MigrateFixtureStateToEntries(state, legacyPresetType, legacyEffectCode);
				}
			case 3:
				{
					var version3 = JsonConvert.DeserializeObject<PresetContentVersion3>(content);
					if (version3 == null) return new List<PresetEntry>();
					return version3.GetEntries();
				}
			default:
				throw new NotImplementedException($"Unknown serialization version: {serializationVersion}");
		}
	}

	/// <summary>
	/// Converts legacy fixture state into preset entries: one entry for a global preset, or one per
	/// scope key for zone and fixture presets. Any type other than GLOBAL or ZONE is treated as a
	/// fixture preset. The legacy effect code goes on the first entry only.
	/// </summary>
	private static List<PresetEntry> MigrateFixtureStateToEntries(FixtureState state, string legacyPresetType, string legacyEffectCode)
	{
		var entries = new List<PresetEntry>();
		// A null preset type is treated as GLOBAL; ToUpperInvariant makes the comparisons below
		// case-insensitive.
		var type = legacyPresetType?.ToUpperInvariant() ?? "GLOBAL";

		// Determine which scopes exist in the state
		var scopeKeys = state.IntensityModifiers?.Keys
			?? state.ColorModifiers?.Keys
			?? state.CustomModifiers?.Keys
			?? Enumerable.Empty<string>();
		// Scope keys come from the first non-null dictionary among intensity, color and custom
		// modifiers, and from that one only; a key present only in a later dictionary produces no
		// entry.
		var scopeList = scopeKeys.ToList();

		// A single empty key also marks a global preset whatever the type says. Example: type
		// "zone" with keys "A" and "B" gives two Zone entries, and only the first one enumerated
		// gets the effect code.
		if (type == "GLOBAL" || (scopeList.Count == 1 && scopeList[0] == string.Empty))
		{
			// Global preset
			var key = scopeList.FirstOrDefault() ?? string.Empty;
			var entry = new PresetEntry { ScopeType = PresetScopeType.Global };
			ApplyFixtureStateKeyToEntry(state, key, entry);
			entry.EffectCode = legacyEffectCode;
			entries.Add(entry);
		}
		else if (type == "ZONE")
		{
			// Zone preset — emit one entry per zone
			foreach (var key in scopeList)
			{
				var entry = new PresetEntry { ScopeType = PresetScopeType.Zone, ScopeCode = key };
				ApplyFixtureStateKeyToEntry(state, key, entry);
				if (entries.Count == 0) entry.EffectCode = legacyEffectCode;
				entries.Add(entry);
			}
		}
		else
		{
			// Fixture preset — one entry per fixture
			foreach (var key in scopeList)
			{
				var entry = new PresetEntry { ScopeType = PresetScopeType.Fixture, ScopeCode = key };
				ApplyFixtureStateKeyToEntry(state, key, entry);
				if (entries.Count == 0) entry.EffectCode = legacyEffectCode;
				entries.Add(entry);
			}
		}

		return entries;
	}

	/// <summary>
	/// Copies the modifiers stored under one scope key onto an entry. Custom modifiers are applied
	/// only to Fixture entries, and an effect dimmer only when the key also has an entry in
	/// FixtureEffectIds.
	/// </summary>
	private static void ApplyFixtureStateKeyToEntry(FixtureState state, string key, PresetEntry entry)
	{
		if (state.IntensityModifiers != null && state.IntensityModifiers.TryGetValue(key, out var intensity))
			entry.IntensityModifier = intensity;

		if (state.ColorModifiers != null && state.ColorModifiers.TryGetValue(key, out var color))
			entry.ColorModifier = color;

		if (entry.ScopeType == PresetScopeType.Fixture
			&& state.CustomModifiers != null && state.CustomModifiers.TryGetValue(key, out var custom))
			entry.CustomModifier = custom;

		if (state.FixtureEffectIds != null && state.FixtureEffectIds.TryGetValue(key, out var effectId))
		{
			if (state.FixtureEffectDimmers != null && state.FixtureEffectDimmers.TryGetValue(key, out var dimmer))
				entry.EffectDimmer = dimmer;
		}
	}

	/// <summary>
	/// Always writes the current content layout. SerializationVersion is taken from the content
	/// object, so the row's version always matches what DeserializeEntries will switch on.
	/// </summary>
	public static DataModel.Preset PresetToDb(BusinessObject.Preset source, DataModel.Preset target = null)
	{
		if (target == null)
		{
			target = new DataModel.Preset();
		}

		target.Name = source.Name;
		target.Code = source.Code.Trim();
		target.OnlyAdmin = source.OnlyAdmin;
		target.Favorite = source.Favorite;
		target.ReleaseAtEnd = source.ReleaseAtEnd;
		target.IsAmbient = source.IsAmbient;
		target.AvailableAsScene = source.AvailableAsScene;
		target.SceneSortOrder = source.SceneSortOrder;
		// A blank SceneColor becomes null and any other value is trimmed.
		target.SceneColor = string.IsNullOrWhiteSpace(source.SceneColor) ? null : source.SceneColor.Trim();
		// Non-finite dimmers such as NaN or infinity become 1.0, others are clamped to 0..1: 1.7
		// gives 1.0 and -0.2 gives 0.0.
		target.Dimmer = double.IsFinite(source.Dimmer) ? Math.Clamp(source.Dimmer, 0.0, 1.0) : 1.0;
		target.PresetType = null; // No longer written
		target.EffectCode = null; // No longer written directly

		var contentVersion = new PresetContentVersion3(source.Entries);
		target.Content = JsonConvert.SerializeObject(contentVersion);
		target.SerializationVersion = contentVersion.Version;

		return target;
	}

	#endregion Preset

	#region Role

	/// <summary>
	/// For admins the stored permission list is ignored and the set is computed instead.
	/// </summary>
	public static BusinessObject.Role Role(DataModel.Role source, BusinessObject.Role target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.Role();
		}

		DataEntity(target, source.Created, source.LastModified, source.CreatedUserId);
		target.RoleId = source.RoleId;
		target.Name = source.Name;
		target.IsAdmin = source.IsAdmin;

		// The admin set is built by reflection: every UserPermissions member except Unknown whose
		// enum field carries no RestrictivePermissionAttribute. Restrictive permissions therefore
		// never reach admins this way, and a new enum member reaches admins unless it is marked.
		if (source.IsAdmin)
		{
			// Admins have all non-restrictive permissions
			target.Permissions = new HashSet<UserPermissions>(
				Enum.GetValues<UserPermissions>()
					.Where(x => x != UserPermissions.Unknown
						&& typeof(UserPermissions).GetField(x.ToString())
							?.GetCustomAttributes(typeof(BusinessObject.RestrictivePermissionAttribute), false).Length == 0));
		}
		else
		{
			target.Permissions = new HashSet<UserPermissions>();

			if (!string.IsNullOrWhiteSpace(source.Permissions))
			{
				// Permissions are a comma list; empty pieces are skipped and each token trimmed,
				// so "A, ,B" yields two tokens. A token that is neither a member name nor the
				// legacy value is dropped.
				foreach (var s in source.Permissions.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
				{
					if (Enum.TryParse<UserPermissions>(s, true, out var parsed))
					{
						target.Permissions.Add(parsed);
					}
					else if (s.Equals(LegacyEditRemoteControl, StringComparison.OrdinalIgnoreCase))
					{
						// Backward compat: EditRemoteControl was split into EditLinkedUnits + ChangePluginSettings.
						target.Permissions.Add(UserPermissions.EditLinkedUnits);
						target.Permissions.Add(UserPermissions.ChangePluginSettings);
					}
				}
			}
		}

		return target;
	}

	/// <summary>
	/// Non-admin permissions are stored as upper-cased member names joined with commas; an empty
	/// set gives an empty string. Permissions must be non-null for non-admins.
	/// </summary>
	public static DataModel.Role RoleToDb(BusinessObject.Role source, DataModel.Role target = null)
	{
		if (target == null)
		{
			target = new DataModel.Role();
		}

		target.Name = source.Name;
		target.IsAdmin = source.IsAdmin;

		if (source.IsAdmin)
		{
			// Admins have all non-restrictive permissions, stored by omission
			target.Permissions = string.Empty;
		}
		else
		{
			target.Permissions = string.Join(',', source.Permissions.Select(p => p.ToString().ToUpper()));
		}

		return target;
	}

	#endregion Role

	#region Schedule

	/// <summary>
	/// Both time modes fall back to Fixed. Action becomes a placeholder of type None when no action
	/// row is linked, so it is never null.
	/// </summary>
	public static BusinessObject.Schedule Schedule(DataModel.Schedule source, BusinessObject.Schedule target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.Schedule();
		}

		DataEntity(target, source.Created, source.LastModified, source.CreatedUserId);
		target.ScheduleId = source.ScheduleId;
		target.Name = source.Name;
		target.Code = source.Code;
		target.Enabled = source.Enabled;
		target.StartTime = source.StartTime;
		target.EndTime = source.EndTime;
		target.StartTimeMode = Enum.TryParse<BusinessObject.ScheduleTimeModes>(source.StartTimeMode, true, out var startMode)
			? startMode
			: BusinessObject.ScheduleTimeModes.Fixed;
		target.StartTimeOffsetMinutes = source.StartTimeOffsetMinutes;
		target.EndTimeMode = Enum.TryParse<BusinessObject.ScheduleTimeModes>(source.EndTimeMode, true, out var endMode)
			? endMode
			: BusinessObject.ScheduleTimeModes.Fixed;
		target.EndTimeOffsetMinutes = source.EndTimeOffsetMinutes;
		target.StartDate = source.StartDate;
		target.EndDate = source.EndDate;
		// Days is a comma list of day names parsed case-insensitively, e.g. "Monday,Friday" gives
		// {Monday, Friday}; a null column gives an empty set, and Enum.Parse throws on a name that
		// is not a day.
		target.Days = source.Days?.Split(",", StringSplitOptions.RemoveEmptyEntries).Select(x => Enum.Parse<DayOfWeek>(x, true)).ToHashSet() ?? new HashSet<DayOfWeek>();
		target.ExternalId = source.ExternalId;
		target.Favorite = source.Favorite;
		if (source.TriggerAction != null)
		{
			target.Action = TriggerActionBase(source.TriggerAction);
		}
		else
		{
			target.Action = new BusinessObject.TriggerActionBase()
			{
				Type = TriggerActionTypes.None
			};
		}

		return target;
	}

	#endregion Schedule

	#region Script

	/// <summary>
	/// RunOnEvents is a comma list; each name is trimmed and unknown names are dropped, so RunOn
	/// holds only recognized events and is never null.
	/// </summary>
	public static BusinessObject.Script Script(DataModel.Script source, BusinessObject.Script target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.Script();
		}

		DataEntity(target, source.Created, source.LastModified, source.CreatedUserId);
		target.ScriptId = source.ScriptId;
		target.Name = source.Name;
		target.Code = source.Code;
		target.Enabled = source.Enabled;
		target.Description = source.Description;
		target.Source = source.Source;
		target.TimeoutSeconds = source.TimeoutSeconds;

		var runOn = new List<ScriptEventTypes>();
		if (!string.IsNullOrEmpty(source.RunOnEvents))
		{
			foreach (var s in source.RunOnEvents.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
			{
				if (Enum.TryParse<ScriptEventTypes>(s, true, out var parsed))
				{
					runOn.Add(parsed);
				}
			}
		}
		target.RunOn = runOn;

		return target;
	}

	/// <summary>
	/// An empty or null RunOn list is stored as null; otherwise the names are upper-cased and
	/// joined with commas.
	/// </summary>
	public static DataModel.Script ScriptToDb(BusinessObject.Script source, DataModel.Script target = null)
	{
		if (target == null)
		{
			target = new DataModel.Script();
		}

		target.Name = source.Name;
		target.Code = source.Code.Trim();
		target.Enabled = source.Enabled;
		target.Description = source.Description;
		target.Source = source.Source;
		target.TimeoutSeconds = source.TimeoutSeconds;
		if (source.RunOn?.Count > 0)
		{
			target.RunOnEvents = string.Join(',', source.RunOn.Select(x => x.ToString().ToUpper()));
		}
		else
		{
			target.RunOnEvents = null;
		}

		return target;
	}

	#endregion Script

	#region Sound

	/// <summary>
	/// usedBy is supplied by the caller and copied into a list at once, so a lazy query is
	/// enumerated exactly once here; a null usedBy throws. FileFormat falls back to Wav.
	/// </summary>
	public static BusinessObject.Sound Sound(
		DataModel.Sound source,
		IEnumerable<BusinessObject.SoundLink> usedBy,
		BusinessObject.Sound target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.Sound();
		}

		DataEntity(target, source.Created, source.LastModified, source.CreatedUserId);
		target.SoundId = source.SoundId;
		target.Name = source.Name;
		target.Description = source.Description;
		target.Code = source.Code;
		target.Bytes = source.Bytes;
		target.FileDurationMS = new Milliseconds(source.DurationMS);
		target.OnlyAdmin = source.OnlyAdmin;
		target.Volume = source.Volume;
		target.Bits = source.Bits;
		target.SampleRate = source.SampleRate;
		target.Channels = source.Channels;
		target.ContentHash = source.ContentHash;
		if (Enum.TryParse<SoundFileFormats>(source.FileFormat, true, out var parsedType))
		{
			target.FileFormat = parsedType;
		}
		else
		{
			target.FileFormat = SoundFileFormats.Wav;
		}
		target.UsedBy = usedBy.ToList();
		target.InPointMS = source.InPointMS;
		target.OutPointMS = source.OutPointMS;
		target.Favorite = source.Favorite;
		target.AudioRouting = source.AudioRouting;
		return target;
	}

	/// <summary>
	/// FileFormat is stored with ToString in the enum's own casing, unlike most enum columns here;
	/// Sound parses it case-insensitively.
	/// </summary>
	public static DataModel.Sound SoundToDb(BusinessObject.Sound source, DataModel.Sound target = null)
	{
		if(target == null)
		{
			target = new DataModel.Sound();
		}

		target.Name = source.Name;
		target.Description = source.Description;
		target.Code = source.Code.Trim();
		target.Bytes = source.Bytes;
		target.DurationMS = source.FileDurationMS.InternalValue;
		target.OnlyAdmin = source.OnlyAdmin;
		target.Volume = source.Volume;
		target.Bits = source.Bits;
		target.SampleRate = source.SampleRate;
		target.ContentHash = source.ContentHash;
		target.Channels = source.Channels;
		target.FileFormat = source.FileFormat.ToString();
		target.InPointMS = source.InPointMS;
		target.OutPointMS = source.OutPointMS;
		target.Favorite = source.Favorite;
		target.AudioRouting = source.AudioRouting;
		return target;
	}

	/// <summary>
	/// Builds the link from a cue to a sound out of the cue's id, code and name rather than from a
	/// row.
	/// </summary>
	public static BusinessObject.SoundLink SoundLink(int cueId, string cueCode, string cueName, BusinessObject.SoundLink target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.SoundLink();
		}

		target.CueId = cueId;
		target.CueCode = cueCode;
		target.CueName = cueName;
		return target;
	}

	#endregion Sound

	#region Timeline

	/// <summary>
	/// Events are rebuilt only when the navigation is loaded; when it is null, target.Events keeps
	/// its previous value. Events are sorted by TimestampMS, and since LINQ ordering is stable,
	/// ties keep their row order. Tracks are ordered by SortOrder then id and default to an empty
	/// list. SyncLegacyTrackIds runs last, once tracks and events are both in place.
	/// </summary>
	public static BusinessObject.Timeline Timeline(DataModel.Timeline source, BusinessObject.Timeline target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.Timeline();
		}

		DataEntity(target, source.Created, source.LastModified, source.CreatedUserId);
		target.TimelineId = source.TimelineId;
		target.Name = source.Name;
		target.Code = source.Code;
		target.OnlyAdmin = source.OnlyAdmin;
		target.Description = source.Description;
		target.DurationMS = source.DurationMS;
		target.FadeInDurationMS = source.FadeInDurationMS;
		target.FadeOutDurationMS = source.FadeOutDurationMS;
		target.ExternalId = source.ExternalId;
		target.Loop = source.Loop;
		target.Priority = source.Priority;
		target.GroupId = source.GroupId;
		target.Favorite = source.Favorite;
		target.Dimmer = source.Dimmer;
		// The four timecode behaviours fall back to Off, Pause, ResumeOrSnap and AutoStart when
		// the column is empty or unknown.
		target.TimecodeChaseMode = Enum.TryParse<TimecodeChaseMode>(source.TimecodeChaseMode, true, out var timecodeChaseMode) ? timecodeChaseMode : TimecodeChaseMode.Off;
		target.TimecodeStreamId = source.TimecodeStreamId;
		target.TimecodeOffsetMS = source.TimecodeOffsetMS;
		target.TimecodeFreewheelMS = source.TimecodeFreewheelMS;
		target.TimecodeOnDropout = Enum.TryParse<TimecodeOnDropout>(source.TimecodeOnDropout, true, out var timecodeOnDropout) ? timecodeOnDropout : TimecodeOnDropout.Pause;
		target.TimecodeOnReturn = Enum.TryParse<TimecodeOnReturn>(source.TimecodeOnReturn, true, out var timecodeOnReturn) ? timecodeOnReturn : TimecodeOnReturn.ResumeOrSnap;
		target.TimecodeOnStart = Enum.TryParse<TimecodeOnStart>(source.TimecodeOnStart, true, out var timecodeOnStart) ? timecodeOnStart : TimecodeOnStart.AutoStart;

		if (source.Events != null)
		{
			target.Events = new List<BusinessObject.TimelineEvent>();

			foreach (var evt in source.Events.OrderBy(x => x.TimestampMS))
			{
				target.Events.Add(TimelineEvent(evt));
			}
		}

		target.Tracks = source.Tracks?.OrderBy(x => x.SortOrder).ThenBy(x => x.TimelineTrackId).Select(x => TimelineTrack(x)).ToList() ?? new List<BusinessObject.TimelineTrack>();
		BusinessObject.TimelineTracks.SyncLegacyTrackIds(target);
		return target;
	}

	/// <summary>
	/// Push the BO timeline (including its tracks and events) into a Main DB entity graph.
	/// New track rows accumulate in <paramref name="newTracks"/>. Events reference their track
	/// through <see cref="DataModel.TimelineEvent.Track"/>; <see cref="DataModel.TimelineEvent.TimelineTrackId"/>
	/// is only written when the track already has a key.
	/// </summary>
	public static DataModel.Timeline TimelineToDb(BusinessObject.Timeline source, DataModel.MainDbContext db, DataModel.Timeline target = null,
		IList<(BusinessObject.TimelineTrack business, DataModel.TimelineTrack data)> newTracks = null)
	{
		if (target == null)
		{
			target = new DataModel.Timeline();
		}

		target.Name = source.Name;
		target.Description = source.Description;
		// Code is trimmed and must be non-null; enum columns are stored upper-cased.
		target.Code = source.Code.Trim();
		target.OnlyAdmin = source.OnlyAdmin;
		target.DurationMS = source.DurationMS;
		target.FadeInDurationMS = source.FadeInDurationMS;
		target.FadeOutDurationMS = source.FadeOutDurationMS;
		target.ExternalId = source.ExternalId;
		target.Loop = source.Loop;
		target.Priority = source.Priority;
		target.GroupId = source.GroupId;
		target.Favorite = source.Favorite;
		target.Dimmer = source.Dimmer;
		target.TimecodeChaseMode = source.TimecodeChaseMode.ToString().ToUpper();
		target.TimecodeStreamId = source.TimecodeStreamId;
		target.TimecodeOffsetMS = source.TimecodeOffsetMS;
		target.TimecodeFreewheelMS = source.TimecodeFreewheelMS;
		target.TimecodeOnDropout = source.TimecodeOnDropout.ToString().ToUpper();
		target.TimecodeOnReturn = source.TimecodeOnReturn.ToString().ToUpper();
		target.TimecodeOnStart = source.TimecodeOnStart.ToString().ToUpper();

		// Events must already be loaded on target; with a null collection the merge cannot tell
		// existing rows from missing ones, so it throws ArgumentNullException before any child row
		// changes.
		if (target.Events == null)
		{
			throw new ArgumentNullException(nameof(target.Events));
		}

		// Tracks, by contrast, may be absent and are started as an empty list, so every source
		// track is added as new.
		if (target.Tracks == null)
		{
			target.Tracks = new List<DataModel.TimelineTrack>();
		}

		// Map of business-side id → data-model track, so events targeting a
		// track can route through the Track navigation.
		var trackEntities = new Dictionary<int, DataModel.TimelineTrack>();

		// Handles an event with no matching row: it creates the entity with the business id, fills
		// it, routes it to its track, sets its parent and adds it to the context.
		void Append(BusinessObject.TimelineEvent i)
		{
			var evt = new DataModel.TimelineEvent { TimelineEventId = i.TimelineEventId };
			TimelineEventToDb(i, evt);
			SetTrack(i, evt);
			evt.Parent = target;
			db.TimelineEvent.Add(evt);
		}

		// Reconcile tracks before events so the per-event routing lookup hits.
		var trackChanged = false;
		// Tracks are paired by TimelineTrackId. The add callback converts a business track,
		// parents it and adds it to the collection and the context; the remove callback drops a
		// row from both; the update callback rewrites a matched row in place. Added and updated
		// tracks are recorded in trackEntities under their business id.
		ListMerger.MapImmutableOneToMany(target.Tracks, source.Tracks ?? new List<BusinessObject.TimelineTrack>(),
			(a, b) => a.TimelineTrackId == b.TimelineTrackId,
			i =>
			{
				var trackData = TimelineTrackToDb(i);
				trackData.Parent = target;
				target.Tracks.Add(trackData);
				db.TimelineTrack.Add(trackData);
				trackEntities[i.TimelineTrackId] = trackData;
				// newTracks is optional; when given, it receives each business track paired with
				// its new row.
				newTracks?.Add((i, trackData));
			},
			d =>
			{
				target.Tracks.Remove(d);
				db.TimelineTrack.Remove(d);
			},
			ref trackChanged,
			(t, s) =>
			{
				TimelineTrackToDb(s, t);
				trackEntities[s.TimelineTrackId] = t;
			});

		// Routes an event through the Track navigation. The foreign key is set only when the track
		// already has a positive key; for a track added in this call it stays null and the
		// navigation carries the link, which EF Core resolves on save. An event whose track id is
		// null or names no known track ends with no track.
		void SetTrack(BusinessObject.TimelineEvent s, DataModel.TimelineEvent t)
		{
			DataModel.TimelineTrack trackData = null;
			if (s.TimelineTrackId is { } trackId && trackEntities.TryGetValue(trackId, out var existing))
			{
				trackData = existing;
			}
			t.Track = trackData;
			t.TimelineTrackId = trackData?.TimelineTrackId > 0 ? trackData.TimelineTrackId : null;
		}

		var changed = false;

		// Events are paired by TimelineEventId the same way: removed rows are deleted from the
		// context, and matched ones are updated and re-routed, so an event moved to another track
		// follows it.
		ListMerger.MapImmutableOneToMany(target.Events, source.Events,
			(a, b) => a.TimelineEventId == b.TimelineEventId,
			i => Append(i),
			d =>
			{
				target.Events.Remove(d);
				db.TimelineEvent.Remove(d);
			},
			ref changed,
			(t, s) =>
			{
				TimelineEventToDb(s, t);
				SetTrack(s, t);
			});

		return target;
	}

	/// <summary>
	/// An unknown Type is kept: Type becomes the enum default and the raw text is stored in
	/// RawType, so TimelineEventToDb can write it back unchanged. Control-value and output-event
	/// operations fall back to None and Trigger.
	/// </summary>
	public static BusinessObject.TimelineEvent TimelineEvent(DataModel.TimelineEvent source, BusinessObject.TimelineEvent target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.TimelineEvent();
		}

		target.TimelineEventId = source.TimelineEventId;
		target.TimestampMS = source.TimestampMS;
		if (Enum.TryParse<TimelineEventTypes>(source.Type, true, out var parsedType))
		{
			target.Type = parsedType;
			target.RawType = null;
		}
		else
		{
			target.Type = default;
			target.RawType = source.Type;
		}
		target.Enabled = source.Enabled;
		target.PlayCode = source.PlayCode;
		target.Extra = source.Extra;
		target.DurationMS = source.DurationMS;
		target.FadeInDurationMS = source.FadeInDurationMS;
		target.FadeOutDurationMS = source.FadeOutDurationMS;
		target.TimelineTrackId = source.TimelineTrackId;
		target.Loop = source.Loop;
		target.Dimmer = source.Dimmer;
		target.InPointMS = source.InPointMS;
		target.OutPointMS = source.OutPointMS;
		target.Pan = source.Pan;
		target.PlaybackLayer = source.PlaybackLayer;
		target.Name = source.Name;
		target.ControlValueOperation = Enum.TryParse<ControlValueOperation>(source.ControlValueOperation, true, out var controlValueOperation) ? controlValueOperation : ControlValueOperation.None;
		target.ControlValueSetValue = source.ControlValueSetValue;
		target.ControlValueStepAmount = source.ControlValueStepAmount;
		target.OutputEventOperation = Enum.TryParse<OutputEventOperation>(source.OutputEventOperation, true, out var outputEventOperation) ? outputEventOperation : OutputEventOperation.Trigger;
		target.CompleteLoopOnRelease = source.CompleteLoopOnRelease;
		target.AudioRouting = source.AudioRouting;
		return target;
	}

	/// <summary>
	/// TimelineTrackId is not written here; TimelineToDb sets it together with the Track
	/// navigation.
	/// </summary>
	public static DataModel.TimelineEvent TimelineEventToDb(BusinessObject.TimelineEvent source, DataModel.TimelineEvent target = null)
	{
		if (target == null)
		{
			target = new DataModel.TimelineEvent();
		}

		target.TimestampMS = source.TimestampMS;
		// The raw text wins only while Type is still the default: a stored unknown type "X" reads
		// as default with RawType "X" and is written back as "X". Setting Type to any other member
		// writes that member's upper-cased name instead.
		target.Type = (source.Type == default(TimelineEventTypes) && source.RawType != null) ? source.RawType : source.Type.ToString().ToUpper();
		target.Enabled = source.Enabled;
		target.PlayCode = source.PlayCode;
		target.Extra = source.Extra;
		target.DurationMS = source.DurationMS;
		target.FadeInDurationMS = source.FadeInDurationMS;
		target.FadeOutDurationMS = source.FadeOutDurationMS;
		target.Loop = source.Loop;
		target.Dimmer = source.Dimmer;
		target.InPointMS = source.InPointMS;
		target.OutPointMS = source.OutPointMS;
		target.Pan = source.Pan;
		target.PlaybackLayer = source.PlaybackLayer;
		target.Name = source.Name;
		target.ControlValueOperation = source.ControlValueOperation.ToString().ToUpper();
		target.ControlValueSetValue = source.ControlValueSetValue;
		target.ControlValueStepAmount = source.ControlValueStepAmount;
		target.OutputEventOperation = source.OutputEventOperation.ToString().ToUpper();
		target.CompleteLoopOnRelease = source.CompleteLoopOnRelease;
		target.AudioRouting = source.AudioRouting;
		return target;
	}

	/// <summary>
	/// An unknown track type falls back to the enum default; unlike events, the raw text is not
	/// kept.
	/// </summary>
	public static BusinessObject.TimelineTrack TimelineTrack(DataModel.TimelineTrack source, BusinessObject.TimelineTrack target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.TimelineTrack();
		}

		target.TimelineTrackId = source.TimelineTrackId;
		target.Name = source.Name;
		target.Type = Enum.TryParse<TimelineEventTypes>(source.Type, true, out var parsedType)
			? parsedType
			: default;
		target.SortOrder = source.SortOrder;
		return target;
	}

	public static DataModel.TimelineTrack TimelineTrackToDb(BusinessObject.TimelineTrack source, DataModel.TimelineTrack target = null)
	{
		if (target == null)
		{
			target = new DataModel.TimelineTrack();
		}

		target.Name = source.Name;
		target.Type = source.Type.ToString().ToUpper();
		target.SortOrder = source.SortOrder;
		return target;
	}

	#endregion Timeline

	#region TriggerAction

	/// <summary>
	/// Stores every enum as its upper-cased name so TriggerActionBase can read it back
	/// case-insensitively.
	/// </summary>
	public static DataModel.TriggerAction TriggerActionBaseToDb(BusinessObject.TriggerActionBase source, DataModel.TriggerAction target = null)
	{
		if (target == null)
		{
			target = new DataModel.TriggerAction();
		}

		target.Type = source.Type.ToString().ToUpper();
		target.PlayCode = source.PlayCode;
		target.Mode = source.Mode.ToString().ToUpper();
		target.AfterTouchDimmer = source.AfterTouchDimmer;
		target.FadeInDurationMS = source.FadeInDurationMS;
		target.FadeOutDurationMS = source.FadeOutDurationMS;
		target.DimmerScale = source.DimmerScale;
		target.Volume = source.Volume;
		target.Priority = source.Priority;
		target.Loop = source.Loop;
		target.RunToCompletion = source.RunToCompletion;
		target.TargetControlSurfaceId = source.TargetControlSurfaceId;
		target.TargetBankIndex = source.TargetBankIndex;
		target.ControlValueOperation = source.ControlValueOperation.ToString().ToUpper();
		target.ControlValueSetValue = source.ControlValueSetValue;
		target.ControlValueStepAmount = source.ControlValueStepAmount;
		target.TargetState = source.TargetState.ToString().ToUpper();
		target.OutputEventOperation = source.OutputEventOperation.ToString().ToUpper();

		return target;
	}

	/// <summary>
	/// Type is parsed strictly: Enum.Parse throws on an unknown name and on null. Mode,
	/// ControlValueOperation and TargetState default to Normal, None and Toggle only when empty and
	/// throw on unknown non-empty text; OutputEventOperation alone uses TryParse and falls back to
	/// Trigger on any bad value.
	/// </summary>
	public static BusinessObject.TriggerActionBase TriggerActionBase(DataModel.TriggerAction source, BusinessObject.TriggerActionBase target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.TriggerActionBase();
		}

		target.Type = Enum.Parse<TriggerActionTypes>(source.Type, true);
		target.PlayCode = source.PlayCode;
		target.Mode = string.IsNullOrEmpty(source.Mode)
			? BusinessObject.TriggerActionMode.Normal
			: Enum.Parse<BusinessObject.TriggerActionMode>(source.Mode, true);
		target.AfterTouchDimmer = source.AfterTouchDimmer;
		target.FadeInDurationMS = source.FadeInDurationMS;
		target.FadeOutDurationMS = source.FadeOutDurationMS;
		target.DimmerScale = source.DimmerScale;
		target.Volume = source.Volume;
		target.Priority = source.Priority;
		target.Loop = source.Loop;
		target.RunToCompletion = source.RunToCompletion;
		target.TargetControlSurfaceId = source.TargetControlSurfaceId;
		target.TargetBankIndex = source.TargetBankIndex;
		target.ControlValueOperation = string.IsNullOrEmpty(source.ControlValueOperation)
			? BusinessObject.ControlValueOperation.None
			: Enum.Parse<BusinessObject.ControlValueOperation>(source.ControlValueOperation, true);
		target.ControlValueSetValue = source.ControlValueSetValue;
		target.ControlValueStepAmount = source.ControlValueStepAmount;
		target.TargetState = string.IsNullOrEmpty(source.TargetState)
			? BusinessObject.ToggleTargetState.Toggle
			: Enum.Parse<BusinessObject.ToggleTargetState>(source.TargetState, true);
		target.OutputEventOperation = Enum.TryParse<BusinessObject.OutputEventOperation>(source.OutputEventOperation, true, out var oeo)
			? oeo
			: BusinessObject.OutputEventOperation.Trigger;

		return target;
	}

	#endregion TriggerAction

	#region User

	/// <summary>
	/// Same as <see cref="User(DataModel.User,BusinessObject.User)"/> but also populate
	/// <see cref="BusinessObject.User.Tokens"/>, filtering out deleted rows so callers see
	/// only the live tokens.
	/// </summary>
	public static BusinessObject.User FullUser(DataModel.User source, BusinessObject.User target = null)
	{
		var result = User(source, target);
		// Tokens are replaced only when the navigation is loaded; otherwise the result keeps
		// whatever Tokens the target already had.
		if (source.Tokens != null)
		{
			result.Tokens = source.Tokens
				.Where(t => !t.Deleted.HasValue)
				.Select(t => UserToken(t))
				.ToList();
		}
		return result;
	}

	/// <summary>
	/// WebAuthMethod falls back to None for an empty or unknown value.
	/// </summary>
	public static BusinessObject.User User(DataModel.User source, BusinessObject.User target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.User();
		}

		DataEntity(target, source.Created, source.LastModified, source.CreatedUserId);
		target.UserId = source.UserId;
		target.Name = source.Name;
		target.Enabled = source.Enabled;
		target.RoleId = source.RoleId;
		target.Pin = source.Pin;
		if (!string.IsNullOrEmpty(source.WebAuthMethod) && Enum.TryParse<WebAuthMethods>(source.WebAuthMethod, true, out var parsedType))
		{
			target.WebAuthMethod = parsedType;
		}
		else
		{
			target.WebAuthMethod = WebAuthMethods.None;
		}
		target.PasswordHash = source.PasswordHash;
		target.CredentialsChanged = source.CredentialsChanged;
		// Level is left untouched when the column is empty, so it stays at the target's current
		// value; only a non-empty unknown value becomes Standard.
		if (!string.IsNullOrEmpty(source.Level))
		{
			if (Enum.TryParse<UserLevels>(source.Level, true, out var parsedLevel))
			{
				target.Level = parsedLevel;
			}
			else
			{
				target.Level = UserLevels.Standard;
			}
		}
		target.AutoLogOffMinutes = source.AutoLogOffMinutes;
		target.SortOrder = source.SortOrder;

		// Role is mapped only when the navigation is loaded; otherwise target.Role keeps its
		// previous value.
		if (source.Role != null)
		{
			target.Role = Role(source.Role);
		}

		return target;
	}

	/// <summary>
	/// Project the business-object user back onto a database user. The caller is responsible
	/// for actually committing the entity, including any newly-added
	/// <see cref="BusinessObject.User.Tokens"/> rows.
	/// </summary>
	public static DataModel.User UserToDb(BusinessObject.User source, DataModel.MainDbContext db, int? auditUserId, DataModel.User target = null)
	{
		if (target == null)
		{
			target = new DataModel.User();
		}

		target.Name = source.Name;
		target.Enabled = source.Enabled;
		target.RoleId = source.RoleId;
		// Credential changes are tracked only for existing rows, where UserId is not 0. A null Pin
		// is stored as an empty string and compared in that form: an existing pin "1234" with a
		// null source pin counts as changed, while an empty stored pin with a null source pin does
		// not.
		var credentialsChanged = target.UserId != 0 && target.Pin != (source.Pin ?? string.Empty);
		target.Pin = source.Pin ?? string.Empty;
		target.WebAuthMethod = source.WebAuthMethod.ToString().ToUpper();
		// Turning web authentication off clears the password hash and, if a hash was stored,
		// counts as a credential change.
		if (source.WebAuthMethod == WebAuthMethods.None)
		{
			if (target.UserId != 0 && target.PasswordHash != null)
			{
				credentialsChanged = true;
			}
			target.PasswordHash = null;
		}
		else
		{
			// A null hash in the source leaves the stored hash as it is, so saving a user without
			// a new hash keeps the old one; only a different non-null hash counts as a change.
			if (source.PasswordHash != null)
			{
				if (target.UserId != 0 && target.PasswordHash != source.PasswordHash)
				{
					credentialsChanged = true;
				}
				target.PasswordHash = source.PasswordHash;
			}
		}
		// CredentialsChanged is stamped once per save, whatever mix of pin, method or hash
		// changed.
		if (credentialsChanged)
		{
			target.CredentialsChanged = DateTimeOffset.UtcNow;
		}
		// A null level clears the column, which User then leaves untouched on read.
		if (source.Level.HasValue)
		{
			target.Level = source.Level.Value.ToString().ToUpper();
		}
		else
		{
			target.Level = null;
		}
		target.AutoLogOffMinutes = source.AutoLogOffMinutes;
		target.SortOrder = source.SortOrder;

		// target.Role is deliberately not touched here.

		if (source.Tokens != null)
		{
			bool tokenChanged = false;
			// Tokens are paired by UserTokenId only when the business user carries a list. The add
			// callback attaches a new token to the user with the current UTC time and auditUserId
			// as creator; the remove callback soft-deletes, keeping the first deletion time; the
			// update callback rewrites a token and stamps LastModified.
			ListMerger.MapImmutableOneToMany<DataModel.UserToken, BusinessObject.UserToken>(target.Tokens, source.Tokens,
				(a, b) => a.UserTokenId == b.UserTokenId,
				i =>
				{
					var data = new DataModel.UserToken() { User = target, Created = DateTime.UtcNow, CreatedUserId = auditUserId };
					UserTokenToDb(i, data);
					target.Tokens.Add(data);
				},
				d =>
				{
					// Soft-delete rather than delete.
					if (!d.Deleted.HasValue)
					{
						d.Deleted = DateTime.UtcNow;
					}
				},
				ref tokenChanged,
				(t, s) =>
				{
					UserTokenToDb(s, t);
					t.LastModified = DateTime.UtcNow;
				});
		}
		return target;
	}

	#endregion User

	#region UserToken

	public static BusinessObject.UserToken UserToken(DataModel.UserToken source, BusinessObject.UserToken target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.UserToken();
		}

		DataEntity(target, source.Created, source.LastModified, source.CreatedUserId);
		target.UserTokenId = source.UserTokenId;
		target.Name = source.Name;
		target.Enabled = source.Enabled;
		target.Token = source.Token;
		return target;
	}

	/// <summary>
	/// Writes name, flag and token only; the key and audit fields are left to UserToDb.
	/// </summary>
	public static DataModel.UserToken UserTokenToDb(BusinessObject.UserToken source, DataModel.UserToken target = null)
	{
		if (target == null)
		{
			target = new DataModel.UserToken();
		}

		target.Name = source.Name;
		target.Enabled = source.Enabled;
		target.Token = source.Token;
		return target;
	}

	#endregion UserToken

	#region VisualizerObject

	/// <summary>
	/// An empty or unknown Type reads as Rect.
	/// </summary>
	public static BusinessObject.VisualizerObject VisualizerObject(DataModel.VisualizerObject source,
		BusinessObject.VisualizerObject target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.VisualizerObject();
		}

		target.VisualizerObjectId = source.VisualizerObjectId;
		target.VisualizerViewId = source.VisualizerViewId;
		if (Enum.TryParse<VisualizerObjectTypes>(source.Type, true, out var parsedType))
		{
			target.Type = parsedType;
		}
		else
		{
			target.Type = VisualizerObjectTypes.Rect;
		}
		target.X = source.X;
		target.Y = source.Y;
		target.Rotation = source.Rotation;
		target.Width = source.Width;
		target.Height = source.Height;
		target.Length = source.Length;
		target.Radius = source.Radius;
		target.Sweep = source.Sweep;
		target.Color = source.Color;
		target.ZOrder = source.ZOrder;
		target.Label = source.Label;
		target.Locked = source.Locked;

		return target;
	}

	public static DataModel.VisualizerObject VisualizerObjectToDb(BusinessObject.VisualizerObject source,
		DataModel.VisualizerObject target = null)
	{
		if (target == null)
		{
			target = new DataModel.VisualizerObject();
		}

		target.VisualizerViewId = source.VisualizerViewId;
		target.Type = source.Type.ToString().ToUpper();
		target.X = source.X;
		target.Y = source.Y;
		target.Rotation = source.Rotation;
		target.Width = source.Width;
		target.Height = source.Height;
		target.Length = source.Length;
		target.Radius = source.Radius;
		target.Sweep = source.Sweep;
		target.Color = source.Color;
		target.ZOrder = source.ZOrder;
		target.Label = source.Label;
		target.Locked = source.Locked;

		return target;
	}

	/// <summary>
	/// An empty or unknown OverlayKind reads as Unknown.
	/// </summary>
	public static BusinessObject.VisualizerPlacement VisualizerPlacement(DataModel.VisualizerPlacement source,
		BusinessObject.VisualizerPlacement target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.VisualizerPlacement();
		}

		target.VisualizerPlacementId = source.VisualizerPlacementId;
		target.VisualizerViewId = source.VisualizerViewId;
		target.FixtureCode = source.FixtureCode;
		target.CopyIndex = source.CopyIndex;
		target.OverlayKind = Enum.TryParse(source.OverlayKind, true, out VisualizerOverlayKinds kind)
			? kind
			: VisualizerOverlayKinds.Unknown;
		target.X = source.X;
		target.Y = source.Y;
		target.X2 = source.X2;
		target.Y2 = source.Y2;
		target.Rotation = source.Rotation;
		target.ConeLength = source.ConeLength;
		target.ConeSpread = source.ConeSpread;
		target.IconScale = source.IconScale;

		return target;
	}

	public static DataModel.VisualizerPlacement VisualizerPlacementToDb(BusinessObject.VisualizerPlacement source,
		DataModel.VisualizerPlacement target = null)
	{
		if (target == null)
		{
			target = new DataModel.VisualizerPlacement();
		}

		target.VisualizerViewId = source.VisualizerViewId;
		target.FixtureCode = source.FixtureCode;
		target.CopyIndex = source.CopyIndex;
		target.OverlayKind = source.OverlayKind.ToString().ToUpper();
		target.X = source.X;
		target.Y = source.Y;
		target.X2 = source.X2;
		target.Y2 = source.Y2;
		target.Rotation = source.Rotation;
		target.ConeLength = source.ConeLength;
		target.ConeSpread = source.ConeSpread;
		target.IconScale = source.IconScale;

		return target;
	}

	/// <summary>
	/// Placements keep row order while Objects are sorted by ZOrder; either becomes an empty list
	/// when its navigation is not loaded.
	/// </summary>
	public static BusinessObject.VisualizerView VisualizerView(DataModel.VisualizerView source,
		BusinessObject.VisualizerView target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.VisualizerView();
		}

		target.VisualizerViewId = source.VisualizerViewId;
		target.Name = source.Name;
		target.Code = source.Code;
		target.PhotoFileName = source.PhotoFileName;
		target.CanvasAspect = source.CanvasAspect;
		target.BackgroundColor = source.BackgroundColor;
		target.PhotoDarken = source.PhotoDarken;
		target.SortOrder = source.SortOrder;
		target.BoardX = source.BoardX;
		target.BoardY = source.BoardY;
		target.BoardWidth = source.BoardWidth;
		target.BoardHeight = source.BoardHeight;
		target.Placements = source.Placements?.Select(p => VisualizerPlacement(p)).ToList() ?? new List<BusinessObject.VisualizerPlacement>();
		target.Objects = source.Objects?.OrderBy(o => o.ZOrder)
			.Select(o => VisualizerObject(o)).ToList() ?? new List<BusinessObject.VisualizerObject>();

		return target;
	}

	/// <summary>
	/// Writes the view's own columns only: placements, objects and PhotoFileName are not written
	/// here, and Code is stored as given, without trimming.
	/// </summary>
	public static DataModel.VisualizerView VisualizerViewToDb(BusinessObject.VisualizerView source,
		DataModel.VisualizerView target = null)
	{
		if (target == null)
		{
			target = new DataModel.VisualizerView();
		}

		target.Name = source.Name;
		target.Code = source.Code;
		target.CanvasAspect = source.CanvasAspect;
		target.BackgroundColor = source.BackgroundColor;
		target.PhotoDarken = source.PhotoDarken;
		target.SortOrder = source.SortOrder;
		target.BoardX = source.BoardX;
		target.BoardY = source.BoardY;
		target.BoardWidth = source.BoardWidth;
		target.BoardHeight = source.BoardHeight;

		return target;
	}

	#endregion VisualizerObject

	#region Zone

	public static BusinessObject.Zone Zone(DataModel.Zone source, BusinessObject.Zone target = null)
	{
		if (target == null)
		{
			target = new BusinessObject.Zone();
		}

		target.ZoneId = source.ZoneId;
		target.Name = source.Name;
		target.Code = source.Code;
		return target;
	}

	/// <summary>
	/// Code is trimmed and must be non-null; ZoneId is not written.
	/// </summary>
	public static DataModel.Zone ZoneToDb(BusinessObject.Zone source, DataModel.Zone target = null)
	{
		if (target == null)
		{
			target = new DataModel.Zone();
		}

		target.Name = source.Name;
		target.Code = source.Code.Trim();
		return target;
	}

	#endregion Zone
}
