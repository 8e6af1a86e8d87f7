using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Models;

// A command for a music zone: what to apply, with an optional fade time and a reason.
public sealed record MusicZoneCommand(string ZoneCode, MusicZoneCommandKinds Kind, int LookIndex,
    string PresetCode, string PaletteCode, int FadeMS, string Reason);

// Observable zone state: the zone's role, its look, preset and palette, the dark state's reason, and
// since when this state holds.
public sealed record MusicZoneStatus(string ZoneCode, MusicZoneRoles Role, int LookIndex,
    string PresetCode, string PaletteCode, string DarkReason, DateTimeOffset Since);
