namespace JalneTec.RalriTia.FixturePatch;

/// <summary>
/// One exported patch row; field order matches the export columns.
/// </summary>
public record FixturePatchExportRow(
    string Code,
    string Name,
    bool Enabled,
    int SlotId,
    int StartChannel,
    int EndSlotId,
    int EndChannel,
    int ChannelsPerFixture,
    string Personality,
    int Copies,
    string Zone,
    string Manufacturer,
    string Profile,
    string ProfileCode,
    string CopyTrims,
    string HiddenFunctions,
    string CustomOptions,
    string Warning);
