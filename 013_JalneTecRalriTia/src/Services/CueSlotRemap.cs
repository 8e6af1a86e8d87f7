using System.Globalization;
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// One rule of a cue slot id mapping: slot ids <see cref="SourceFirst"/>..<see cref="SourceLast"/>
/// are moved to the same range starting at <see cref="TargetFirst"/>. A single slot id is a
/// range of one.
/// </summary>
/// <example>
/// <c>1-4>205</c> — slots 1, 2, 3, 4 become 205, 206, 207, 208.
/// </example>
public sealed record CueSlotRemapRule(int SourceFirst, int SourceLast, int TargetFirst)
{
    /// <summary>
    /// How many slot ids the rule covers, and so where the last of them ends up.
    /// </summary>
    public int Count => SourceLast - SourceFirst + 1;

    /// <summary>
    /// The slot id the rule's last source id becomes.
    /// </summary>
    public int TargetLast => TargetFirst + Count - 1;

    /// <summary>
    /// The rule as it is written in the edit boxes: <c>1-4>205</c>, or <c>17>120</c> for a
    /// range of one.
    /// </summary>
    public override string ToString()
    {
        // A one-slot range is written without a dash so that Parse reads it back as the same rule.
        string source = SourceFirst == SourceLast
            ? SourceFirst.ToString(CultureInfo.InvariantCulture)
            : string.Create(CultureInfo.InvariantCulture, $"{SourceFirst}-{SourceLast}");
        return string.Create(CultureInfo.InvariantCulture, $"{source}>{TargetFirst}");
    }
}

/// <summary>
/// The cue slot id mapping: the text the user types and the mapping that file becomes.
/// </summary>
/// <remarks>
/// <para>
/// The mapping is a list of rules separated by commas or semicolons, and a single rule is quite
/// often all there is. A rule is a slot id or a range of them, then <c>></c>, then where the first
/// of them goes:
/// </para>
/// <code>
/// 17>120                  17 becomes 120
/// 1-4>205                 1, 2, 3, 4 become 205, 206, 207, 208
/// 1-4>205 , 17>120        both at once
/// </code>
/// <para>
/// No two source ranges may overlap, since a slot id cannot be in two places in the cue, and the
/// slot ids after the change must be different from one another too, including the ids that are
/// not moved (see <see cref="BuildMapping"/>).
/// </para>
/// <para>
/// Each rule is checked in turn: that its parts are slot ids within 1..<see cref="MaxSlotId"/>,
/// that its range does not end before it starts and that its last target is within the limit.
/// Then the ranges are checked for overlap.
/// </para>
/// </remarks>
public static class CueSlotRemap
{
    /// <summary>
    /// The highest usable slot id.
    /// </summary>
    public const int MaxSlotId = 64000 - 1;

    /// <summary>
    /// Reads the text the user typed, in one go so every message is about the whole mapping
    /// rather than about one rule of it.
    /// </summary>
    /// <remarks>
    /// Rules are separated by commas or semicolons, and a separator at the end has nothing after
    /// it and is ignored; any other blank rule is an error. The rules are returned in the order
    /// they were typed.
    /// </remarks>
    /// <exception cref="UserFacingException">
    /// A sentence that starts with the name of what it is about (<c>Slot id mapping: </c>), so
    /// the page can show it as it is.
    /// </exception>
    public static IReadOnlyList<CueSlotRemapRule> Parse(string? text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            throw new UserFacingException("Slot id mapping: the mapping is empty");
        }

        // Commas and semicolons count the same, so "1>5;2>6" and "1>5,2>6" parse alike.
        var pieces = text.Split([ ',', ';' ]);
        var rules = new List<CueSlotRemapRule>();
        for (int i = 0; i < pieces.Length; i++)
        {
            var piece = pieces[i].Trim();
            // Only the last piece may be blank, and only if it is not also the first: "1>5," is
            // accepted, while "," and "1>5,,2>6" fail.
            if (piece.Length == 0)
            {
                // A separator with nothing after it at the end of the mapping is not an empty rule.
                if (i != pieces.Length - 1 || i == 0)
                {
                    // The rule number counts from 1 in typing order, including blank pieces, so it
                    // matches what the user sees.
                    throw new UserFacingException($"Slot id mapping: rule {i + 1} is empty");
                }
                continue;
            }

            rules.Add(ParseRule(piece, i + 1));
        }

        // After sorting by start, ranges can only overlap with their neighbour: 1-4 and 3-6 fail
        // because 3 <= 4.
        var byStart = rules.OrderBy(x => x.SourceFirst).ToList();
        for (int i = 1; i < byStart.Count; i++)
        {
            if (byStart[i].SourceFirst <= byStart[i - 1].SourceLast)
            {
                throw new UserFacingException($"Slot id mapping: slot id {byStart[i].SourceFirst} is in more than one rule");
            }
        }
        // The typed order is kept; only the overlap check uses the sorted copy.
        return rules;
    }

    private static CueSlotRemapRule ParseRule(string text, int number)
    {
        string prefix = $"Slot id mapping: rule {number} ('{text}')";

        // "1>2>3" splits into three halves and "5" into one, and both are rejected here.
        var halves = text.Split('>');
        if (halves.Length != 2)
        {
            throw new UserFacingException(prefix + ": expected one '>' between the slot ids and where they go, like 1-4>205");
        }

        // A leading minus such as "-3" splits into an empty first part, which ParseSlotId reports
        // as a missing slot id.
        var source = halves[0].Split('-');
        if (source.Length > 2)
        {
            throw new UserFacingException(prefix + ": expected one slot id or a range, like 1-4");
        }

        int sourceFirst = ParseSlotId(source[0], prefix);
        int sourceLast = source.Length == 2 ? ParseSlotId(source[1], prefix) : sourceFirst;
        int targetFirst = ParseSlotId(halves[1], prefix);

        if (sourceLast < sourceFirst)
        {
            throw new UserFacingException(prefix + ": the range ends before it starts");
        }

        var rule = new CueSlotRemapRule(sourceFirst, sourceLast, targetFirst);

        // Checking the target's end keeps every moved slot within the limit: 1-4>63998 would reach
        // 64001 and is refused.
        if (rule.TargetLast > MaxSlotId)
        {
            throw new UserFacingException(prefix + $": the last slot id would be {rule.TargetLast}, " +
                $"above the highest slot id {MaxSlotId}");
        }

        return rule;
    }

    private static int ParseSlotId(string text, string prefix)
    {
        string trimmed = text.Trim();
        if (trimmed.Length == 0)
        {
            throw new UserFacingException(prefix + ": a slot id is missing");
        }

        // NumberStyles.None allows no sign, spaces, separators or hex, so "+5" and "1,000" are not
        // slot ids; numbers too large for int also fail here.
        if (!int.TryParse(trimmed, NumberStyles.None, CultureInfo.InvariantCulture, out int value))
        {
            throw new UserFacingException(prefix + $": '{trimmed}' is not a slot id");
        }

        if (value < 1 || value > MaxSlotId)
        {
            throw new UserFacingException(prefix + $": slot id {value} is out of range (1-{MaxSlotId})");
        }

        return value;
    }

    /// <summary>
    /// The mapping's rules as one line of text, in start order so <see cref="Parse"/> turns the
    /// line back into the same mapping.
    /// </summary>
    public static string Format(IEnumerable<CueSlotRemapRule> rules)
    {
        // Sorting gives the same text whatever order the rules were typed in.
        return string.Join(",", rules.OrderBy(x => x.SourceFirst).Select(x => x.ToString()));
    }

    /// <summary>
    /// The mapping a list of rules becomes on a cue: old slot id → new slot id, one entry per
    /// slot id that actually changes. A slot id no rule names is left out, so a slot id already
    /// in place is never rewritten.
    /// </summary>
    /// <param name="usedSlotIds">
    /// The slot ids that are actually used in the cue. A rule may name a range that only partly
    /// exists (a cue does not always have 64000 slots); the ones that do not are skipped, but a
    /// rule that hits none of them is almost certainly a mistake and is reported.
    /// </param>
    /// <exception cref="UserFacingException">
    /// A rule names no slot id in the cue, the mapping changes no slot id, or the targets would
    /// not be unique after the change.
    /// </exception>
    public static Dictionary<int, int> BuildMapping(
        IReadOnlyList<CueSlotRemapRule> rules, IEnumerable<int> usedSlotIds)
    {
        // Duplicate used ids are dropped so that each slot is mapped and checked for a clash only
        // once.
        var used = usedSlotIds.Distinct().Order().ToList();

        var mapping = new Dictionary<int, int>();
        foreach (var rule in rules)
        {
            bool inUse = false;
            foreach (int slotId in used)
            {
                // Slot ids outside the rule are skipped, so a partly used range still maps the ids
                // that do exist.
                if (slotId < rule.SourceFirst || slotId > rule.SourceLast)
                {
                    continue;
                }

                inUse = true;
                int target = rule.TargetFirst + (slotId - rule.SourceFirst);
                // A slot that would land on itself is left out, so 5-6>5 adds nothing to the
                // mapping.
                if (target != slotId)
                {
                    mapping[slotId] = target;
                }
            }

            if (!inUse)
            {
                // Even a rule whose every slot stays in place counts as in use here; the later
                // Count check catches a mapping that changes nothing at all.
                throw new UserFacingException($"Slot id mapping: the cue has no slot id in rule '{rule}'");
            }
        }

        if (mapping.Count == 0)
        {
            throw new UserFacingException("Slot id mapping: the mapping does not change any slot id");
        }

        // Two slot ids must never land on the same one, or one overwrites the other without any
        // warning while writing the converted cue.
        var taken = new Dictionary<int, int>();
        // All used ids are checked, including unmoved ones, so 1>2 fails if slot 2 is used and
        // stays put.
        foreach (int slotId in used)
        {
            int target = mapping.GetValueOrDefault(slotId, slotId);
            if (!taken.TryAdd(target, slotId))
            {
                throw new UserFacingException(
                    $"Slot id mapping: slot ids {taken[target]} and {slotId} would both end up on slot id {target}");
            }
        }

        return mapping;
    }
}
