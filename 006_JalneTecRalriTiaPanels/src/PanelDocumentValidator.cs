/*
 * Collects the problems an editor should show for a panel document as one flat list of issues,
 * each with a severity, an optional record key and a message. Validate checks the code and the
 * canvas sizes, then the assets, then each record's key, order, parent and kind, then walks every
 * parent chain looking for cycles, and last warns when there are no pages. The asset pass fills a
 * set of ids that the record pass reads for page background images. Checks carry on after a
 * failure, so one document can yield many issues.
 */
using System.Text.RegularExpressions;

namespace JalneTec.RalriTia.Panels;

/// <summary>
/// Checks a document for mistakes the editor should show the author.
/// </summary>
public static partial class PanelDocumentValidator
{
    /// <summary>
    /// A document lives in its own scene directory, so the code becomes the
    /// directory name and may only use characters that are safe there.
    /// </summary>
    [GeneratedRegex(@"^[A-Za-z0-9_-]{1,64}$")]
    private static partial Regex CodePattern();

    /// <summary>
    /// A null code fails before the pattern runs, and an empty one fails because the pattern needs
    /// 1 to 64 characters: "scene-01" passes, while "a/b" and a 65-character code fail.
    /// </summary>
    public static bool IsValidCode(string code) => code is not null && CodePattern().IsMatch(code);

    /// <param name="knownWidgetTypes">
    /// The widget type ids the application knows. When none are given, unknown
    /// types are not reported, because the host may add more.
    /// </param>
    public static IReadOnlyList<PanelIssue> Validate(
        PanelDocument document,
        IReadOnlyCollection<string>? knownWidgetTypes = null)
    {
        var issues = new List<PanelIssue>();

        // A null or empty code raises no issue here; only a non-empty code with a disallowed
        // character is an error.
        if (!string.IsNullOrEmpty(document.Code) && !IsValidCode(document.Code))
        {
            issues.Add(new PanelIssue(PanelIssueSeverity.Error, null,
                $"Code '{document.Code}' may only use letters, digits, dash and underscore."));
        }

        if (document.Canvas.Width <= 0 || document.Canvas.Height <= 0)
        {
            issues.Add(new PanelIssue(PanelIssueSeverity.Error, null,
                "The canvas must have a positive width and height."));
        }
        // A missing variants map is treated as empty, so it yields no issues.
        foreach (var (sizeClass, canvasSize) in document.CanvasVariants ?? new Dictionary<PanelSizeClass, PanelCanvasSize>())
        {
            if (canvasSize.Width <= 0 || canvasSize.Height <= 0)
            {
                issues.Add(new PanelIssue(PanelIssueSeverity.Error, null,
                    $"The {sizeClass} canvas must have a positive width and height."));
            }
        }

        var assetIds = new HashSet<string>(StringComparer.Ordinal);
        foreach (var asset in document.Assets)
        {
            // Ids are compared ordinally, so "Logo" and "logo" are different. Add returns false
            // only on the second and later copies of an id, so the first copy is not reported.
            if (string.IsNullOrEmpty(asset.Id) || !assetIds.Add(asset.Id))
            {
                issues.Add(new PanelIssue(PanelIssueSeverity.Error, null,
                    $"Asset id '{asset.Id}' is empty or used twice."));
            }
            // Assets live under one directory, so the name must not walk
            // out of it.
            if (string.IsNullOrWhiteSpace(asset.FileName)
                || asset.FileName != System.IO.Path.GetFileName(asset.FileName)
                || asset.FileName.Contains(".."))
            {
                issues.Add(new PanelIssue(PanelIssueSeverity.Error, null,
                    $"Asset '{asset.Id}' file name '{asset.FileName}' must be a plain file name."));
            }
        }

        foreach (var (key, record) in document.Records)
        {
            if (record.Id != key)
            {
                issues.Add(new PanelIssue(PanelIssueSeverity.Error, key,
                    $"Record key '{key}' does not match its id '{record.Id}'."));
            }
            if (string.IsNullOrEmpty(record.Order))
            {
                issues.Add(new PanelIssue(PanelIssueSeverity.Error, key, "Record has no order key."));
            }

            // The parent is looked up only when a ParentId is set; a null ParentId leaves parent
            // null without a lookup.
            var parent = record.ParentId is null ? null : document.Find<PanelRecord>(record.ParentId);
            if (record.ParentId is not null && parent is null)
            {
                issues.Add(new PanelIssue(PanelIssueSeverity.Error, key,
                    $"Parent '{record.ParentId}' does not exist."));
                // Skipping the rest leaves out the kind, shared-layer and background checks for
                // this record, but the cycle pass below still visits it.
                continue;
            }

            switch (record)
            {
                case PanelPage when record.ParentId is not null:
                    issues.Add(new PanelIssue(PanelIssueSeverity.Error, key,
                        "A page belongs to the document and has no parent."));
                    break;
                // A layer with no parent is allowed here as a document-level layer. A layer under
                // a widget or another layer is an error.
                case PanelLayer when parent is not null and not PanelPage:
                    issues.Add(new PanelIssue(PanelIssueSeverity.Error, key,
                        "A layer belongs to a page, or to the document when shared."));
                    break;
                // Each widget check runs on its own, so one widget can add up to three issues.
                case PanelWidget widget:
                    if (parent is null)
                    {
                        issues.Add(new PanelIssue(PanelIssueSeverity.Error, key,
                            "A widget belongs to a page, a layer or a group widget."));
                    }
                    if (widget.Frame.W < 0 || widget.Frame.H < 0)
                    {
                        issues.Add(new PanelIssue(PanelIssueSeverity.Error, key,
                            "A widget frame cannot have a negative size."));
                    }
                    // A null list skips this check, but an empty non-null list makes every widget
                    // type unknown.
                    if (knownWidgetTypes is not null && !knownWidgetTypes.Contains(widget.Type))
                    {
                        issues.Add(new PanelIssue(PanelIssueSeverity.Warning, key,
                            $"Unknown widget type '{widget.Type}'."));
                    }
                    break;
            }

            if (record is PanelPage page)
            {
                foreach (var sharedId in page.SharedLayers ?? new List<string>())
                {
                    var layer = document.Find<PanelLayer>(sharedId);
                    // A shared id passes only when it resolves to a layer with no parent; a layer
                    // that belongs to a page is rejected.
                    if (layer is null || layer.ParentId is not null)
                    {
                        issues.Add(new PanelIssue(PanelIssueSeverity.Error, key,
                            $"Shared layer '{sharedId}' is not a document-level layer."));
                    }
                }
                // Background image values are matched against the asset ids collected above, so the
                // asset loop must run before the record loop.
                if (page.Background is { Kind: PanelBackgroundKind.Image } background
                    && !assetIds.Contains(background.Value))
                {
                    issues.Add(new PanelIssue(PanelIssueSeverity.Warning, key,
                        $"Background image asset '{background.Value}' is not in the asset list."));
                }
            }
        }

        // The parent chain always has to end at a document-level record.
        foreach (var record in document.Records.Values)
        {
            // Each record starts its own walk, seeded with its own id. In a cycle A to B to A,
            // both A and B are reported. A walk ends quietly at a parent id that is not a key in
            // Records, because that was already reported above.
            var seen = new HashSet<string>(StringComparer.Ordinal) { record.Id };
            var current = record.ParentId;
            while (current is not null && document.Records.TryGetValue(current, out var ancestor))
            {
                if (!seen.Add(ancestor.Id))
                {
                    issues.Add(new PanelIssue(PanelIssueSeverity.Error, record.Id,
                        "The record is its own ancestor."));
                    break;
                }
                current = ancestor.ParentId;
            }
        }

        // A document without pages gets a warning, not an error.
        if (!document.Pages.Any())
        {
            issues.Add(new PanelIssue(PanelIssueSeverity.Warning, null, "The panel has no pages."));
        }

        // Errors and warnings come back mixed, in the order they were found. An empty list means
        // no issue was found.
        return issues;
    }
}
