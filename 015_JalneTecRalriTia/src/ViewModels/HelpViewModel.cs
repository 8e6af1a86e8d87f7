/*
 * Supplies bindable data and commands for a screen showing product, installer and support details.
 * The constructor reads the host config and storage state once into fixed properties. It wires the
 * back, web UI and support-URL commands, then schedules QR code generation on the injected
 * scheduler, so the image arrives later through a property-change notification. A Balena platform
 * check decides whether the support URL appears as a link or as plain text, and whether the web UI
 * link shows.
 */
using System.Reactive.Concurrency;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using QRCoder;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.RalriTia.BusinessObject;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media.Imaging;
using Task = System.Threading.Tasks.Task;

namespace JalneTec.RalriTia.ViewModels;

[Bindable]
public class HelpViewModel : BaseViewModel, IItemSelector
{
    /// <summary>
    /// Source of the web UI address, used both for the displayed URL and for opening it.
    /// </summary>
    private readonly IWebServerInfo webServerInfo;

    /// <summary>
    /// Constructor
    /// </summary>
    public HelpViewModel(
        ILogger<HelpViewModel> logger,
        IScheduler scheduler,
        IIoManager ioManager,
        IMyNavigator navigator,
        IConfigManager configManager,
        PortOperationManager portOperationManager, 
        IStorageManager storageManager,
        IMenuFocusManager menuFocusManager, 
        IMenuManager menuManager,
        IOutputManager outputManager,
        ISessionManager sessionManager,
        IWebServerInfo webServerInfo) 
        : base(logger, scheduler, ioManager, configManager, portOperationManager, sessionManager, 
            storageManager, menuFocusManager, menuManager, outputManager, navigator)
    {
        this.webServerInfo = webServerInfo;
        // Both selector presses run this command, so any selector input leaves the screen by
        // navigating back or home.
        BackCommand = new AsyncRelayCommand(async () => await navigator.NavigateBackOrHomeAsync(this));
        OpenWebUiCommand = new RelayCommand(OpenWebUi);
        OpenSupportUrlCommand = new RelayCommand(OpenSupportUrl);

        LogoPath0x40 = IconHelper.GetIconName(log, "home-logo", configManager.CurrentHostConfig.ImageFolder, 0, 40, 
            "jalnetec_logo_large.png");

        // Installer
        var hc = configManager.CurrentHostConfig;
        // An empty or null installer name sets InstallerVisible to Collapsed; the other installer
        // fields are copied either way.
        InstallerVisible = string.IsNullOrEmpty(hc.InstallerName) ? Visibility.Collapsed : Visibility.Visible;
        InstallerName = hc.InstallerName;
        InstallerInfo1 = hc.InstallerInfo1;
        InstallerInfo2 = hc.InstallerInfo2;

        // Read once here; the property has a private setter and is not updated later, so a
        // database filled afterwards still shows this value.
        EmptyDatabaseHintVisibility = this.storageManager.EmptyDatabase ? Visibility.Visible : Visibility.Collapsed;

        // Runs after the constructor returns, so SupportQrCode stays null until generation
        // finishes and raises PropertyChanged.
        Scheduler.ScheduleAsync(scheduler, async (sch, cts) => await GenerateQrCode());
    }
    
    public Visibility EmptyDatabaseHintVisibility { get; private set; }
    public Visibility InstallerVisible { get; set; }
    public string InstallerName { get; set; }
    public string InstallerInfo1 { get; set; }
    public string InstallerInfo2 { get; set; }
    public string LogoPath0x40 { get; private set; }
    public string Manufacturer => configManager.ManufacturerName;
    public string ProductName => configManager.ProductName;
    public string SupportUrl => configManager.SupportUrl;
    /// <summary>
    /// True only off Balena and with a non-empty URL; the two visibility properties below are
    /// opposites of this flag.
    /// </summary>
    public bool SupportUrlIsLink => !PlatformEnvironment.Current.IsBalena && !string.IsNullOrEmpty(SupportUrl);
    
    /// <summary>
    /// Hides or shows the support URL hyperlink based on platform and URL availability.
    /// </summary>
    public Visibility SupportUrlLinkVisibility => SupportUrlIsLink ? Visibility.Visible : Visibility.Collapsed;

    /// <summary>
    /// Hides or shows the support URL text based on platform and URL availability.
    /// </summary>
    public Visibility SupportUrlTextVisibility => SupportUrlIsLink ? Visibility.Collapsed : Visibility.Visible;

    public ICommand OpenSupportUrlCommand { get; }
    public ICommand OpenWebUiCommand { get; }
    
    public string WebUiUrl => BaseIoManager.GetWebUiUrl(webServerInfo);
    public Visibility WebUiLinkVisibility => PlatformEnvironment.Current.IsBalena ? Visibility.Collapsed : Visibility.Visible;

    /// <inheritdoc />
    public Task SelectorPressedShort(DependencyObject? focusItem)
    {
        // Execute starts the async navigation without awaiting it, so this returns a completed
        // task at once.
        BackCommand.Execute(null);
        return Task.CompletedTask;
    }
    
    /// <inheritdoc />
    public Task SelectorPressedLong(DependencyObject? focusItem)
    {
        BackCommand.Execute(null);
        return Task.CompletedTask;
    }
    
    /// <summary>
    /// Opens the support URL.
    /// </summary>
    private void OpenSupportUrl()
    {
        // With no configured URL the command does nothing.
        if (string.IsNullOrEmpty(SupportUrl))
            return;
        BaseIoManager.OpenBrowser(SupportUrl);
    }

    /// <summary>
    /// Opens the web UI.
    /// </summary>
    private void OpenWebUi()
    {
        BaseIoManager.OpenWebUi(webServerInfo);
    }

    /// <summary>
    /// Generate QR code and bind the image source.
    /// </summary>
    private async Task GenerateQrCode()
    {
        var generator = new QRCodeGenerator();
        // The encoded text is SupportUrl followed by "?m=qr&d=" and the machine name; nothing
        // checks for an empty URL here. ECC level Q lets roughly a quarter of the code be damaged
        // and still be read.
        var qrCodeData = generator.CreateQrCode(SupportUrl + "?m=qr&d=" + ApplicationPaths.MachineName, QRCodeGenerator.ECCLevel.Q);
        var qrCode = new BitmapByteQRCode(qrCodeData);
        // The argument is pixels per module, so each QR module becomes a 3x3 pixel block.
        var png = qrCode.GetGraphic(3);

        var bitmap = new BitmapImage();
        // The byte array is wrapped as a random-access stream because that is the stream type
        // BitmapImage.SetSourceAsync takes.
        await bitmap.SetSourceAsync(new MemoryStream(png).AsRandomAccessStream());
        SupportQrCode = bitmap;
        // SupportQrCode is a plain auto-property, so this explicit notification is what tells
        // bindings the image is ready.
        OnPropertyChanged(nameof(SupportQrCode));
    }

    public BitmapImage SupportQrCode { get; private set; }
}
