using Microsoft.UI.Xaml;
using System.ComponentModel;

namespace JalneTec.RalriTia.UnoHost
{
    /// <summary>
    /// Extension methods for the WinUI <see cref="Window"/> class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class WindowExtensions
    {
        /// <summary>
        /// Intended to set the window icon; currently does nothing.
        /// </summary>
        public static void SetWindowIcon(this Window window)
        {
        }
    }
}
