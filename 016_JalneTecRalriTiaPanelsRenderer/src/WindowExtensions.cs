using System.ComponentModel;

namespace JalneTec.RalriTia.Panels.Renderer;

/// <summary>A no-op stand-in for the WinUI <c>SetWindowIcon</c> extension.</summary>
/// <remarks>
/// The call is dropped rather than forwarded, so setting the window icon has no effect.
/// <c>[EditorBrowsable(Never)]</c> keeps the name out of listings.
/// </remarks>
[EditorBrowsable(EditorBrowsableState.Never)]
public static class WindowExtensions
{
    /// <summary>
    /// Keeps calls to SetWindowIcon compiling while doing nothing; the window keeps whatever icon
    /// it already has.
    /// </summary>
    public static void SetWindowIcon(this Microsoft.UI.Xaml.Window window)
    {
        // Intentionally empty. See the class remarks.
    }
}
