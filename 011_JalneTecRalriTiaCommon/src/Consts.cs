namespace JalneTec.RalriTia.Common;

/// <summary>
/// Fixed lists the settings offer.
/// </summary>
public static class Consts
{
    /// <summary>The update channels a unit can follow; "stable" is the default.</summary>
    public static readonly string[] VelopackChannels = ["stable", "beta"];

    /// <summary>The update channels with the labels the settings show.</summary>
    public static IEnumerable<(string Channel, string Label)> VelopackChannelOptions()
        => VelopackChannels.Select(x => (x, char.ToUpperInvariant(x[0]) + x[1..]));

    /// <summary>The time zones of this system, by id and display name.</summary>
    public static IEnumerable<TimeZoneOption> TimeZones
        => TimeZoneInfo.GetSystemTimeZones().Select(x => new TimeZoneOption(x.Id, x.DisplayName));
}
