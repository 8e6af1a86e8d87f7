using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Models;

/// <summary>
/// The pure decision layer of a running show — no clock reads (the caller passes `now`) and no
/// randomness beyond the constructor's injected <see cref="Random"/>.
/// </summary>
/// <remarks>
/// The engine never *drives* anything: it answers "what must each zone be showing now" and hands
/// back <see cref="MusicZoneCommand"/>s for looks, presets and darkness across the macro, effect
/// and mover zone roles.
/// <para>
/// Energy resolution: a zone's looks for the current <see cref="MusicEnergyBands"/> when any
/// exist, otherwise the looks of the band nearest to it. Effect zones pick from the preset entries
/// whose state and band fit; an explicitly empty preset entry makes the zone go dark.
/// </para>
/// </remarks>
public sealed class MusicModeEngine
{
    /// <summary>Section changes closer together than this are ignored.</summary>
    public static readonly TimeSpan MinLookDwell = TimeSpan.FromSeconds(8);

    /// <summary>Effect zones re-evaluate at least this often so multiple presets can alternate.</summary>
    public static readonly TimeSpan EffectPresetDwell = TimeSpan.FromSeconds(4);

    /// <summary>Longest a blackout-capable zone stays dropped out.</summary>
    public static readonly TimeSpan MaxDropout = TimeSpan.FromSeconds(16);

    private readonly MusicShow show;
    private readonly IReadOnlyList<string> groupPalettes;
    private readonly Random random;

    private readonly List<ZoneRun> zones;

    /// <summary>Chance that an accepted section change picks one zone out.</summary>
    public const double DropoutChance = 0.35;

    private DateTimeOffset? lastAcceptedSection;
    private string lastDropoutZone;
    private MusicStates state;
    private MusicEnergyBands band;

    public const string DropoutReason = "dropout";
    public const string SilenceReason = "silence";

    /// <summary>
    /// Dark reason for an effect zone with no preset that applies — darkness, not that preset.
    /// </summary>
    public const string NoPresetReason = "no preset for this moment";

    /// <summary>
    /// Dark reason for an explicitly empty preset entry — a neutral gap without silence semantics.
    /// </summary>
    public const string PresetOffReason = "off for this moment";

    public MusicModeEngine(
        MusicShow show,
        IEnumerable<string> zoneCodes,
        IReadOnlyList<string> groupPalettes,
        Random random,
        IReadOnlyDictionary<string, int> resume = null,
        int groupIndex = 0)
    {
        this.show = show;
        this.groupPalettes = groupPalettes;
        this.random = random;

        // Zone codes resolve against what the operator actually owns — a manifest code the
        // instance has no endpoint for is simply not driven.
        var known = new HashSet<string>(zoneCodes, StringComparer.OrdinalIgnoreCase);
        this.zones = show.Zones
            .Where(z => z.Role != MusicZoneRoles.Look && known.Contains(z.ZoneCode))
            .Where(z => z.Role switch
            {
                MusicZoneRoles.Macro => z.Looks.Count > 0,
                MusicZoneRoles.Effect => z.EffectPresets.Count > 0,
                MusicZoneRoles.Movers => z.MoverPresetCodes.Count > 0,
                _ => false
            })
            .Select(z => new ZoneRun(z))
            .ToList();

        // This is a true modulo, so a negative or oversized groupIndex still lands in range. For
        // example, -1 with 3 palettes gives 2.
        GroupIndex = groupPalettes.Count > 0
            ? ((groupIndex % groupPalettes.Count) + groupPalettes.Count) % groupPalettes.Count
            : 0;

        if (resume != null)
        {
            foreach (var run in zones)
            {
                // A missing zone key means the look index was unknown, so it stays "unstarted" and
                // Start picks fresh instead of inventing one.
                if (!resume.TryGetValue(run.Zone.ZoneCode, out var look))
                {
                    continue;
                }
                // Effect zones never match either branch below, so their resume entries are
                // ignored. The count only bounds the role that can actually use it.
                var roleCount = run.Zone.Role == MusicZoneRoles.Macro
                    ? run.Zone.Looks.Count
                    : run.Zone.MoverPresetCodes.Count;
                // Out-of-range resume values are dropped, and the index stays -1, so Start picks
                // fresh.
                if (run.Zone.Role == MusicZoneRoles.Macro && look >= 0 && look < roleCount)
                {
                    run.LookIndex = look;
                }
                else if (run.Zone.Role == MusicZoneRoles.Movers && look >= 0 && look < roleCount)
                {
                    run.MoverIndex = look;
                }
            }
        }
    }

    public MusicShow Show => show;

    /// <summary>
    /// The group's current palette rotation spot — advanced on every accepted section change so a
    /// rotation takes effect without rebuilding the engine.
    /// </summary>
    public int GroupIndex { get; private set; }

    public string GroupPalette => groupPalettes.Count > 0 ? groupPalettes[GroupIndex] : null;

    /// <summary>Accepted vs. debounced-away change-points.</summary>
    public int AcceptedSectionChanges { get; private set; }
    public int IgnoredSectionChanges { get; private set; }
    public DateTimeOffset? LastSectionChange => lastAcceptedSection;

    /// <summary>
    /// The chosen look or mover preset index per zone, so a restart can resume the last shown
    /// one instead of opening on the first.
    /// </summary>
    public IReadOnlyDictionary<string, int> ResumeIndexes =>
        zones
            .Where(z => z.Zone.Role == MusicZoneRoles.Macro ? z.LookIndex >= 0 : z.MoverIndex >= 0)
            .ToDictionary(
                z => z.Zone.ZoneCode,
                z => z.Zone.Role == MusicZoneRoles.Macro ? z.LookIndex : z.MoverIndex,
                StringComparer.OrdinalIgnoreCase);

    public IReadOnlyList<MusicZoneStatus> Zones => zones
        .Select(z => new MusicZoneStatus(z.Zone.ZoneCode, z.Zone.Role, z.LookIndex, z.PresetCode,
            z.PaletteCode, z.DarkReason, z.Since))
        .ToList();

    /// <summary>
    /// Show start: every zone gets an explicit picture for <paramref name="current"/>'s state and
    /// band; effect zones get their matching preset or go dark. A macro or mover zone that would
    /// start under silence goes dark straight away instead of showing a look.
    /// </summary>
    /// <remarks>
    /// When not listening, each zone's dwell counts as already elapsed so the next change applies
    /// immediately.
    /// </remarks>
    public IReadOnlyList<MusicZoneCommand> Start(MusicState current, DateTimeOffset now)
    {
        state = current.State;
        band = current.EnergyBand;
        var commands = new List<MusicZoneCommand>();
        foreach (var run in zones)
        {
            run.Started = true;
            run.Since = now;
            switch (run.Zone.Role)
            {
                case MusicZoneRoles.Macro:
                    if (run.Zone.Looks.Count == 0)
                    {
                        break;
                    }
                    if (run.LookIndex < 0)
                    {
                        // Start picks without advancing, so a fresh zone opens on its band's first
                        // candidate.
                        run.LookIndex = NextCandidate(run, Candidates(run.Zone), advance: false);
                    }
                    if (state == MusicStates.Off && run.Zone.BlackoutOnSilence)
                    {
                        commands.Add(Darken(run, SilenceReason, now));
                    }
                    else
                    {
                        commands.Add(ShowLook(run, run.LookIndex, "start", now));
                    }
                    break;
                case MusicZoneRoles.Effect:
                    commands.Add(EffectCommand(run, "start", now, force: true)
                                 ?? Darken(run, NoPresetReason, now));
                    break;
                case MusicZoneRoles.Movers:
                    if (run.Zone.MoverPresetCodes.Count == 0)
                    {
                        break;
                    }
                    if (run.MoverIndex < 0)
                    {
                        // Mover zones with no resumed index open on the first preset.
                        run.MoverIndex = 0;
                    }
                    if (state == MusicStates.Off && run.Zone.BlackoutOnSilence)
                    {
                        commands.Add(Darken(run, SilenceReason, now));
                    }
                    else
                    {
                        commands.Add(ShowPreset(run, run.Zone.MoverPresetCodes[run.MoverIndex], -1,
                            "start", now));
                    }
                    break;
            }
            if (!current.Listening)
            {
                // Backdating Since by MinLookDwell makes the dwell checks in OnState and OnEvent
                // pass on the very next call.
                run.Since = now - MinLookDwell;
            }
        }
        return commands;
    }

    /// <summary>
    /// Live state ticks: the end of a dropout, darkness for silence-blackout macro and mover zones
    /// when the music stops (restored once it resumes), a macro look switch when the energy band
    /// no longer fits the shown look, and effect presets re-evaluated against state and band.
    /// </summary>
    public IReadOnlyList<MusicZoneCommand> OnState(MusicState current, DateTimeOffset now)
    {
        state = current.State;
        band = current.EnergyBand;
        var commands = new List<MusicZoneCommand>();
        foreach (var run in zones.Where(z => z.Started))
        {
            // Dropout expiry is checked first, so a zone that has been dropped out for MaxDropout
            // is restored even if music is silent. The silence check can then darken it again on a
            // later tick.
            if (run.DarkReason == DropoutReason && now - run.Since >= MaxDropout)
            {
                commands.Add(Restore(run, "dropout over", now));
                continue;
            }
            if (run.Zone.BlackoutOnSilence && run.Zone.Role != MusicZoneRoles.Effect)
            {
                // Only a zone that is currently lit is darkened for silence. A zone already dark
                // for a dropout or a preset gap keeps that reason.
                if (state == MusicStates.Off && run.DarkReason == null)
                {
                    commands.Add(Darken(run, SilenceReason, now));
                    continue;
                }
                // Only silence-darkness is lifted when music returns. Dropout darkness waits for
                // its own expiry or for the next accepted change-point.
                if (state != MusicStates.Off && run.DarkReason == SilenceReason)
                {
                    commands.Add(Restore(run, "music back", now));
                    continue;
                }
            }
            switch (run.Zone.Role)
            {
                case MusicZoneRoles.Macro:
                {
                    if (run.DarkReason != null || run.Zone.Looks.Count == 0)
                    {
                        break;
                    }
                    var candidates = Candidates(run.Zone);
                    // The band is only a reason to switch when the shown look is outside the
                    // current pool. Even then, the switch waits out MinLookDwell.
                    if (!candidates.Contains(run.LookIndex) && now - run.Since >= MinLookDwell)
                    {
                        commands.Add(ShowLook(run, NextCandidate(run, candidates, advance: false),
                            $"energy {Name(band)}", now));
                    }
                    break;
                }
                case MusicZoneRoles.Effect:
                {
                    if (now - run.Since < EffectPresetDwell)
                    {
                        break;
                    }
                    var command = EffectCommand(run, $"{Name(state)}, {Name(band)}", now, force: false);
                    if (command != null)
                    {
                        commands.Add(command);
                    }
                    else if (MatchingEntries(run.Zone).Count == 0 && run.DarkReason == null)
                    {
                        commands.Add(Darken(run, NoPresetReason, now));
                    }
                    break;
                }
            }
        }
        return commands;
    }

    /// <summary>
    /// Change-points, debounced: points closer than <see cref="MinLookDwell"/> to the last
    /// accepted one are ignored entirely. An accepted point advances the group anchor, restores a
    /// dropout-darkened zone first, and then advances macro looks, effect presets and mover zones
    /// per their dwell.
    /// </summary>
    public IReadOnlyList<MusicZoneCommand> OnEvent(MusicEvent ev, DateTimeOffset now)
    {
        if (ev.Kind is not (MusicEventKinds.PhraseUpgrade or MusicEventKinds.SectionChange or MusicEventKinds.DownBeat))
        {
            return Array.Empty<MusicZoneCommand>();
        }
        // Ignored points do not move lastAcceptedSection, so the debounce window is measured from
        // the last accepted point and not from the latest event.
        if (lastAcceptedSection.HasValue && now - lastAcceptedSection.Value < MinLookDwell)
        {
            IgnoredSectionChanges++;
            return Array.Empty<MusicZoneCommand>();
        }

        lastAcceptedSection = now;
        AcceptedSectionChanges++;
        var commands = new List<MusicZoneCommand>();

        // Anchor rotation: every accepted change-point moves the group's shared palette on —
        // that's what makes the rotation "change-point driven" rather than a wall-clock ticker.
        var before = GroupPalette;
        if (groupPalettes.Count > 1)
        {
            GroupIndex = (GroupIndex + 1) % groupPalettes.Count;
        }
        // With 0 or 1 palettes the index never moves, so anchorMoved stays false.
        var anchorMoved = !string.Equals(before, GroupPalette, StringComparison.OrdinalIgnoreCase);

        // Only one dropout zone is restored per change-point. It is then excluded from the loop
        // below so it gets a single command.
        var restored = zones.FirstOrDefault(z => z.DarkReason == DropoutReason);
        if (restored != null)
        {
            commands.Add(Restore(restored, "dropout over", now));
        }

        // Dark zones are skipped here, except effect zones in an empty-entry gap, and so are zones
        // not yet started.
        foreach (var run in zones.Where(z => z.Started
                     && (z.DarkReason == null || (z.Zone.Role == MusicZoneRoles.Effect && z.DarkReason == PresetOffReason))
                     && !ReferenceEquals(z, restored)))
        {
            switch (run.Zone.Role)
            {
                case MusicZoneRoles.Macro:
                {
                    if (run.Zone.Looks.Count == 0 || now - run.Since < MinLookDwell)
                    {
                        break;
                    }
                    var next = NextCandidate(run, Candidates(run.Zone), advance: true);
                    var palette = run.Zone.Looks[next].PaletteFromGroup;
                    // A look is re-sent even when the index is unchanged if it takes its palette
                    // from the group and the group palette moved.
                    if (next != run.LookIndex || (palette && anchorMoved))
                    {
                        commands.Add(ShowLook(run, next, "section change", now));
                    }
                    break;
                }
                case MusicZoneRoles.Effect:
                {
                    // A change-point must switch the layer whenever several presets match.
                    if (now - run.Since < EffectPresetDwell)
                    {
                        break;
                    }
                    var command = EffectCommand(run, "section change", now, force: false, advance: true);
                    if (command != null)
                    {
                        commands.Add(command);
                    }
                    break;
                }
                case MusicZoneRoles.Movers:
                {
                    var presets = run.Zone.MoverPresetCodes;
                    // Mover rotation uses the zone's own dwell and advances only when there are at
                    // least two presets.
                    if (presets.Count > 1 && now - run.Since >= TimeSpan.FromSeconds(run.Zone.MoverDwellSeconds))
                    {
                        run.MoverIndex = (run.MoverIndex + 1) % presets.Count;
                        commands.Add(ShowPreset(run, presets[run.MoverIndex], -1, "section change", now));
                    }
                    break;
                }
            }
        }

        // Intentional dropouts: only full genuine section changes on a show with at least two
        // active zones — never every down-beat companion, and never zones without explicit consent.
        var active = zones
            .Where(z => z.Zone.Role == MusicZoneRoles.Macro && z.Zone.Looks.Count > 0
                        && z.DarkReason == null)
            .ToList();
        // The zone that dropped out last time is excluded, so the same zone is not picked twice in
        // a row.
        var eligible = active.Where(z => z.Zone.AllowMusicBlackout && !ReferenceEquals(z, restored)
                        && !string.Equals(z.Zone.ZoneCode, lastDropoutZone, StringComparison.OrdinalIgnoreCase))
            .ToList();
        // The random draw happens only after the other conditions pass, so events that fail them
        // never consume a value from random.
        if (ev.Kind == MusicEventKinds.SectionChange && active.Count >= 2 && eligible.Count > 0 && random.NextDouble() < DropoutChance)
        {
            var victim = eligible[random.Next(eligible.Count)];
            lastDropoutZone = victim.Zone.ZoneCode;
            // Commands already queued for the victim, such as a look change, are removed, so its
            // darkness is the only command it receives.
            commands.RemoveAll(c => string.Equals(c.ZoneCode, victim.Zone.ZoneCode, StringComparison.OrdinalIgnoreCase));
            commands.Add(Darken(victim, DropoutReason, now));
        }
        else if (restored == null)
        {
            // Once a change-point passes with no dropout and no restore, the repeat guard is
            // cleared and any zone can drop out again.
            lastDropoutZone = null;
        }

        return commands;
    }

    /// <summary>
    /// Looks of the resolved energy pool with their original indices — the pool for the current
    /// band, else the band-nearest one that has any looks.
    /// </summary>
    private List<int> Candidates(MusicZone zone)
    {
        var exact = Enumerable.Range(0, zone.Looks.Count)
            .Where(i => zone.Looks[i].Band == band)
            .ToList();
        if (exact.Count > 0)
        {
            return exact;
        }
        // Ties in distance go to the lower band through ThenBy. With looks only in bands 1 and 3
        // and the current band 2, the pool is band 1. This needs at least one look, so callers
        // check Looks.Count first.
        var nearest = zone.Looks
            .Select(l => (int)l.Band)
            .OrderBy(b => Math.Abs(b - (int)band))
            .ThenBy(b => b)
            .First();
        return Enumerable.Range(0, zone.Looks.Count)
            .Where(i => (int)zone.Looks[i].Band == nearest)
            .ToList();
    }

    private int NextCandidate(ZoneRun run, List<int> candidates, bool advance)
    {
        var key = (int)band;
        // Cursors are kept per energy band, so returning to a band resumes that band's rotation.
        // The first visit moves -1 to 0 even without advance, so it starts on the first candidate.
        var cursor = run.Cursors.GetValueOrDefault(key, -1);
        if (advance || cursor < 0)
        {
            cursor++;
        }
        run.Cursors[key] = cursor;
        // The modulo keeps a cursor in range when the candidate pool changes size. With cursor 5
        // and 3 candidates, it picks candidates[2].
        return candidates[cursor % candidates.Count];
    }

    /// <summary>Effect entries whose state and band restrictions fit now, most specific first.</summary>
    private List<int> MatchingEntries(MusicZone zone)
    {
        var matches = new List<(int Index, int Specificity)>();
        for (var i = 0; i < zone.EffectPresets.Count; i++)
        {
            var entry = zone.EffectPresets[i];
            // OFF is dark by definition: only a preset that explicitly names it may claim that
            // window, otherwise OFF at silence means dark — never the last music preset still
            // latched on.
            var stateOk = entry.State.HasValue ? entry.State.Value == state : state != MusicStates.Off;
            var bandOk = entry.Band == null || entry.Band.Value == band;
            if (stateOk && bandOk)
            {
                // Specificity counts the restrictions an entry names, from 0 to 2. Only entries at
                // the highest level are returned, so a state-and-band entry wins over a band-only
                // one.
                matches.Add((i, (entry.State != null ? 1 : 0) + (entry.Band != null ? 1 : 0)));
            }
        }
        if (matches.Count == 0)
        {
            return new List<int>();
        }
        var best = matches.Max(m => m.Specificity);
        return matches.Where(m => m.Specificity == best).Select(m => m.Index).ToList();
    }

    /// <summary>
    /// Picks from the matching entries (rotating them when several match) — or, with
    /// <paramref name="force"/>, keeps the cursor where it is when the current preset still matches.
    /// </summary>
    private MusicZoneCommand EffectCommand(ZoneRun run, string reason, DateTimeOffset now, bool force, bool advance = false)
    {
        var matches = MatchingEntries(run.Zone);
        if (matches.Count == 0)
        {
            return null;
        }
        // The seed folds the matching entry indices into one key, so each distinct set of matches
        // keeps its own rotation cursor in Cursors. For matches [0, 2] the key is (17*31+0)*31+2 =
        // 16339. Band cursors in NextCandidate use the band's integer value as key, so the two
        // kinds of cursor share one dictionary.
        var sum = matches.Aggregate(17, (h, i) => (h * 31) + i);
        var keepCurrent = matches.Contains(run.PresetEntry);
        // Unforced calls leave the zone alone while its current entry still matches. They move on
        // only when asked to advance and more than one entry matches, so a single match never
        // re-sends the same preset.
        if (!force && keepCurrent && (!advance || matches.Count <= 1))
        {
            return null;
        }
        var cursor = run.Cursors.GetValueOrDefault(sum, -1);
        // A forced call whose current entry still matches reuses the stored cursor, so the zone
        // shows the same entry again. Every other call steps the cursor on by one, and the first
        // step takes it from -1 to 0.
        if (!(force && keepCurrent))
        {
            cursor++;
        }
        run.Cursors[sum] = cursor;
        var entryIndex = matches[cursor % matches.Count];
        var preset = run.Zone.EffectPresets[entryIndex].PresetCode;
        if (string.IsNullOrEmpty(preset))
        {
            // An explicitly empty entry is a neutral off-window, not "silence": a zone that is
            // already dark gets no new command unless forced.
            var wasDark = run.DarkReason != null;
            var darken = Darken(run, PresetOffReason, now, entryIndex);
            // A zone that is already dark still has its state rewritten by Darken, with the new
            // reason, entry and Since. Only the command is held back, so repeated ticks do not
            // re-send darkness.
            return !wasDark || force ? darken : null;
        }
        return ShowPreset(run, preset, entryIndex, reason, now);
    }

    private MusicZoneCommand ShowLook(ZoneRun run, int lookIndex, string reason, DateTimeOffset now)
    {
        var look = run.Zone.Looks[lookIndex];
        run.LookIndex = lookIndex;
        run.PaletteCode = look.PaletteFromGroup ? GroupPalette : look.PaletteCode;
        run.DarkReason = null;
        run.Since = now;
        return new MusicZoneCommand(run.Zone.ZoneCode, MusicZoneCommandKinds.Look, lookIndex,
            look.PresetCode, run.PaletteCode, show.CrossfadeMS, reason);
    }

    private MusicZoneCommand ShowPreset(ZoneRun run, string presetCode, int entryIndex, string reason, DateTimeOffset now)
    {
        run.PresetCode = presetCode;
        run.PresetEntry = entryIndex;
        run.DarkReason = null;
        run.Since = now;
        return new MusicZoneCommand(run.Zone.ZoneCode, MusicZoneCommandKinds.Preset, -1,
            presetCode, null, show.CrossfadeMS, reason);
    }

    private MusicZoneCommand Darken(ZoneRun run, string reason, DateTimeOffset now, int entryIndex = -1)
    {
        run.DarkReason = reason;
        // Effect zones drop their preset and remember which entry (if any) darkened them; macro
        // zones keep their LookIndex for their own restore path.
        if (run.Zone.Role == MusicZoneRoles.Effect)
        {
            run.PresetCode = null;
            run.PresetEntry = entryIndex;
        }
        run.Since = now;
        // Macro zones report their kept LookIndex on a Dark command, while other roles send -1
        // unless an index was set.
        return new MusicZoneCommand(run.Zone.ZoneCode, MusicZoneCommandKinds.Dark, run.LookIndex,
            null, null, show.CrossfadeMS, reason);
    }

    private MusicZoneCommand Restore(ZoneRun run, string reason, DateTimeOffset now)
    {
        switch (run.Zone.Role)
        {
            case MusicZoneRoles.Macro:
                var candidates = Candidates(run.Zone);
                // The remembered look is restored if it still fits the band. Otherwise the zone
                // takes the band's current candidate.
                var restoreIndex = candidates.Contains(run.LookIndex) ? run.LookIndex : NextCandidate(run, candidates, advance: false);
                return ShowLook(run, restoreIndex, reason, now);
            case MusicZoneRoles.Movers:
                // Math.Max guards against a mover zone that was never given an index.
                return ShowPreset(run, run.Zone.MoverPresetCodes[Math.Max(0, run.MoverIndex)], -1,
                    reason, now);
            default:
                // DarkReason is cleared first so that an empty preset entry in EffectCommand is
                // treated as newly lit and yields a Dark command instead of null.
                run.DarkReason = null;
                return EffectCommand(run, reason, now, force: true) ?? Darken(run, NoPresetReason, now);
        }
    }

    private static string Name<T>(T value) where T : struct, Enum => value.ToString().ToUpperInvariant();

    /// <summary>Per-zone bookkeeping; indices start at -1 ("unstarted").</summary>
    private sealed class ZoneRun
    {
        public ZoneRun(MusicZone zone)
        {
            Zone = zone;
            LookIndex = -1;
            PresetEntry = -1;
            MoverIndex = -1;
        }

        public MusicZone Zone { get; }
        public int LookIndex { get; set; }
        public string PresetCode { get; set; }
        public int PresetEntry { get; set; }
        public string PaletteCode { get; set; }
        public string DarkReason { get; set; }
        public DateTimeOffset Since { get; set; }
        public bool Started { get; set; }
        public Dictionary<int, int> Cursors { get; } = new();
        public int MoverIndex { get; set; }
    }
}
