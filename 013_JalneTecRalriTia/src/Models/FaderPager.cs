using System;

namespace JalneTec.RalriTia.Models;

/// <summary>
/// Paging and focus for a fader surface as one screenful of strips.
///
/// Pure arithmetic, free of any rendering state, so a fixture list can be paged and focus
/// switched without a browser.
///
///   - focus is what the jump keys move by one and where edits land;
///   - focusing a strip brings its page on screen;
///   - a page command moves the focus to the first strip of the new page.
/// </summary>
public class FaderPager
{
    private int stripCount;
    private int stripsPerPage = 1;

    public FaderPager(int stripCount, int stripsPerPage)
    {
        Reset(stripCount, stripsPerPage);
    }

    /// <summary>
    /// Strips per page for a strip of a given width in a surface of a given width, accounting
    /// for the page buttons the surface shows when paging is needed. Whole strips only.
    /// </summary>
    public static int FitStrips(int stripCount, double availableWidth, double stripWidth, double pageButtonWidth)
    {
        // Non-positive strip counts or widths give 1 so that the page size stays a valid divisor.
        if (stripCount <= 0 || stripWidth <= 0)
            return 1;

        // Everything fits with no page buttons involved at all.
        if (stripCount * stripWidth <= availableWidth)
            return stripCount;

        // Once paging is needed, room for both page buttons is taken out first. Example: width
        // 1000, strip 120, buttons 50 gives floor(900/120) = 7 strips. Never fewer than 1, even
        // when the buttons alone overflow.
        return Math.Max(1, (int)Math.Floor((availableWidth - (2 * pageButtonWidth)) / stripWidth));
    }

    public int StripCount => stripCount;

    public int StripsPerPage => stripsPerPage;

    /// <summary>
    /// No strips still counts as one page, so Page 0 stays valid. Example: 10 strips at 4 per page
    /// gives 3 pages.
    /// </summary>
    public int PageCount => stripCount == 0 ? 1 : ((stripCount - 1) / stripsPerPage) + 1;

    /// <summary>The page on screen, 0-based.</summary>
    public int Page { get; private set; }

    /// <summary>The focused strip, or null when there are no strips.</summary>
    public int? Focus { get; private set; }

    public int FirstVisible => Page * stripsPerPage;

    /// <summary>
    /// The last page may be partly filled: 10 strips at 4 per page gives 2 on page 2.
    /// </summary>
    public int VisibleCount => Math.Max(0, Math.Min(stripsPerPage, stripCount - FirstVisible));

    public bool CanPageBack => Page > 0;

    public bool CanPageForward => Page < (PageCount - 1);

    /// <summary>True when the strips need more than one page, which is when paging controls earn their place.</summary>
    public bool NeedsPaging => PageCount > 1;

    /// <summary>
    /// Installs a new strip count and page size, keeping focus where it still applies and showing
    /// its page. Used when a different surface or tap is selected.
    /// </summary>
    public void Reset(int stripCount, int stripsPerPage)
    {
        this.stripCount = Math.Max(0, stripCount);
        this.stripsPerPage = Math.Max(1, stripsPerPage);

        if (this.stripCount == 0)
        {
            Focus = null;
            Page = 0;
            return;
        }

        // Keeps the previous focus when it still exists, clamping it to the last strip when the
        // list shrank. Page always follows the focus.
        Focus = Math.Clamp(Focus ?? 0, 0, this.stripCount - 1);
        Page = PageOf(Focus.Value);
    }

    /// <summary>True when a strip is on the current page.</summary>
    public bool IsVisible(int index) => index >= FirstVisible && index < (FirstVisible + VisibleCount);

    /// <summary>
    /// Pages forward, moving the focus to the newly-visible first strip. Nothing changes when
    /// there is no further page.
    /// </summary>
    public void PageForward()
    {
        GoToPage(Page + 1);
    }

    /// <summary>Pages back, moving the focus to the newly-visible first strip.</summary>
    public void PageBack()
    {
        GoToPage(Page - 1);
    }

    /// <summary>Focuses one strip and brings it onto the current page. A press on a strip is always visible to the person pressing it.</summary>
    public void FocusStrip(int index)
    {
        if (index < 0 || index >= stripCount)
            return;

        Focus = index;
        Page = PageOf(index);
    }

    /// <summary>
    /// Moves the focus to the next strip, wrapping from the last strip to the first, and brings
    /// it onto the current page.
    /// </summary>
    public void FocusNext()
    {
        if (stripCount == 0)
            return;

        // Wraps from the last strip to 0, and focuses 0 when nothing was focused.
        var next = Focus.HasValue ? (Focus.Value + 1) % stripCount : 0;
        FocusStrip(next);
    }

    private void GoToPage(int page)
    {
        // Out-of-range pages and the current page are ignored, so focus is not reset to the page's
        // first strip on a no-op.
        if (page < 0 || page >= PageCount || page == Page)
            return;

        Page = page;
        Focus = stripCount == 0 ? null : FirstVisible;
    }

    private int PageOf(int index) => index / stripsPerPage;
}
