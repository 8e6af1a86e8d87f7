/*
 * Reports process uptime as Environment.TickCount64 minus a start tick fixed once at type
 * initialisation, taken from /proc/self/stat on Linux, else Process.StartTime, else the
 * initialisation tick itself.
 */
using System.Diagnostics;

namespace JalneTec.RalriTia.Common;

public static class ProcessUptime
{
    private static readonly long startTickMS = GetStartTickMS();

    /// <summary>
    /// Clamped at zero so a start estimate later than now never gives a negative span.
    /// </summary>
    public static TimeSpan Elapsed =>
        TimeSpan.FromMilliseconds(Math.Max(0, Environment.TickCount64 - startTickMS));

    private static long GetStartTickMS()
    {
        if (OperatingSystem.IsLinux())
        {
            try
            {
                var stat = File.ReadAllText("/proc/self/stat");
                // Slicing past the last ')' skips the command name, which may contain spaces, so
                // index 19 is the start-time field.
                var fields = stat[(stat.LastIndexOf(')') + 2)..].Split(' ');
                if (long.TryParse(fields[19], out var startTicks))
                    return startTicks * 10L; // clock ticks -> monotonic ms, since boot
            }
            catch
            {
            }
        }

        try
        {
            using var process = Process.GetCurrentProcess();
            return Environment.TickCount64 - (long)(DateTime.Now - process.StartTime).TotalMilliseconds;
        }
        catch
        {
            return Environment.TickCount64;
        }
    }
}
