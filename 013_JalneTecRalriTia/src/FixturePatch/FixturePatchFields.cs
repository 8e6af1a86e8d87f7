namespace JalneTec.RalriTia.FixturePatch;

/// <summary>
/// The patch values an import reads from a sheet; <see cref="FixturePatchColumns"/> maps header cells to them.
/// </summary>
public enum FixturePatchFields
{
    Code,
    Name,
    Enabled,
    Slot,
    StartChannel,
    Patch,
    Copies,
    Personality,
    Manufacturer,
    Profile,
    ProfileCode,
    Template,
    Zone,
    CopyTrims,
    HiddenFunctions,
    CustomOptions,
    Footprint,
}
