using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Models;

/// <summary>
/// Builds one function-control model from the selected set of fixture instances.
/// </summary>
public static class FixtureControlGroupBuilder
{
    /// <summary>
    /// Basic functions shown when the selected fixtures differ in profile or personality.
    /// </summary>
    private static readonly FixtureFunctions[] BasicFunctions =
    {
        FixtureFunctions.Intensity,
        FixtureFunctions.Position,
        FixtureFunctions.Color,
        FixtureFunctions.Gobo,
        FixtureFunctions.Prism,
        FixtureFunctions.Effect,
        FixtureFunctions.Zoom,
        FixtureFunctions.Focus,
        FixtureFunctions.Cycle,
    };

    /// <summary>True when the set has any colour or intensity control worth showing.</summary>
    public static bool HasControls(IEnumerable<FixtureControlData> fixtures)
    {
        // Populating functions here has a side effect on each personality, and Any stops at the
        // first match, so later fixtures may stay unpopulated.
        return fixtures.Any(x =>
        {
            x.Personality.PopulateFunctions();
            return x.Personality.HasColor || x.Personality.CanBeDimmed;
        });
    }

    /// <summary>
    /// Produces the group model. When all fixtures share profile and personality, the
    /// functions of the first colour member are shown. Otherwise only the basic functions
    /// found on any member are shown, and the rest is flagged as hidden.
    /// </summary>
    public static FixtureControlModel? Build(IReadOnlyList<Input> fixtures, string title)
    {
        // An empty selection has no member to read a modifier from, so no model is built.
        if (fixtures.Count == 0) return null;

        var first = fixtures[0];
        // Null personality names compare equal to empty ones, so a missing name and a blank name
        // count as the same personality.
        var sameProfile = fixtures.All(x => x.FixtureProfileId == first.FixtureProfileId &&
            string.Equals(x.PersonalityName ?? string.Empty, first.PersonalityName ?? string.Empty, StringComparison.Ordinal));

        var members = new List<FixtureControlGroupMember>(fixtures.Count);
        var singles = new List<List<SingleFixtureFunction>>(fixtures.Count);
        var multis = new List<List<MultiFixtureFunction>>(fixtures.Count);

        foreach (var input in fixtures)
        {
            var personality = input.Data.Personality;
            var hidden = input.HiddenFunctions;
            // Hidden ids are removed per fixture before anything else, so a function hidden on one
            // member never reaches its member ids or the board.
            var single = personality.GetSingleFunctions().Where(x => !hidden.Contains(x.Id)).ToList();
            var multi = personality.GetMultiFunctions().Where(x => !hidden.Contains(x.Id)).ToList();
            singles.Add(single);
            multis.Add(multi);

            members.Add(new FixtureControlGroupMember
            {
                InstanceId = input.InstanceId,
                Modifier = new FixtureModifier(input.Data.Modifier),
                CanBeDimmed = personality.CanBeDimmed,
                HasColor = personality.HasColor,
                Functions = single.Select(x => x.Function).ToHashSet(),
                FunctionIds = single.Select(x => x.Id)
                    .Concat(multi.Select(x => x.Id))
                    .ToHashSet(StringComparer.Ordinal),
            });
        }

        // The first colour member stands in for the group; with nothing colour-capable
        // at all, there is still a concrete member to read and scale.
        var source = members.FindIndex(x => x.HasColor);
        // With no colour member, index zero is used, which exists because the list is non-empty.
        if (source < 0) source = 0;

        var hiddenControls = false;
        List<SingleFixtureFunction> controlSingles;
        List<MultiFixtureFunction> controlMultis;
        if (sameProfile)
        {
            // Shared profile means the source member's lists stand for every member, including its
            // multi functions.
            controlSingles = singles[source];
            controlMultis = multis[source];
        }
        else
        {
            controlSingles = new List<SingleFixtureFunction>();
            foreach (var function in BasicFunctions)
            {
                // Takes the first member that has this basic function, so the board order follows
                // BasicFunctions, not fixture order.
                var single = singles.SelectMany(x => x).FirstOrDefault(x => x.Function == function);
                if (single != null) controlSingles.Add(single);
            }
            controlMultis = new List<MultiFixtureFunction>();
            // Any multi function, or any single function that is not basic, CMY or ignored, counts
            // as hidden when profiles differ.
            hiddenControls = multis.Any(x => x.Count > 0)
                || singles.SelectMany(x => x).Any(x => !BasicFunctions.Contains(x.Function) && !IsCmy(x.Function) && !IsIgnored(x.Function));
        }

        // Only a shared profile reports other ids; mixed groups leave the list empty and rely on
        // the hidden flag instead.
        var otherIds = sameProfile
            ? controlSingles.Where(x => !BasicFunctions.Contains(x.Function)).Select(x => x.Id)
                .Concat(controlMultis.Select(x => x.Id)).Distinct(StringComparer.Ordinal).ToList()
            : new List<string>();

        // The modifier is copied from the source member, so editing the group model does not
        // change that member's modifier object.
        return new FixtureControlModel
        {
            InstanceId = null,
            Title = title,
            Modifier = new FixtureModifier(members[source].Modifier),
            SingleFunctions = controlSingles,
            MultiFunctions = controlMultis,
            HasColor = members.Any(x => x.HasColor),
            CanBeDimmed = members.Any(x => x.CanBeDimmed),
            GroupMembers = members,
            GroupOtherIds = otherIds,
            HiddenControls = hiddenControls,
        };
    }

    private static bool IsCmy(FixtureFunctions function)
        => function == FixtureFunctions.C || function == FixtureFunctions.M || function == FixtureFunctions.Y;

    private static bool IsIgnored(FixtureFunctions function)
        => function == FixtureFunctions.Indexor
           || function == FixtureFunctions.SelfTest
           || function == FixtureFunctions.Error
           || function == FixtureFunctions.UserControl
           || function == FixtureFunctions.Control;

    /// <summary>A fixture instance to build the model from.</summary>
    public sealed record Input(
        int InstanceId,
        int FixtureProfileId,
        string? PersonalityName,
        IReadOnlyCollection<string> HiddenFunctions,
        FixtureControlData Data);
}
