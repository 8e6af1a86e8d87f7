/*
 * Dialog that reads its view model from DataContext and, once built, registers itself as the
 * current page with the menu focus manager.
 */
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml.Controls;

namespace JalneTec.RalriTia.Views;

public sealed partial class BusyPage : ContentDialog
{
    /// <summary>
    /// Null when DataContext is unset or holds another type, because the as cast fails silently.
    /// </summary>
    public BusyViewModel ViewModel => base.DataContext as BusyViewModel;

    public BusyPage()
    {
        this.InitializeComponent();
        // Registrar direttamente la pagina corrente nel manager
        App.Host.Services.GetRequiredService<IMenuFocusManager>().SetCurrentPage(this);
    }
}
