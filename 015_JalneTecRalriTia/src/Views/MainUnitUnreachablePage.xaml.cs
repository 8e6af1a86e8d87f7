using JalneTec.RalriTia.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml.Controls;

namespace JalneTec.RalriTia.Views;

/// <summary>
/// Small modal dialog shown while the MainUnit is unreachable.
/// Shows the MainUnit address and the reason, and offers two operator shortcuts:
///   - "Sign in locally" — runs the view model's SignInLocallyCommand.
///   - "Dismiss for a minute" — runs the view model's DismissCommand.
/// </summary>
public sealed partial class MainUnitUnreachablePage : ContentDialog
{
    /// <summary>
    /// Null whenever DataContext is not a MainUnitUnreachableViewModel, including before one is
    /// assigned; callers must check before using it.
    /// </summary>
    public MainUnitUnreachableViewModel? ViewModel => DataContext as MainUnitUnreachableViewModel;

    public MainUnitUnreachablePage()
    {
        InitializeComponent();
        // Resolved from the app host after InitializeComponent, so the dialog registers itself as
        // the current page for focus handling once its content exists.
        Services.IMenuFocusManager focusManager = App.Host.Services.GetRequiredService<Services.IMenuFocusManager>();
        focusManager.SetCurrentPage(this);
    }
}
