using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Models;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// The starter Music Mode styles: four colour effects, and two shows that give every zone with
/// lighting fixtures one look per energy band, coloured from the show's palette group. A zone
/// holding only haze or fog machines is left out, as Music Mode does not drive those. The looks
/// name no preset, so they play at full intensity on whatever the zone holds.
/// </summary>
public static class MusicStarterShows
{
    private const string WashCode = "MUSICWASH";
    private const string ChaseCode = "MUSICCHASE";
    private const string PulseCode = "MUSICPULSE";
    private const string SparkleCode = "MUSICSPARKLE";

    public static IEnumerable<Effect> StarterEffects() =>
    [
        new Effect { Code = WashCode, Name = "Music Wash", Generator = EffectGenerator.GeneratorType.Wash },
        new Effect { Code = ChaseCode, Name = "Music Chase", Generator = EffectGenerator.GeneratorType.Chaser },
        new Effect { Code = PulseCode, Name = "Music Pulse", Generator = EffectGenerator.GeneratorType.OnsetFlash },
        new Effect { Code = SparkleCode, Name = "Music Sparkle", Generator = EffectGenerator.GeneratorType.Twinkle },
    ];

    /// <param name="zones">The zones with the type of each of their fixtures (null when not known).</param>
    /// <param name="palettesByName">Palette group codes by name; the shows use "Warm" and "Party" when they exist.</param>
    public static IEnumerable<MusicShow> Build(IReadOnlyList<MusicStarterZone> zones, IReadOnlyDictionary<string, string> palettesByName)
    {
        var lit = zones.Where(z => z.FixtureTypes.Any(t => t is not (FixtureType.Haze or FixtureType.Smoke))).ToList();

        yield return Show("STARTERCHILL", "Chill (starter)", "Slow washes that warm up as the music builds.",
            palettesByName.GetValueOrDefault("Warm"), lit,
            (MusicEnergyBands.Low, WashCode, 0.5), (MusicEnergyBands.Medium, WashCode, 0.75),
            (MusicEnergyBands.High, ChaseCode, 0.9), (MusicEnergyBands.Peak, SparkleCode, 1));

        yield return Show("STARTERPARTY", "Party (starter)", "Chases and pulses on the beat, sparkle at the peaks.",
            palettesByName.GetValueOrDefault("Party"), lit,
            (MusicEnergyBands.Low, WashCode, 0.7), (MusicEnergyBands.Medium, ChaseCode, 0.9),
            (MusicEnergyBands.High, PulseCode, 1), (MusicEnergyBands.Peak, SparkleCode, 1));
    }

    /// <summary>
    /// The fixture type a profile mode implies from its functions: a fog channel makes a smoke
    /// machine, colour channels an LED fixture; anything else stays unknown.
    /// </summary>
    public static FixtureType? InferType(IEnumerable<string> functionIds)
    {
        var ids = functionIds.Select(x => new string(x.TakeWhile(char.IsLetter).ToArray())).ToHashSet(StringComparer.OrdinalIgnoreCase);
        if (ids.Contains(nameof(FixtureFunctions.Fog)))
            return FixtureType.Smoke;
        if (ids.Contains("Haze"))
            return FixtureType.Haze;
        if (ids.Contains(nameof(FixtureFunctions.Red)) && ids.Contains(nameof(FixtureFunctions.Green)) && ids.Contains(nameof(FixtureFunctions.Blue)))
            return FixtureType.LED;
        return null;
    }

    private static MusicShow Show(string code, string name, string description, string? paletteGroupCode,
        IEnumerable<MusicStarterZone> zones, params (MusicEnergyBands Band, string EffectCode, double Brightness)[] looks) => new()
    {
        Code = code,
        Name = name,
        Description = description,
        PaletteGroupCode = paletteGroupCode,
        Zones = zones.Select(zone => new MusicZone
        {
            ZoneCode = zone.Code,
            Role = MusicZoneRoles.Macro,
            Looks = looks.Select(look => new MusicLook
            {
                Name = $"{look.Band} {look.EffectCode switch { WashCode => "wash", ChaseCode => "chase", PulseCode => "pulse", _ => "sparkle" }}",
                Band = look.Band,
                EffectCode = look.EffectCode,
                PaletteFromGroup = paletteGroupCode != null,
                Brightness = look.Brightness,
            }).ToList(),
        }).ToList(),
    };
}
