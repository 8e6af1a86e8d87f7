/*
 * Shows a license registration prompt for this device. It builds a registration link from the
 * hardware id and renders that link as a QR image in the background. Once the config manager
 * reports the license as activated, it navigates back to the previous page. The two log methods
 * only record which option the user picked.
 */
using System;
using System.IO;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media.Imaging;
using QRCoder;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.ViewModels;

[Bindable]
public class LicenseNagViewModel : ObservableObject
{
    private readonly ILogger log;

    public string NagUrl { get; }

    public BitmapImage? QrCodeImage { get; private set; }

    public LicenseNagViewModel(
        ILogger<LicenseNagViewModel> logger,
        IConfigManager configManager,
        INavigator navigator,
        IScheduler scheduler)
    {
        log = logger;
        var hardwareId = configManager.CurrentHardwareId;
        NagUrl = ShortlinkUrlHelper.BuildShortlinkUrl("r/register", hardwareId, "qr");

        log.LogInformation("License nag screen displayed (hwid={HardwareId})", hardwareId);

        // Generate the QR code off the critical path so it doesn't block the next navigation frame.
        _ = scheduler.ScheduleAsync(async (sch, cts) => await GenerateQrCode());

        // LicenseActivated may emit more than once. The flag lets only the first emission navigate
        // back.
        var dismissed = false;
        configManager.LicenseActivated
            .ObserveOn(scheduler)
            .Subscribe(_ =>
            {
                if (dismissed)
                {
                    return;
                }
                dismissed = true;
                log.LogInformation("License nag screen dismissed: license activated");
                _ = navigator.NavigateBackAsync(this, cancellation: default);
            });
    }

    public void LogOpenInBrowserSelected()
    {
        log.LogInformation("License nag screen selection: Open in Browser");
    }

    public void LogRemindMeLaterSelected()
    {
        log.LogInformation("License nag screen selection: Remind Me Later");
    }

    private async Task GenerateQrCode()
    {
        try
        {
            var qrGenerator = new QRCodeGenerator();
            var qrCodeData = qrGenerator.CreateQrCode(NagUrl, QRCodeGenerator.ECCLevel.Q);
            var qrCode = new BitmapByteQRCode(qrCodeData);
            // GetGraphic(3) draws each QR module as 3 pixels square. ECC level Q lets roughly a
            // quarter of the code be damaged and still read.
            var qrCodeAsBitmapArray = qrCode.GetGraphic(3);

            var bitmap = new BitmapImage();
            await bitmap.SetSourceAsync(new MemoryStream(qrCodeAsBitmapArray).AsRandomAccessStream());
            QrCodeImage = bitmap;
            // QrCodeImage has a plain private setter, so the change notice is raised by hand.
            OnPropertyChanged(nameof(QrCodeImage));
        }
        catch (Exception ex)
        {
            // On failure the image stays null and no code is shown.
            log.LogWarning(ex, "Failed to generate license nag QR code");
        }
    }
}
