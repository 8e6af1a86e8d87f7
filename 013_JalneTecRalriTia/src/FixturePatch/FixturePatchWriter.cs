/*
 * Turns fixture instances into export rows and writes those rows to CSV or XLSX. BuildRows sorts
 * the fixtures, looks up each one's profile and personality to get a channel count, walks its
 * footprint to find where it ends, and collects overlap entries keyed by row position so that
 * warnings can be written back into the matching rows afterwards. ToCsv and ToXlsx both emit cells
 * in the order of FixturePatchColumns.ExportHeaders, so Fields, the cell sequence in ToXlsx and
 * that header list must change together. UniqueSlots walks footprints in the same way BuildRows
 * does, for the summary count.
 */
using ClosedXML.Excel;
using CsvHelper;
using JalneTec.RalriTia.BusinessObject;
using System.Globalization;
using System.Text;

namespace JalneTec.RalriTia.FixturePatch
{
    /// <summary>
    /// Writes rows as CSV and XLSX and derives the display-only 'End Slot'/'End Channel'/'Channels Used'/
    /// 'Warning' columns from rows plus their resolved profiles and footprints; a pure transform, no I/O or UI.
    /// </summary>
    public static class FixturePatchWriter
    {
        /// <summary>
        /// Fill for every header cell not listed in FixturePatchColumns.DerivedHeaders.
        /// </summary>
        private static readonly XLColor HeaderColor = XLColor.FromHtml("#2C3E50");

        // Header colour for the derived columns.
        private static readonly XLColor DerivedHeaderColor = XLColor.FromHtml("#7F8C8D");

        /// <summary>
        /// Materialises rows in order and derives 'End Slot'/'End Channel'/'Channels Used' and a warning for each
        /// row that overlaps others; profiles are keyed by id.
        /// </summary>
        public static List<FixturePatchExportRow> BuildRows(
            IEnumerable<FixtureInstance> fixtures,
            IEnumerable<FixtureProfile> profiles)
        {
            // ToDictionary throws on a duplicate FixtureProfileId, so profile ids must be unique.
            Dictionary<int, FixtureProfile> profilesById = profiles.ToDictionary(p => p.FixtureProfileId);

            // Cosmos Id, then start channel, then code.
            List<FixtureInstance> ordered = fixtures
                .OrderBy(x => x.CosmosId)
                .ThenBy(x => x.StartChannel)
                .ThenBy(x => x.Code, StringComparer.OrdinalIgnoreCase)
                .ToList();

            List<FixturePatchExportRow> rows = new List<FixturePatchExportRow>(ordered.Count);
            // Each entry carries its row index, which is how Find's results are mapped back to
            // rows below, so entries and rows must be appended in the same order.
            List<FixturePatchOverlaps.Entry> entries = new List<FixturePatchOverlaps.Entry>(ordered.Count);

            for (int row = 0; row < ordered.Count; row++)
            {
                FixtureInstance fixture = ordered[row];
                // A fixture whose profile id is not found gets a null profile, which makes
                // channels 0 and leaves manufacturer and profile empty.
                profilesById.TryGetValue(fixture.FixtureProfileId, out FixtureProfile? profile);
                Personality? personality = profile?.GetPersonality(fixture.Personality);
                int channels = personality?.MaxChannels ?? 0;
                // Copies below one count as a single fixture for the footprint and overlap checks,
                // while the row itself keeps the raw Copies value.
                int copies = Math.Max(1, fixture.Copies);

                // Without a channel count or a start channel, the end slot stays the start slot
                // and the end channel stays 0, and both writers show a 0 end channel as a blank
                // cell.
                int endSlot = fixture.CosmosId;
                int endChannel = 0;
                if (channels > 0 && fixture.StartChannel > 0)
                {
                    // Only the last slot yielded is kept, and it supplies the end slot and end
                    // channel for the whole run of copies.
                    foreach (FixtureFootprint.Slot slot in FixtureFootprint.Enumerate(fixture.CosmosId, fixture.StartChannel, channels, copies))
                    {
                        endSlot = slot.CosmosId;
                        endChannel = slot.EndChannel;
                    }
                }

                // A non-negative profile id takes only the profile's external id; otherwise the plugin
                // profile code comes first.
                string profileCode = fixture.FixtureProfileId >= 0
                    ? profile?.ExternalId ?? string.Empty
                    : fixture.PluginProfileCode ?? profile?.ExternalId ?? string.Empty;

                rows.Add(new FixturePatchExportRow(
                    fixture.Code,
                    fixture.Name,
                    fixture.Enabled,
                    fixture.CosmosId,
                    fixture.StartChannel,
                    endSlot,
                    endChannel,
                    channels,
                    fixture.Personality ?? string.Empty,
                    fixture.Copies,
                    fixture.ZoneName ?? string.Empty,
                    profile?.Manufacturer ?? string.Empty,
                    profile?.Name ?? string.Empty,
                    profileCode,
                    FixturePatchFormat.FormatTrims(fixture.IntensityTrims),
                    FixturePatchFormat.FormatList(fixture.HiddenFunctions),
                    FixturePatchFormat.FormatOptions(fixture.CustomOptions),
                    string.Empty));

                entries.Add(new FixturePatchOverlaps.Entry(
                    row,
                    fixture.Name,
                    fixture.CosmosId,
                    fixture.StartChannel,
                    channels,
                    copies));
            }

            // Only rows that overlap something get a warning; with builds a changed copy of the
            // row, which replaces the one at that index.
            foreach (var (index, others) in FixturePatchOverlaps.Find(entries))
            {
                rows[index] = rows[index] with
                {
                    Warning = "Overlaps with: " + string.Join(", ", others),
                };
            }

            return rows;
        }

        /// <summary>
        /// Serialises rows as CSV using <see cref="FixturePatchColumns.ExportHeaders"/>. No culture or decimal
        /// handling is needed as every value is text by the time it reaches here.
        /// </summary>
        public static byte[] ToCsv(IEnumerable<FixturePatchExportRow> rows)
        {
            using MemoryStream ms = new MemoryStream();
            // The writer is closed before ToArray runs, so buffered text is flushed into the
            // stream first. The encoding writes a UTF-8 byte order mark at the start.
            using (StreamWriter writer = new StreamWriter(ms, new UTF8Encoding(encoderShouldEmitUTF8Identifier: true)))
            using (CsvWriter csv = CsvWriter.Create(writer, null, false))
            {
                foreach (string header in FixturePatchColumns.ExportHeaders)
                {
                    csv.WriteField(header);
                }
                // Ends the header record before any data rows are written.
                csv.EndRecord();

                foreach (FixturePatchExportRow row in rows)
                {
                    foreach (string value in Fields(row))
                    {
                        csv.WriteField(value);
                    }
                    csv.EndRecord();
                }
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Writes the spreadsheet decorated for humans: a title, summary counts, numeric channel cells, styled
        /// headers with the derived columns set apart, bold end slot where a row spans slots, highlighted
        /// warnings and banded rows. Returns a new stream positioned at its start.
        /// </summary>
        public static MemoryStream ToXlsx(IList<FixturePatchExportRow> rows, string showName)
        {
            using XLWorkbook workbook = new XLWorkbook();
            IXLWorksheet sheet = workbook.Worksheets.Add("Fixtures");

            // A null or empty show name gives the plain title.
            string title = string.IsNullOrEmpty(showName)
                ? "Configured Fixtures"
                : "Configured Fixtures for " + showName;
            sheet.Cell(1, 1).Value = title;
            sheet.Cell(1, 1).Style.Font.Bold = true;
            sheet.Cell(1, 1).Style.Font.FontSize = 14;

            // Summary counts sit in rows 3 to 6 and the column headers in row 8, so data starts at
            // row 9.
            sheet.Cell(3, 1).Value = "Unique Slots";
            sheet.Cell(3, 2).Value = UniqueSlots(rows);
            sheet.Cell(4, 1).Value = "Fixture Entries";
            sheet.Cell(4, 2).Value = rows.Count;
            sheet.Cell(5, 1).Value = "Total Fixtures (incl. Copies)";
            // Copies are clamped to at least one here as in BuildRows, so a row with 0 copies
            // still counts as one fixture.
            sheet.Cell(5, 2).Value = rows.Sum(r => Math.Max(1, r.Copies));
            sheet.Cell(6, 1).Value = "Total Channels Used";
            // Channels times copies per row; for example, 12 channels with 3 copies adds 36.
            sheet.Cell(6, 2).Value = rows.Sum(r => r.ChannelsPerFixture * Math.Max(1, r.Copies));
            foreach (int row in new[] { 3, 4, 5, 6 })
            {
                sheet.Cell(row, 1).Style.Font.Bold = true;
            }

            string[] headers = FixturePatchColumns.ExportHeaders;
            for (int col = 0; col < headers.Length; col++)
            {
                IXLCell cell = sheet.Cell(8, col + 1);
                cell.Value = headers[col];
                cell.Style.Font.Bold = true;

                // Derived columns get the grey fill so they stand apart from the columns read from
                // the fixtures.
                cell.Style.Fill.BackgroundColor = FixturePatchColumns.DerivedHeaders.Contains(headers[col])
                    ? DerivedHeaderColor
                    : HeaderColor;
                cell.Style.Font.FontColor = XLColor.White;
            }

            // These columns are found by header name rather than by fixed position, so they follow
            // any reordering of ExportHeaders.
            int warningCol = Array.IndexOf(headers, "Warning") + 1;
            int endSlotCol = Array.IndexOf(headers, "End Slot") + 1;

            for (int i = 0; i < rows.Count; i++)
            {
                FixturePatchExportRow row = rows[i];
                // Row 9 is the first row below the header row at 8.
                int r = 9 + i;
                int col = 1;
                sheet.Cell(r, col++).Value = row.Code;
                sheet.Cell(r, col++).Value = row.Name;
                sheet.Cell(r, col++).Value = row.Enabled ? "Yes" : "No";
                sheet.Cell(r, col++).Value = row.SlotId;
                sheet.Cell(r, col++).Value = row.StartChannel;
                // A null value leaves the cell empty, in the same way as the empty strings written
                // in the CSV, while the other numbers stay numeric cells.
                sheet.Cell(r, col++).Value = row.EndSlotId > 0 ? row.EndSlotId : (int?)null;
                sheet.Cell(r, col++).Value = row.EndChannel > 0 ? row.EndChannel : (int?)null;
                sheet.Cell(r, col++).Value = row.ChannelsPerFixture > 0 ? row.ChannelsPerFixture : (int?)null;
                sheet.Cell(r, col++).Value = row.Personality;
                sheet.Cell(r, col++).Value = row.Copies;
                sheet.Cell(r, col++).Value = row.Zone;
                sheet.Cell(r, col++).Value = row.Manufacturer;
                sheet.Cell(r, col++).Value = row.Profile;
                sheet.Cell(r, col++).Value = row.ProfileCode;
                sheet.Cell(r, col++).Value = row.CopyTrims;
                sheet.Cell(r, col++).Value = row.HiddenFunctions;
                sheet.Cell(r, col++).Value = row.CustomOptions;
                // The last column takes col without incrementing it, since no cell follows.
                sheet.Cell(r, col).Value = row.Warning;

                // Bold marks a row whose copies run past its start slot into a later one.
                if (row.EndSlotId != row.SlotId && row.EndSlotId > 0)
                {
                    sheet.Cell(r, endSlotCol).Style.Font.Bold = true;
                }

                if (!string.IsNullOrEmpty(row.Warning))
                {
                    sheet.Cell(r, warningCol).Style.Font.FontColor = XLColor.Red;
                    sheet.Cell(r, warningCol).Style.Font.Bold = true;
                }

                // Every second data row is shaded, starting with the second.
                if (i % 2 == 1)
                {
                    sheet.Row(r).Style.Fill.BackgroundColor = XLColor.FromHtml("#F5F5F5");
                }
            }

            // Widths are fitted only after every cell has been written, so all values are
            // measured.
            sheet.Columns().AdjustToContents();

            MemoryStream ms = new MemoryStream();
            workbook.SaveAs(ms);
            // Rewinding lets the caller read the workbook from the start; the caller owns and must
            // dispose the returned stream.
            ms.Position = 0;
            return ms;
        }

        // The number of distinct slots occupied by all rows, copies included.
        private static int UniqueSlots(IEnumerable<FixturePatchExportRow> rows)
        {
            HashSet<int> slots = new HashSet<int>();
            foreach (FixturePatchExportRow row in rows)
            {
                // Rows without a channel count or start channel occupy no slots and are left out,
                // matching the end-slot rule in BuildRows.
                if (row.ChannelsPerFixture <= 0 || row.StartChannel <= 0)
                {
                    continue;
                }
                // Every copy's slots go into the set, so slots shared between rows or copies are
                // counted once.
                foreach (FixtureFootprint.Slot slot in FixtureFootprint.Enumerate(row.SlotId, row.StartChannel, row.ChannelsPerFixture, Math.Max(1, row.Copies)))
                {
                    slots.Add(slot.CosmosId);
                }
            }
            return slots.Count;
        }

        // The CSV cell values of a row, in header order.
        private static IEnumerable<string> Fields(FixturePatchExportRow row)
        {
            // The order here must match ExportHeaders and the cell order in ToXlsx.
            yield return row.Code;
            yield return row.Name;
            yield return row.Enabled ? "Yes" : "No";
            // Invariant culture keeps numbers free of locale digit grouping or symbols.
            yield return row.SlotId.ToString(CultureInfo.InvariantCulture);
            yield return row.StartChannel.ToString(CultureInfo.InvariantCulture);
            // Zero values become empty cells, as in the spreadsheet.
            yield return row.EndSlotId > 0 ? row.EndSlotId.ToString(CultureInfo.InvariantCulture) : string.Empty;
            yield return row.EndChannel > 0 ? row.EndChannel.ToString(CultureInfo.InvariantCulture) : string.Empty;
            yield return row.ChannelsPerFixture > 0 ? row.ChannelsPerFixture.ToString(CultureInfo.InvariantCulture) : string.Empty;
            yield return row.Personality;
            yield return row.Copies.ToString(CultureInfo.InvariantCulture);
            yield return row.Zone;
            yield return row.Manufacturer;
            yield return row.Profile;
            yield return row.ProfileCode;
            yield return row.CopyTrims;
            yield return row.HiddenFunctions;
            yield return row.CustomOptions;
            yield return row.Warning;
        }
    }
}
