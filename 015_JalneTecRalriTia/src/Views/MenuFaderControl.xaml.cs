/*
 * Code-behind for a WinUI user control; its constructor just loads the XAML-defined content.
 */
using Microsoft.UI.Xaml.Controls;

namespace JalneTec.RalriTia.Views
{
    public sealed partial class MenuFaderControl : UserControl
    {
        public MenuFaderControl()
        {
            this.InitializeComponent();
        }
    }
}
