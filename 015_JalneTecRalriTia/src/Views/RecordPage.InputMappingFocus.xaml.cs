/*
 * Handles focus arriving on the input mapping container by registering it for navigation focus
 * and, when that call reports success, hiding pointer focus cues.
 */
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

namespace JalneTec.RalriTia.Views;

public sealed partial class RecordPage : Page, IFocusableItemsProvider
{
    private void OnInputMappingContainerGotFocus(object sender, RoutedEventArgs e)
    {
        // If the data context is not a RecordViewModel or SetNavigationFocus returns false, the
        // cue flag is left unchanged.
        if (DataContext is RecordViewModel vm
            && VisualFocusManager.SetNavigationFocus(InputMappingContainer))
        {
            vm.ShowPointerFocusCues = false;
        }
    }
}
