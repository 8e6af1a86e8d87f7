/*
 * Starts one shared background load of a face for each of the nine weights through a loader the
 * caller supplies, then exposes the pending task, a completion flag and how long the load took.
 * Until Start runs, Preload and LoadTime are null and IsReady is false.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Media;

namespace JalneTec.RalriTia.Panels.Renderer.Theming;

// Preloads the panel font faces (weights 100-900) once and records how long the load took.
public static class PanelFonts
{
    private static readonly object Gate = new();
    private static Task? preload;
    private static TimeSpan? loadTime;

    public static Task? Preload
    {
        get
        {
            return preload;
        }
    }

    public static bool IsReady
    {
        get
        {
            Task? current = preload;
            return current is not null && current.IsCompleted;
        }
    }

    public static TimeSpan? LoadTime
    {
        get
        {
            return loadTime;
        }
    }

    public static Task Start(Func<FontFamily, Windows.UI.Text.FontWeight, Task<bool>> loadFace)
    {
        lock (Gate)
        {
            // Because this runs under the lock, only the first caller launches the load. Later
            // calls get the same task, even if they pass a different loader.
            return preload ??= LoadAsync(loadFace);
        }
    }

    private static async Task LoadAsync(Func<FontFamily, Windows.UI.Text.FontWeight, Task<bool>> loadFace)
    {
        Stopwatch watch = Stopwatch.StartNew();
        try
        {
            List<Task<bool>> loads = new();
            for (ushort weight = 100; weight <= 900; weight += 100)
            {
                loads.Add(loadFace(new FontFamily(PanelTheme.FontSource(weight)), new Windows.UI.Text.FontWeight(weight)));
            }
            await Task.WhenAll(loads).ConfigureAwait(false);
        }
        catch (Exception)
        {
            // font loading is best-effort
        }
        // This is reached after success and after a swallowed failure alike, so LoadTime stays
        // null only while the load is still running.
        loadTime = watch.Elapsed;
    }
}
