/*
 * Maps business objects to web model objects and back, one pair of static methods per entity.
 * Every method fills the target it is given, or a new one when the target is null, and returns it.
 * Methods ending in ToWeb render enums as uppercase strings, and nested objects are converted by
 * calling the matching ToWeb method. Most reverse methods parse those strings back
 * case-insensitively, falling back to a fixed default. ControlSurface rebuilds the bank, section
 * and assignment graph, linking each assignment through its section ordinal and bank index.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Storage;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;


namespace JalneTec.RalriTia.WebModel;

public static partial class Transform {
  private static readonly ModifierCategory[] AllCategoryFlags;

  /// <summary>
  /// Copies only the id and name. When an existing target is passed, its other properties keep
  /// their values.
  /// </summary>
  public static ApiModel ApiToWeb(Api source, ApiModel target = null) {
    if (target == null)
      target = new ApiModel();

    target.ApiId = source.ApiId;
    target.Name = source.Name;
    return target;
  }

  /// <summary>
  /// Reverse of ApiToWeb, with the same two fields. It writes ApiId from the model, so a reused
  /// target takes on the model's id.
  /// </summary>
  public static Api Api(ApiModel source, Api target = null) {
    if (target == null)
      target = new Api();

    target.ApiId = source.ApiId;
    target.Name = source.Name;
    return target;
  }

  /// <summary>
  /// Always builds a new list item. The model's LastUsed comes from the source's LastConnect, while
  /// Type is the display string from FormatApiKeyType.
  /// </summary>
  public static ApiKeyListItemModel ApiKeyToListItem(Api source) {
    return new ApiKeyListItemModel {
      ApiId = source.ApiId,
      Name = source.Name,
      Type = FormatApiKeyType(source),
      Created = source.Created,
      FirstUsed = source.FirstUsed,
      LastUsed = source.LastConnect,
    };
  }

  /// <summary>
  /// A known Type is returned as its enum name in uppercase. For Unknown, the satellite flag
  /// decides: with Type Unknown and IsSatelliteUnit true, the result is "SATELLITEUNIT", and with
  /// the flag false it is the literal "UNKNOWN".
  /// </summary>
  public static string FormatApiKeyType(Api source) {
    if (source.Type != ApiTypes.Unknown)
      return source.Type.ToString().ToUpperInvariant();

    return source.IsSatelliteUnit ? ApiTypes.SatelliteUnit.ToString().ToUpperInvariant() : "UNKNOWN";
  }

  public static AuditModel AuditToWeb(Audit source, AuditModel target = null) {
    if (target == null)
      target = new AuditModel();

    target.AuditId = source.AuditId;
    target.Created = source.Created;
    // Enum values such as Type and Source are sent as uppercase enum names, not as numbers.
    target.Type = source.Type.ToString().ToUpper();
    target.Source = source.Source.ToString().ToUpper();
    target.UserId = source.UserId;
    target.UserName = source.UserName;
    target.Details = source.Details;
    target.ClientIP = source.ClientIP;
    // The target description comes from the audit's own GetTarget, not from a stored field.
    target.Target = source.GetTarget();

    return target;
  }

  /// <summary>
  /// Copies the same fields as AuditToWeb, but into the API-facing model type, so a change to one
  /// mapping may need the same change in the other.
  /// </summary>
  public static ApiAuditModel AuditToWebApi(Audit source, ApiAuditModel target = null) {
    if (target == null)
      target = new ApiAuditModel();

    target.AuditId = source.AuditId;
    target.Created = source.Created;
    target.Type = source.Type.ToString().ToUpper();
    target.Source = source.Source.ToString().ToUpper();
    target.UserId = source.UserId;
    target.UserName = source.UserName;
    target.Details = source.Details;
    target.ClientIP = source.ClientIP;
    target.Target = source.GetTarget();

    return target;
  }
  
  public static RestoreInfoModel RestoreInfoToWeb(BackupRestoreInfo source, RestoreInfoModel target = null) {
    if (target == null)
      target = new RestoreInfoModel();

    target.Title = source.Title;
    // Each item is a tuple: Item1 is the backup type and Item2 the optional details, which are
    // passed in that order to RestoreItemToWeb.
    target.Items = source.Items.Select(x => RestoreItemToWeb(x.Item1, x.Item2)).ToList();

    return target;
  }
  
  /// <summary>
  /// With null details, Name, Folder and Description keep whatever the target already held, which
  /// is null for a new target.
  /// </summary>
  public static RestoreItemModel RestoreItemToWeb(BackupTypes sourceType, BackupData.SubItem sourceDetails, RestoreItemModel target = null) {
    if (target == null)
      target = new RestoreItemModel();

    target.Type = sourceType.ToString().ToUpper();
    if (sourceDetails != null) {
      target.Name = sourceDetails.Name;
      target.Folder = sourceDetails.Folder;
      target.Description = sourceDetails.Description;
    }

    // Comes after the details copy so that, for a full backup, the fixed description replaces any
    // description from the details.
    if (sourceType == BackupTypes.Full)
      target.Description = "Full Backup";

    return target;
  }

  public static ButtonAppearanceModel ButtonAppearanceToWeb(ButtonAppearance source, ButtonAppearanceModel target = null) {
    if (target == null)
      target = new ButtonAppearanceModel();

    target.Icon = source.Icon;
    target.FontSize = source.FontSize;
    target.BackgroundColorActive = source.BackgroundColorActive;
    target.BackgroundColorInactive = source.BackgroundColorInactive;
    target.IndicatorColorActive = source.IndicatorColorActive;
    target.IndicatorColorInactive = source.IndicatorColorInactive;
    
    return target;
  }

  public static ButtonAppearance ButtonAppearance(ButtonAppearanceModel source, ButtonAppearance target = null) {
    if (target == null)
      target = new ButtonAppearance();

    target.Icon = source.Icon;
    target.FontSize = source.FontSize;
    target.BackgroundColorActive = source.BackgroundColorActive;
    target.BackgroundColorInactive = source.BackgroundColorInactive;
    target.IndicatorColorActive = source.IndicatorColorActive;
    target.IndicatorColorInactive = source.IndicatorColorInactive;

    return target;
  }

  public static ChannelRuleModel ChannelRuleToWeb(ChannelRule source, ChannelRuleModel target = null) {
    if (target == null)
      target = new ChannelRuleModel();

    target.ChannelRuleId = source.ChannelRuleId;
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

  /// <summary>
  /// ChannelRuleId is not copied, so a reused target keeps its stored id. A RuleType that is null
  /// or does not parse becomes Static. Enum.TryParse also accepts numeric strings, so "1" maps to
  /// whichever member has that value.
  /// </summary>
  public static ChannelRule ChannelRule(ChannelRuleModel source, ChannelRule target = null) {
    if (target == null)
      target = new ChannelRule();

    target.Name = source.Name;
    if (Enum.TryParse<ChannelRuleTypes>(source.RuleType, ignoreCase: true, out var parsedRuleType))
      target.RuleType = parsedRuleType;
    else
      target.RuleType = ChannelRuleTypes.Static;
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

  public static ColorPaletteModel ColorPaletteToWeb(TimeZoneInfo timeZoneInfo, ColorPalette source, ColorPaletteModel target = null) {
    if (target == null)
      target = new ColorPaletteModel();

    // Common entity fields are filled through DataEntityToWeb, which also receives the time zone,
    // before the palette's own fields are set.
    DataEntityToWeb(source, target, timeZoneInfo);
    target.ColorPaletteId = source.ColorPaletteId;
    target.Code = source.Code;
    target.Name = source.Name;
    // Each stop carries its six channel values and a Hex string produced by the stop's ToHex.
    target.Stops = source.Stops.Select(s => new ColorPaletteStopModel {
      Red = s.Red,
      Green = s.Green,
      Blue = s.Blue,
      White = s.White,
      Amber = s.Amber,
      UltraViolet = s.UltraViolet,
      Hex = s.ToHex()
    }).ToList();

    return target;
  }

  public static ColorPalette ColorPalette(ColorPaletteModel source, ColorPalette target = null) {
    if (target == null)
      target = new ColorPalette();

    // Code and name are trimmed, and a null becomes an empty string, so the business object never
    // holds null here. A null stop list becomes an empty one. ColorPaletteId is not taken from the
    // model.
    target.Code = source.Code?.Trim() ?? String.Empty;
    target.Name = source.Name?.Trim() ?? String.Empty;
    target.Stops = (source.Stops ?? new List<ColorPaletteStopModel>()).Select(s => new ColorPaletteStop(s.Red, s.Green, s.Blue, s.White, s.Amber, s.UltraViolet)).ToList();

    return target;
  }

  public static ColorPaletteGroupModel ColorPaletteGroupToWeb(TimeZoneInfo timeZoneInfo, ColorPaletteGroup source, ColorPaletteGroupModel target = null) {
    if (target == null)
      target = new ColorPaletteGroupModel();

    DataEntityToWeb(source, target, timeZoneInfo);
    target.ColorPaletteGroupId = source.ColorPaletteGroupId;
    target.Code = source.Code;
    target.Name = source.Name;
    // ToList copies the codes into a new list, so later changes to the model list do not affect
    // the source.
    target.PaletteCodes = source.PaletteCodes.ToList();

    return target;
  }

  public static ColorPaletteGroup ColorPaletteGroup(ColorPaletteGroupModel source, ColorPaletteGroup target = null) {
    if (target == null)
      target = new ColorPaletteGroup();

    // Same rules as ColorPalette: trimmed, non-null code and name, a null code list becomes empty,
    // and the id is left alone.
    target.Code = source.Code?.Trim() ?? String.Empty;
    target.Name = source.Name?.Trim() ?? String.Empty;
    target.PaletteCodes = (source.PaletteCodes ?? new List<string>()).ToList();

    return target;
  }

  public static ConfigIssueModel ConfigIssueToWeb(ConfigIssue source, ConfigIssueModel target = null) {
    if (target == null)
      target = new ConfigIssueModel();

    target.Code = source.Code;
    target.Name = source.Name;
    target.ErrorDescription = source.ErrorDescription;
    // Severity is rendered as an uppercase name, like the other enum fields.
    target.Severity = source.Severity.ToString().ToUpper();
    target.Url = source.Url;

    return target;
  }

  public static ContinuousActionModel ContinuousActionToWeb(ContinuousAction source, ContinuousActionModel target = null) {
    if (target == null)
      target = new ContinuousActionModel();

    target.ContinuousActionId = source.ContinuousActionId;
    target.Target = source.Target.ToString().ToUpperInvariant();
    target.TargetCode = source.TargetCode;
    target.MinValue = source.MinValue;
    target.MaxValue = source.MaxValue;
    target.Inverted = source.Inverted;
    target.Loop = source.Loop;

    return target;
  }

  public static ContinuousAction ContinuousAction(ContinuousActionModel source, ContinuousAction target = null) {
    if (target == null)
      target = new ContinuousAction();

    // A target string that is missing or does not parse falls back to SpecificProperty.
    target.Target = Enum.TryParse<ContinuousActionTarget>(source.Target, ignoreCase: true, out var parsedTarget)
      ? parsedTarget
      : ContinuousActionTarget.SpecificProperty;
    target.TargetCode = source.TargetCode;
    target.MinValue = source.MinValue;
    target.MaxValue = source.MaxValue;
    target.Inverted = source.Inverted;
    // A negative loop count is clamped to zero, for example -3 becomes 0, while 0 and positive
    // values pass through unchanged.
    target.Loop = Math.Max(0, source.Loop);

    return target;
  }

  public static ControlSurfaceModel ControlSurfaceToWeb(ControlSurface source, ControlSurfaceModel target = null) {
    if (target == null)
      target = new ControlSurfaceModel();

    target.ControlSurfaceId = source.ControlSurfaceId;
    target.Name = source.Name;
    target.Type = source.Type.ToString().ToUpper();
    target.Transport = source.Transport.ToString().ToUpper();
    target.Settings = source.Settings;
    target.Model = source.Model;
    target.DeviceModel = source.DeviceModel.ToString().ToUpper();
    target.Enabled = source.Enabled;
    target.LedProtocol = source.LedProtocol.ToString().ToUpper();
    target.SerialNumber = source.SerialNumber;
    target.NetworkAddress = source.NetworkAddress;
    target.NetworkPort = source.NetworkPort;
    target.MidiPortName = source.MidiPortName;
    target.MidiPortId = source.MidiPortId;
    target.OscClientId = source.OscClientId;
    // OscClient is an optional navigation. When it is null, both the client name and the enabled
    // flag are null, while OscClientId is still copied.
    target.OscClientName = source.OscClient?.Name;
    target.OscClientEnabled = source.OscClient?.Enabled;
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
    // Banks are listed by BankIndex and sections by Ordinal, regardless of their stored order.
    target.Banks = source.Banks.OrderBy(b => b.BankIndex).Select(b => ControlSurfaceBankToWeb(b)).ToList();
    target.Sections = source.Sections.OrderBy(s => s.Ordinal).Select(s => ControlSurfaceSectionToWeb(s)).ToList();
    // Assignments are sorted by section, then bank, then slot. A missing section or bank sorts as
    // Int32.MaxValue, so an assignment with no section comes after every one that has a section.
    target.Assignments = source.Assignments
      .OrderBy(a => a.Section?.Ordinal ?? Int32.MaxValue)
      .ThenBy(a => a.Bank?.BankIndex ?? Int32.MaxValue)
      .ThenBy(a => a.SlotIndex)
      .Select(a => ControlSurfaceAssignmentToWeb(a))
      .ToList();

    return target;
  }

  /// <summary>
  /// ControlSurfaceId is not copied, and OscClientName and OscClientEnabled from the model are
  /// ignored. Each enum string that does not parse takes its own fallback: Unknown, Generic or
  /// None.
  /// </summary>
  public static ControlSurface ControlSurface(ControlSurfaceModel source, ControlSurface target = null) {
    if (target == null)
      target = new ControlSurface();

    target.Name = source.Name;
    target.Type = Enum.TryParse<ControlSurfaceType>(source.Type, ignoreCase: true, out var parsedType) ? parsedType : ControlSurfaceType.Unknown;
    target.Transport = Enum.TryParse<ControlSurfaceTransport>(source.Transport, ignoreCase: true, out var parsedTransport) ? parsedTransport : ControlSurfaceTransport.Unknown;
    target.Settings = source.Settings;
    target.Model = source.Model;
    target.DeviceModel = Enum.TryParse<ControlSurfaceDeviceModel>(source.DeviceModel, ignoreCase: true, out var parsedDeviceModel) ? parsedDeviceModel : ControlSurfaceDeviceModel.Generic;
    target.Enabled = source.Enabled;
    target.LedProtocol = Enum.TryParse<ControlSurfaceLedProtocol>(source.LedProtocol, ignoreCase: true, out var parsedLedProtocol) ? parsedLedProtocol : ControlSurfaceLedProtocol.None;
    target.SerialNumber = source.SerialNumber;
    target.NetworkAddress = source.NetworkAddress;
    target.NetworkPort = source.NetworkPort;
    target.MidiPortName = source.MidiPortName;
    target.MidiPortId = source.MidiPortId;
    target.OscClientId = source.OscClientId;
    target.RtpMidiMode = Enum.TryParse<ControlSurfaceRtpMidiMode>(source.RtpMidiMode, ignoreCase: true, out var parsedRtpMidiMode) ? parsedRtpMidiMode : ControlSurfaceRtpMidiMode.None;
    target.RtpMidiSessionName = source.RtpMidiSessionName;
    target.RtpMidiPort = source.RtpMidiPort;
    target.RtpMidiRemoteHost = source.RtpMidiRemoteHost;
    target.RtpMidiRemotePort = source.RtpMidiRemotePort;
    target.NetworkMidi2Mode = Enum.TryParse<ControlSurfaceNetworkMidi2Mode>(source.NetworkMidi2Mode, ignoreCase: true, out var parsedNetworkMidi2Mode) ? parsedNetworkMidi2Mode : ControlSurfaceNetworkMidi2Mode.None;
    target.NetworkMidi2SessionName = source.NetworkMidi2SessionName;
    target.NetworkMidi2Port = source.NetworkMidi2Port;
    target.NetworkMidi2RemoteHost = source.NetworkMidi2RemoteHost;
    target.NetworkMidi2RemotePort = source.NetworkMidi2RemotePort;

    // New bank objects are built from the models, and bankById indexes them by BankIndex.
    // ToDictionary throws if two banks share a BankIndex.
    target.Banks = source.Banks.Select(b => ControlSurfaceBank(b)).ToList();
    var bankById = target.Banks.ToDictionary(b => b.BankIndex, b => b);

    // Sections are indexed by Ordinal in the same way, so duplicate ordinals also throw.
    target.Sections = source.Sections.Select(s => ControlSurfaceSection(s)).ToList();
    var sectionById = target.Sections.ToDictionary(s => s.Ordinal, s => s);

    // Every collection starts empty, so links come only from the assignments in this model. Banks
    // and sections also need non-null lists before assignments are added to them below.
    target.Assignments = new List<ControlSurfaceAssignment>();
    foreach (var bank in target.Banks) bank.Assignments = new List<ControlSurfaceAssignment>();
    foreach (var section in target.Sections) section.Assignments = new List<ControlSurfaceAssignment>();

    // Each assignment is linked both ways, to its section and to its bank. An assignment whose
    // ordinal or index matches nothing is still added to the surface, just without that link.
    foreach (var a in source.Assignments) {
      var assignment = ControlSurfaceAssignment(a);
      if (sectionById.TryGetValue(a.SectionOrdinal, out var section)) {
        assignment.Section = section;
        section.Assignments.Add(assignment);
      }
      // A null BankIndex leaves Bank null, since ControlSurfaceAssignment clears it.
      if (a.BankIndex.HasValue) {
        if (bankById.TryGetValue(a.BankIndex.Value, out var bank)) {
          assignment.Bank = bank;
          bank.Assignments.Add(assignment);
        }
      }
      target.Assignments.Add(assignment);
    }

    return target;
  }

  public static ControlSurfaceAssignmentModel ControlSurfaceAssignmentToWeb(ControlSurfaceAssignment source, ControlSurfaceAssignmentModel target = null) {
    if (target == null)
      target = new ControlSurfaceAssignmentModel();

    target.ControlSurfaceAssignmentId = source.ControlSurfaceAssignmentId;
    // An assignment with no section is sent as ordinal 0. When that model is read back by
    // ControlSurface, it joins the section whose Ordinal is 0, if there is one.
    target.SectionOrdinal = source.Section?.Ordinal ?? 0;
    target.BankIndex = source.Bank?.BankIndex;
    target.Label = source.Label;
    target.SlotIndex = source.SlotIndex;
    // Each nested object is converted only when present, and stays null otherwise.
    target.MidiBinding = source.MidiBinding != null ? MidiBindingToWeb(source.MidiBinding) : null;
    target.OscBinding = source.OscBinding != null ? OscBindingToWeb(source.OscBinding) : null;
    target.Action = source.Action != null ? TriggerActionToWeb(source.Action) : null;
    target.ContinuousAction = source.ContinuousAction != null ? ContinuousActionToWeb(source.ContinuousAction) : null;
    target.Appearance = source.Appearance != null ? ButtonAppearanceToWeb(source.Appearance) : null;
    target.HoldToConfirm = source.HoldToConfirm;
    target.ShowValue = source.ShowValue;
    target.ValueFormat = source.ValueFormat;

    return target;
  }

  /// <summary>
  /// Section is not set here. ControlSurface sets Section and Bank afterwards by matching the
  /// model's SectionOrdinal and BankIndex.
  /// </summary>
  public static ControlSurfaceAssignment ControlSurfaceAssignment(ControlSurfaceAssignmentModel source, ControlSurfaceAssignment target = null) {
    if (target == null)
      target = new ControlSurfaceAssignment();

    target.ControlSurfaceAssignmentId = source.ControlSurfaceAssignmentId;
    target.Label = source.Label;
    target.SlotIndex = source.SlotIndex;
    // Cleared so that a reused target drops any old bank. The link is set again only by
    // ControlSurface.
    target.Bank = null;
    target.MidiBinding = source.MidiBinding != null ? MidiBinding(source.MidiBinding) : null;
    target.OscBinding = source.OscBinding != null ? OscBinding(source.OscBinding) : null;
    target.Action = source.Action != null ? TriggerAction(source.Action) : null;
    target.ContinuousAction = source.ContinuousAction != null ? ContinuousAction(source.ContinuousAction) : null;
    target.Appearance = source.Appearance != null ? ButtonAppearance(source.Appearance) : null;
    target.HoldToConfirm = source.HoldToConfirm;
    target.ShowValue = source.ShowValue;
    // Blank or whitespace-only formats become null, and others are trimmed: "  0.0 " becomes
    // "0.0".
    target.ValueFormat = String.IsNullOrWhiteSpace(source.ValueFormat) ? null : source.ValueFormat.Trim();

    return target;
  }

  public static ControlSurfaceBankModel ControlSurfaceBankToWeb(ControlSurfaceBank source, ControlSurfaceBankModel target = null) {
    if (target == null)
      target = new ControlSurfaceBankModel();

    target.ControlSurfaceBankId = source.ControlSurfaceBankId;
    target.BankIndex = source.BankIndex;
    target.Label = source.Label;
    target.DefaultIndicatorColorActive = source.DefaultIndicatorColorActive;
    target.DefaultIndicatorColorInactive = source.DefaultIndicatorColorInactive;

    return target;
  }

  /// <summary>
  /// Unlike most reverse mappings here, this one copies the id from the model, along with
  /// BankIndex, which ControlSurface uses as the dictionary key.
  /// </summary>
  public static ControlSurfaceBank ControlSurfaceBank(ControlSurfaceBankModel source, ControlSurfaceBank target = null) {
    if (target == null)
      target = new ControlSurfaceBank();

    target.ControlSurfaceBankId = source.ControlSurfaceBankId;
    target.BankIndex = source.BankIndex;
    target.Label = source.Label;
    target.DefaultIndicatorColorActive = source.DefaultIndicatorColorActive;
    target.DefaultIndicatorColorInactive = source.DefaultIndicatorColorInactive;

    return target;
  }

}
