/*
 * Read turns the file into numbered rows of cell text according to its extension, takes the first
 * row accepted as a header, and gathers every later row with any text into a FixturePatchSheet.
 * ReadAndMatchAsync then closes the stream, loads the stored profiles, fixtures, zones and outputs
 * into an import context, and hands sheet, context and options to FixturePatchImporter for
 * matching.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ClosedXML.Excel;
using CsvHelper;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebModel;

namespace JalneTec.RalriTia.FixturePatch;

/// <summary>
/// Reads a patch sheet from a CSV or Excel file: the first row that <see cref="FixturePatchColumns"/>
/// recognizes as a header starts the data, so title rows above it (as the export writes) are skipped.
/// </summary>
public static class FixturePatchReader
{
    public static FixturePatchSheet Read(Stream stream, string fileName)
    {
        // A null name is treated as empty, which has no extension and so ends in the user-facing
        // error; lowercasing lets ".CSV" or ".XLSX" through.
        var extension = Path.GetExtension(fileName ?? string.Empty).ToLowerInvariant();
        var lines = extension switch
        {
            ".csv" or ".txt" => ReadCsv(stream),
            ".xlsx" or ".xlsm" => ReadXlsx(stream),
            _ => throw new UserFacingException("Choose a CSV or Excel (.xlsx) file to import."),
        };

        // Rows are tried as headers in sheet order and the first accepted one wins; later
        // header-like rows are read as data.
        foreach (var (line, cells) in lines)
        {
            var columns = FixturePatchColumns.MapHeaders(cells);
            if (!FixturePatchColumns.IsHeaderRow(columns))
                continue;

            // Columns maps fields to cell indexes, so header cells with text that no field points
            // at are kept, trimmed, as IgnoredHeaders.
            var sheet = new FixturePatchSheet
            {
                Columns = columns,
                IgnoredHeaders = cells.Where((h, i) => !string.IsNullOrWhiteSpace(h) && !columns.ContainsValue(i)).Select(h => h.Trim()).ToList(),
            };

            // Rows with no text in any cell are skipped.
            foreach (var (dataLine, data) in lines.Where(x => x.Line > line && x.Cells.Any(c => !string.IsNullOrWhiteSpace(c))))
                sheet.Rows.Add(new FixturePatchSheetRow(sheet, dataLine, data));

            return sheet;
        }

        // Reached when no row qualifies, including an empty file or sheet.
        throw new UserFacingException("No header row found. The sheet needs a Name column with Start Ch (or Patch), or a Code column.");
    }

    /// <summary>Reads the sheet and matches it against the stored profiles, fixtures, zones and outputs.</summary>
    public static async Task<FixturePatchImportResult> ReadAndMatchAsync(Stream stream, string fileName,
        FixturePatchImportOptionsModel options, IStorageManager storageManager, bool canCreateZones)
    {
        FixturePatchSheet sheet;
        // The stream is disposed as soon as the sheet is read, before any storage call.
        using (stream)
            sheet = Read(stream, fileName);

        // Outputs are loaded once and captured by SlotHasEnabledOutput, which tests ranges
        // inclusively: an enabled output over 1 to 4 answers true for slot 4 and false for slot 5.
        var outputs = await storageManager.ListOutputs();
        var context = new FixturePatchImportContext
        {
            Profiles = await storageManager.ListFixtureProfiles(),
            Fixtures = await storageManager.ListFixtureInstances(),
            Zones = await storageManager.ListZones(),
            SlotHasEnabledOutput = slot => outputs.Any(o => o.Enabled && slot >= o.StartCosmosId && slot <= o.EndCosmosId),
            CanCreateZones = canCreateZones,
        };

        return FixturePatchImporter.Run(sheet, context, options);
    }

    private static List<(int Line, List<string> Cells)> ReadCsv(Stream stream)
    {
        var lines = new List<(int, List<string>)>();
        // The separator is detected from the first lines (comma, semicolon, tab or bar).
        using var reader = CsvReader.Create(stream, new CsvReaderOptions { HasHeader = false, TrackLineNumbers = true }, true);
        while (reader.Read())
        {
            var cells = new List<string>(reader.FieldCount);
            for (var i = 0; i < reader.FieldCount; i++)
                cells.Add(reader.GetString(i));
            // HasHeader is false so the header row arrives as data for Read to find, and each row
            // keeps the reader's line number so Read can tell which rows follow the header.
            lines.Add(((int)reader.LineNumber, cells));
        }

        return lines;
    }

    private static List<(int Line, List<string> Cells)> ReadXlsx(Stream stream)
    {
        var lines = new List<(int, List<string>)>();
        using var workbook = new XLWorkbook(stream);
        // Only the first worksheet is read.
        var worksheet = workbook.Worksheets.First();
        // The last used column of the whole sheet sets the width, so every row gets the same
        // number of cells, blanks as empty strings; an empty sheet gives 0 and yields no rows.
        var lastColumn = worksheet.LastColumnUsed()?.ColumnNumber() ?? 0;
        // RowsUsed skips empty rows, while RowNumber keeps the sheet's own numbering.
        foreach (var row in worksheet.RowsUsed())
        {
            var cells = new List<string>(lastColumn);
            for (var column = 1; column <= lastColumn; column++)
                cells.Add(row.Cell(column).GetFormattedString());
            lines.Add((row.RowNumber(), cells));
        }

        return lines;
    }
}
