using Newtonsoft.Json;

namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// One mode of a fixture profile: its channels (0-based offsets from the start channel) and the
/// functions they carry.
/// </summary>
public class Personality
{
    private static readonly HashSet<FixtureFunctions> ColorFunctions =
    [
        FixtureFunctions.Red, FixtureFunctions.Green, FixtureFunctions.Blue,
        FixtureFunctions.Cyan, FixtureFunctions.Magenta, FixtureFunctions.Yellow,
    ];

    private List<SingleFixtureFunction>? singleFunctions;
    private List<MultiFixtureFunction>? multiFunctions;

    public string Name { get; set; }

    public string ExternalId { get; set; }

    public List<FixtureChannel> Channels { get; set; } = new();

    /// <summary>The number of DMX channels the personality spans.</summary>
    [JsonIgnore]
    public int MaxChannels => Channels == null || Channels.Count == 0 ? 0 : Channels.Max(x => x.Channel) + 1;

    [JsonIgnore]
    public bool HasIntensity => GetSingleFunctions().Any(x => x.Function == FixtureFunctions.Intensity);

    [JsonIgnore]
    public bool HasColor => GetSingleFunctions().Any(x => ColorFunctions.Contains(x.Function));

    /// <summary>A fixture without an intensity channel is dimmed through its colour levels.</summary>
    [JsonIgnore]
    public bool CanBeDimmed => HasIntensity || HasColor;

    public List<SingleFixtureFunction> GetSingleFunctions()
    {
        if (singleFunctions == null)
            PopulateFunctions();
        return singleFunctions!;
    }

    public List<MultiFixtureFunction> GetMultiFunctions()
    {
        if (multiFunctions == null)
            PopulateFunctions();
        return multiFunctions!;
    }

    /// <summary>
    /// Builds the function lists from the channels. A channel with several functions gives one
    /// multi function; every other range gives a single function, its fine range joins the coarse
    /// one of the same function and beam, and the copies on further beams become its beam
    /// functions. Ids are the function name, numbered from the second occurrence on ("Zoom",
    /// "Zoom2").
    /// </summary>
    public void PopulateFunctions()
    {
        var singles = new List<SingleFixtureFunction>();
        var multis = new List<MultiFixtureFunction>();
        var byKey = new Dictionary<(FixtureFunctions, int?), SingleFixtureFunction>();
        var counts = new Dictionary<FixtureFunctions, int>();

        foreach (var channel in (Channels ?? new()).OrderBy(x => x.Channel))
        {
            if (channel.Ranges == null || channel.Ranges.Count == 0)
                continue;

            if (channel.IsMultiFunction())
            {
                multis.Add(new MultiFixtureFunction
                {
                    Id = channel.Name ?? $"Channel{channel.Channel + 1}",
                    Name = channel.Name,
                    Channel = channel.Channel,
                    ChannelRanges = channel.Ranges.Select(r => ToChannelRange(channel, r, channel.Name)).ToList(),
                });
                continue;
            }

            foreach (var range in channel.Ranges)
            {
                var channelRange = ToChannelRange(channel, range, null);
                if (byKey.TryGetValue((range.Function, range.Beam), out var existing)
                    && (range.IsFine ? existing.ChannelRangeFine == null : existing.ChannelRange == null))
                {
                    if (range.IsFine) existing.ChannelRangeFine = channelRange;
                    else existing.ChannelRange = channelRange;
                    continue;
                }

                var function = new SingleFixtureFunction
                {
                    Name = channel.Name,
                    Function = range.Function,
                    ChannelRange = range.IsFine ? null : channelRange,
                    ChannelRangeFine = range.IsFine ? channelRange : null,
                    FallbackValue = channel.FallbackValue,
                };
                byKey[(range.Function, range.Beam)] = function;

                // A copy on a further beam belongs to the first beam's function.
                var main = range.Beam.HasValue
                    ? singles.FirstOrDefault(x => x.Function == range.Function && (x.ChannelRange ?? x.ChannelRangeFine)?.Beam != null)
                    : null;
                if (main != null)
                {
                    function.Id = main.Id;
                    (main.BeamFunctions ??= new()).Add(function);
                    continue;
                }

                counts[range.Function] = counts.TryGetValue(range.Function, out var n) ? n + 1 : 1;
                function.Id = counts[range.Function] == 1 ? range.Function.ToString() : $"{range.Function}{counts[range.Function]}";
                singles.Add(function);
            }
        }

        singleFunctions = singles;
        multiFunctions = multis;
    }

    private static FixtureChannelRange ToChannelRange(FixtureChannel channel, FixtureChannelRangeInt range, string? name) => new()
    {
        Id = channel.Name ?? range.Function.ToString(),
        Name = name,
        Channel = channel.Channel,
        Range = range.Range,
        IsFine = range.IsFine,
        Function = range.Function,
        Beam = range.Beam,
        FallbackValue = channel.FallbackValue,
    };
}
