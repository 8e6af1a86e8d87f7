/*
 * Adapts WindowsIoManager for debugging on a Windows machine. Test pushes values straight into the
 * base class's rotary-push and display-active subjects. GetReleases reports only the running
 * assembly's version and an empty release list. SetupExternalDisplay drives an ST7789 panel
 * through the first FTDI expander found.
 */
using System.Reflection;
using System.Reactive.Subjects;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using Meadow;
using Meadow.Foundation.ICs.IOExpanders;
using Meadow.Foundation.Displays;
using Meadow.Peripherals.Displays;
using Microsoft.Extensions.Logging;
using System.Runtime.Versioning;

namespace JalneTec.RalriTia
{
    [SupportedOSPlatform("windows")]
    public class DebugWindowsIoManager : WindowsIoManager
    {
        private readonly HttpClient httpClient = new();

        public DebugWindowsIoManager(ILoggerFactory loggerFactory, IConfigManager configManager, IVelopackUpdateService velopack, AppRestarter appRestarter) : base(loggerFactory, configManager, velopack, appRestarter)
        {
        }
        public override Task Test(bool value)
        {
            // Always signals a rotary press first, then forwards the given value as the
            // display-active state.
            rotaryPushSubject.OnNext(true);
            displayActiveSubject.OnNext(value);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Nothing is awaited; the result is built from local data only.
        /// </summary>
        public override async Task<ReleaseInfo> GetReleases()
        {
            var rtn = new ReleaseInfo()
            {
                Releases = [],
                CurrentChannel = string.Empty,
            };
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            rtn.CurrentVersion = version?.ToString(3);
            rtn.UpdateCurrent();
            return rtn;
        }

        public override void SetupExternalDisplay(ExternalDisplays externalDisplayType)
        {
            try
            {
                if (externalDisplayType == ExternalDisplays.ST7789Display240x135)
                {
                    log.LogInformation("Initialize ST7789 240x135 display");
                    var expanderCollection = FtdiExpanderCollection.Devices;
                    // With no expander attached the display field is left unchanged and nothing is
                    // logged.
                    if (expanderCollection.Count > 0)
                    {
                        var expander = expanderCollection.First();
                        expander.Pins.D7.CreateDigitalOutputPort(true); // needed to switch display to spi interface
                        // D4, D5 and D6 fill the chip-select, data/command and reset pins, and 135
                        // by 240 gives the panel size in 16-bit RGB565.
                        externalDisplay = new St7789(expander.CreateSpiBus(0), expander.Pins.D4, expander.Pins.D5, expander.Pins.D6, 135, 240, ColorMode.Format16bppRgb565);
                    }
                }
            }
            catch (Exception e)
            {
                // Failure is logged and not rethrown, so the app keeps running without the
                // external display.
                log.LogError(e, "Failed to initialize external display: {Message}", e.Message);
            }
        }
    }
}
