/*
 * Presents a claim link for the current hardware id as text and as a QR code image. The
 * constructor wires the back command, builds ClaimUrl, and schedules GenerateQrCode, which encodes
 * ClaimUrl into a bitmap and publishes it through QrCodeImage. Selector input maps only a long
 * press to an action, the same back navigation.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.ViewModels;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media.Imaging;
using QRCoder;
using Uno.Extensions.Navigation;
using System.Reactive.Concurrency;
using Windows.Storage.Streams;

namespace JalneTec.RalriTia.ViewModels;

[Bindable]
public class AssociateApplianceViewModel : BaseViewModel, IItemSelector
{
    public AssociateApplianceViewModel(
        ILogger<AssociateApplianceViewModel> logger,
        IScheduler scheduler,
        IIoManager ioManager,
        IMyNavigator navigator,
        IConfigManager configManager,
        PortOperationManager portOperationManager,
        ISessionManager sessionManager,
        IStorageManager storageManager,
        IMenuManager menuManager,
        IOutputManager outputManager,
        IMenuFocusManager menuFocusManager
    ) : base(logger, scheduler, ioManager, configManager, portOperationManager, sessionManager,
        storageManager, menuFocusManager, menuManager, outputManager, navigator)
    {
        BackCommand = new AsyncRelayCommand(() => this.navigator.NavigateBackOrHomeAsync(this));

        var hardwareId = configManager.CurrentHardwareId;
        ClaimUrl = ShortlinkUrlHelper.BuildShortlinkUrl("r/claim", hardwareId, "uno");
        log.LogInformation("Associate Appliance screen displayed (hwid={HardwareId})", hardwareId);

        // Generate the QR code asynchronously on the scheduler.
        Scheduler.ScheduleAsync(scheduler, (sch, cts) => GenerateQrCode());
    }

    public string ClaimUrl { get; }

    /// <summary>
    /// Stays null until GenerateQrCode succeeds, and remains null if generation fails, so the view
    /// has to cope with a missing image.
    /// </summary>
    public BitmapImage? QrCodeImage { get; private set; }

    private async Task GenerateQrCode()
    {
        try
        {
            var qrGenerator = new QRCodeGenerator();
            // Level Q lets a scanner recover the data with roughly a quarter of the symbol damaged
            // or obscured.
            var qrCodeData = qrGenerator.CreateQrCode(ClaimUrl, QRCodeGenerator.ECCLevel.Q);
            var qrCode = new BitmapByteQRCode(qrCodeData);
            // Uses three pixels per module, and the resulting bytes are an encoded bitmap that
            // BitmapImage can decode.
            var qrCodeBytes = qrCode.GetGraphic(3);

            var bitmap = new BitmapImage();
            await bitmap.SetSourceAsync(new MemoryStream(qrCodeBytes).AsRandomAccessStream());
            QrCodeImage = bitmap;
            // The private setter raises no notification itself, so bindings only see the image
            // after this call.
            OnPropertyChanged(nameof(QrCodeImage));
        }
        catch (Exception ex)
        {
            // Errors are logged and swallowed so a failed image does not break the screen, and
            // ClaimUrl is still available.
            log.LogWarning(ex, "Failed to generate Associate Appliance QR code");
        }
    }

    public Task SelectorPressedShort(DependencyObject focusItem)
    {
        // No short-press action for this screen — just keep the QR code visible.
        return Task.CompletedTask;
    }

    public Task SelectorPressedLong(DependencyObject focusItem)
    {
        // Long press acts as "back" — navigate to the previous or home screen.
        BackCommand.Execute(null);
        // Execute starts the navigation without awaiting it, so this returns before navigation
        // finishes.
        return Task.CompletedTask;
    }
}
