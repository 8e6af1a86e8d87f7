/*
 * Carries debug details for played DMX data: player id, play and file positions, an optional
 * dimmer, last-data and paused flags, and nested entries. Entries chain through AddInner, and
 * Description walks the chain recursively into one line.
 */
using System.Collections.Generic;

namespace JalneTec.WelvaLio.Contract;

public class DmxDebugData
{
    public DmxDebugData(string playerId, long playPosition, long filePosition)
    {
        this.PlayerId = playerId;
        this.PlayPosition = playPosition;
        this.FilePosition = filePosition;
    }

    /// <summary>
    /// Accepts a null source, in which case only IsLastData is set. Paused and Inner are never
    /// copied here.
    /// </summary>
    public DmxDebugData(DmxDebugData source, bool isLastData)
    {
        if (source != null)
        {
            this.PlayerId = source.PlayerId;
            this.PlayPosition = source.PlayPosition;
            this.FilePosition = source.FilePosition;
            this.Dimmer = source.Dimmer;
        }

        this.IsLastData = isLastData;
    }

    /// <summary>
    /// Requires a non-null source. Inner becomes a new list holding the same entry objects, so
    /// adding to one list leaves the other alone.
    /// </summary>
    public DmxDebugData(DmxDebugData source)
    {
        this.PlayerId = source.PlayerId;
        this.PlayPosition = source.PlayPosition;
        this.FilePosition = source.FilePosition;
        this.Dimmer = source.Dimmer;
        this.IsLastData = source.IsLastData;
        this.Paused = source.Paused;

        if (source.Inner != null)
        {
            this.Inner = [.. source.Inner];
        }
    }

    public string PlayerId { get; set; }

    public long PlayPosition { get; set; }

    public long FilePosition { get; set; }

    public double? Dimmer { get; set; }

    public bool IsLastData { get; set; }

    public bool Paused { get; set; }

    public List<DmxDebugData>? Inner { get; private set; }

    public string Description
    {
        get
        {
            var description = string.Empty;

            if (this.PlayerId != null)
            {
                // PlayerId "A", PlayPosition 5 and FilePosition 1416 give "A/5 (1416:2)", since
                // (1416-24)/696 is 2 in integer division.
                description = $"{this.PlayerId}/{this.PlayPosition} ({this.FilePosition}:{(this.FilePosition - 24) / 696})";
            }

            if (this.Dimmer.HasValue)
            {
                description += $"Dim: {this.Dimmer:P1}";
            }

            if (this.IsLastData)
            {
                description += " (Last)";
            }

            if (this.Paused)
            {
                description += " [PAUSE]";
            }

            if (this.Inner != null)
            {
                foreach (var inner in this.Inner)
                {
                    description += " -> " + inner.Description;
                }
            }

            return description;
        }
    }

    /// <summary>
    /// Ignores null and creates the list on first use. Because the setter is private, only this
    /// method and the copy constructor fill Inner.
    /// </summary>
    public void AddInner(DmxDebugData debugData)
    {
        if (debugData != null)
        {
            this.Inner ??= [];

            this.Inner.Add(debugData);
        }
    }

    public void SetPaused(bool playerPaused) => this.Paused = playerPaused;
}
