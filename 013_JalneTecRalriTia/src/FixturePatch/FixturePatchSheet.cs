using System;
using System.Collections.Generic;

namespace JalneTec.RalriTia.FixturePatch;

/// <summary>
/// A patch sheet as read from a file: the data rows below the header row, with the header's
/// field-to-column map.
/// </summary>
public class FixturePatchSheet
{
    public Dictionary<FixturePatchFields, int> Columns { get; init; } = new();

    public List<FixturePatchSheetRow> Rows { get; init; } = new();

    /// <summary>Header cells that match no field.</summary>
    public List<string> IgnoredHeaders { get; init; } = new();

    /// <summary>Whether the sheet has a column for the field.</summary>
    public bool Has(FixturePatchFields field) => Columns.ContainsKey(field);
}

/// <summary>
/// One data row of a patch sheet.
/// </summary>
public class FixturePatchSheetRow
{
    private readonly FixturePatchSheet sheet;
    private readonly IReadOnlyList<string> cells;

    public FixturePatchSheetRow(FixturePatchSheet sheet, int line, IReadOnlyList<string> cells)
    {
        this.sheet = sheet;
        this.cells = cells;
        Line = line;
    }

    /// <summary>The 1-based line (CSV) or row number (spreadsheet) in the file.</summary>
    public int Line { get; }

    /// <summary>The trimmed cell of the field; empty when the sheet has no such column or the cell is empty.</summary>
    public string Get(FixturePatchFields field) =>
        sheet.Columns.TryGetValue(field, out var index) && index < cells.Count ? (cells[index] ?? string.Empty).Trim() : string.Empty;

    public bool IsBlank(FixturePatchFields field) => Get(field).Length == 0;
}
