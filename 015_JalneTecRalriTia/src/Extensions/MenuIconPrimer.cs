/*
 * Warms the shared image cache before the menu is shown. PrimeBitmap fetches each bitmap through
 * ImageSourceCache and skips keys it has already seen and bitmaps that already have pixels. Any
 * other bitmap goes on a hidden Image on a lazily created canvas, and pendingDecodes is
 * incremented. ImageOpened or ImageFailed then calls OnForcedDecodeDone, which detaches that Image
 * and removes the canvas once the count reaches zero. PrimeAsync returns once the decodes have
 * been started, not when they finish. Errors are logged rather than thrown.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Panels.Icons;
using JalneTec.RalriTia.Services;

namespace JalneTec.RalriTia.Extensions;

/// <summary>
/// Decodes the menu background, the root menu's image icons and the enabled custom menus'
/// backgrounds and logos up front. Each still-undecoded <see cref="BitmapImage"/> is shown in a
/// hidden <see cref="Image"/> on a temporary panel so that its decode runs; the panel is removed
/// once all forced decodes have finished.
/// </summary>
internal static class MenuIconPrimer
{
    /// <summary>
    /// Resolves the root menu items and forces a hidden <see cref="Image"/> decode for every
    /// still-undecoded image in the image cache.
    /// </summary>
    public static async Task PrimeAsync(Panel visualTreeHost)
    {
        // Resolves its logger from the app's service container, so App.Host must already be built.
        var log = App.Host.Services.GetRequiredService<ILoggerFactory>().CreateLogger("MenuIconPriming");

        try
        {
            log.LogDebug(
                "Priming root menu icons: start (thread={ThreadId}, hasDispatcher={HasDispatcher})",
                Environment.CurrentManagedThreadId,
                DispatcherQueue.GetForCurrentThread() is not null);

            var configManager = App.Host.Services.GetRequiredService<IConfigManager>();
            var menuManager = App.Host.Services.GetRequiredService<IMenuManager>();

            // The local functions below share these three variables. The panel is null whenever no
            // forced decode is in progress.
            Canvas? decodePanel = null;
            int pendingDecodes = 0;
            var primedKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            void EnsurePanel()
            {
                // Creates the panel at most once per idle period. With no host, there is nowhere
                // to put it.
                if (decodePanel is not null || visualTreeHost is null)
                    return;

                // The 1x1 size, zero opacity and disabled hit testing keep the panel from showing
                // or taking input while it sits in the visual tree.
                decodePanel = new Canvas
                {
                    Width = 1,
                    Height = 1,
                    Opacity = 0,
                    IsHitTestVisible = false,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Top
                };
                visualTreeHost.Children.Add(decodePanel);
            }

            void RemovePanelIfIdle()
            {
                // Removes the panel only after the last outstanding decode has reported back.
                if (pendingDecodes == 0 && decodePanel is not null && visualTreeHost is not null)
                {
                    visualTreeHost.Children.Remove(decodePanel);
                    decodePanel = null;
                    log.LogDebug("Decode panel removed");
                }
            }

            void PrimeBitmap(string? path, int decodePixelWidth, int decodePixelHeight, int displayWidth, int displayHeight, string descriptor)
            {
                // An empty or null path bypasses de-duplication. ImageSourceCache.Get then returns
                // null for it, and the method exits at the type check below.
                if (!string.IsNullOrEmpty(path))
                {
                    // Example key: "Images/bg.png|800x0". This is built from the raw path, not the
                    // resolved URI that ImageSourceCache uses.
                    var cacheKey = $"{path}|{decodePixelWidth}x{decodePixelHeight}";
                    if (!primedKeys.Add(cacheKey))
                    {
                        log.LogDebug(
                            "Priming: {Descriptor} path={Path} skipped=already-primed",
                            descriptor, path);
                        return;
                    }
                }

                var img = ImageSourceCache.Get(path!, decodePixelWidth, decodePixelHeight);
                log.LogDebug(
                    "Priming: {Descriptor} path={Path} cached={Cached}",
                    descriptor, path, img is not null);

                if (img is not BitmapImage bmi)
                    return;

                // Nonzero pixel dimensions mean the cached bitmap has already decoded, so it is
                // not forced again.
                if (bmi.PixelWidth > 0 && bmi.PixelHeight > 0)
                {
                    log.LogDebug(
                        "Already decoded: {Descriptor} PixelW={PW} PixelH={PH}",
                        descriptor, bmi.PixelWidth, bmi.PixelHeight);
                    return;
                }
                
                if (visualTreeHost is null)
                    return;

                EnsurePanel();

                // Force the decoding pipeline to actually produce pixel buffers.
                var forcingImage = new Image
                {
                    Source = bmi,
                    Width = displayWidth,
                    Height = displayHeight,
                    Opacity = 0,
                    IsHitTestVisible = false
                };

                // The count is raised before the handlers are attached and the Image is added, so
                // it covers this decode before any completion event can lower it.
                pendingDecodes++;

                bmi.ImageOpened += (_, _) =>
                {
                    log.LogDebug(
                        "Decoded: {Descriptor} PixelW={PW} PixelH={PH}",
                        descriptor, bmi.PixelWidth, bmi.PixelHeight);
                    OnForcedDecodeDone(forcingImage);
                };
                bmi.ImageFailed += (_, e) =>
                {
                    log.LogWarning(
                        "Decode failed: {Descriptor} - {Err}",
                        descriptor, e.ErrorMessage);
                    OnForcedDecodeDone(forcingImage);
                };

                // Adding the Image to the live panel is what makes its bitmap decode.
                decodePanel!.Children.Add(forcingImage);
            }

            // Both the success path and the failure path come here, so pendingDecodes returns to
            // zero either way.
            void OnForcedDecodeDone(Image img)
            {
                decodePanel?.Children.Remove(img);
                // Clearing Source lets the throwaway Image release the cached bitmap.
                img.Source = null;
                pendingDecodes--;
                RemovePanelIfIdle();
            }

            // Only the width limits decoding (800, height 0). The 800x389 display size is used
            // just for the forcing Image.
            var backgroundImage = IconHelper.GetIconName(log, "menu-background", configManager.CurrentHostConfig.ImageFolder, 800, 389);
            PrimeBitmap(backgroundImage, 800, 0, 800, 389, descriptor: "menu-background");

            var rootMenu = await menuManager.GetRootMenuItems();
            var menuItems = await rootMenu.GetMenuItems();
            log.LogDebug(
                "Priming root menu icons: resolved {Count} items (thread={ThreadId})",
                menuItems.Count, Environment.CurrentManagedThreadId);

            // Icon values for which AppIcons.Exists is true are skipped. The rest are primed as
            // 40x40 images.
            foreach (var item in menuItems)
                if (!string.IsNullOrEmpty(item.Icon) && !AppIcons.Exists(item.Icon))
                    PrimeBitmap(item.Icon, 40, 40, 40, 40, descriptor: $"icon:{item.Icon}");

            // Backgrounds and logos of the enabled custom menus.
            try
            {
                // The inner try lets a custom-menu failure be logged without losing the root icons
                // already being decoded.
                var customMenus = await App.Host.Services.GetRequiredService<IStorageManager>().GetCustomMenus();
                if (customMenus is not null)
                {
                    foreach (var customMenu in customMenus.Where(m => m.Enabled))
                    {
                        if (!string.IsNullOrEmpty(customMenu.Background))
                        {
                            var customBackgroundImage = IconHelper.GetIconName(log, customMenu.Background, configManager.CurrentHostConfig.ImageFolder, 800, 389);
                            PrimeBitmap(customBackgroundImage, 800, 0, 800, 389, descriptor: $"custom-bg:{customMenu.Name}");
                        }

                        if (!string.IsNullOrEmpty(customMenu.Logo))
                        {
                            // A logo with no LogoHeight is displayed 80 high. It is still decoded
                            // at width 800 only.
                            var logoDisplayHeight = customMenu.LogoHeight ?? 80;
                            var customLogoImage = IconHelper.GetIconName(log, customMenu.Logo, configManager.CurrentHostConfig.ImageFolder, 800, logoDisplayHeight);
                            PrimeBitmap(customLogoImage, 800, 0, 800, logoDisplayHeight, descriptor: $"custom-logo:{customMenu.Name}");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to prime custom menu images: {Message}", ex.Message);
            }

            // This logs how many decodes are still pending when the method returns.
            log.LogDebug(
                "Priming root menu icons: done (forcing decode of {Forcing})",
                pendingDecodes);
        }
        catch (Exception ex)
        {
            // Priming failures are logged and swallowed, so a caller's await never throws from
            // here.
            log.LogWarning(ex, "Priming root menu icons: failed: {Message}", ex.Message);
        }
    }
}
