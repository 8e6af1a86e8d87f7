/*
 * WinUI user control that loads its XAML layout and binds it to a caller-supplied sliders view
 * model.
 */
using JalneTec.RalriTia.ViewModels;
using Microsoft.UI.Xaml.Controls;

namespace JalneTec.RalriTia.Views
{
    public sealed partial class MusicStyleSlidersControl : UserControl
    {
        public MusicStyleSlidersControl(MusicStyleSlidersViewModel viewModel)
        {
            InitializeComponent();
            // XAML bindings resolve against this injected view model.
            DataContext = viewModel;
        }
    }
}
