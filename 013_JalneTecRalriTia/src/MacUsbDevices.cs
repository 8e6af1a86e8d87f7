using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace JalneTec.RalriTia;

/// <summary>
/// Enumerates USB devices on macOS through the IOKit IORegistry and lists only the devices
/// currently attached.
/// </summary>
/// <remarks>
/// Devices are matched on the <c>IOUSBHostDevice</c> class and identified by their
/// IORegistry entry ID.
/// </remarks>
[SupportedOSPlatform("macos")]
internal static class MacUsbDevices
{
  private const string IOKit = "/System/Library/Frameworks/IOKit.framework/IOKit";

  // kIOMainPortDefault / kIOMasterPortDefault.
  private const uint MainPortDefault = 0;
  private const int KernSuccess = 0;

  [DllImport(IOKit)]
  private static extern nint IOServiceMatching( string name );

  [DllImport(IOKit)]
  private static extern int IOServiceGetMatchingServices( uint mainPort, nint matching, out uint iterator );

  [DllImport(IOKit)]
  private static extern uint IOIteratorNext( uint iterator );

  [DllImport(IOKit)]
  private static extern int IOObjectRelease( uint obj );

  [DllImport(IOKit)]
  private static extern int IORegistryEntryGetRegistryEntryID( uint entry, out ulong entryId );

  /// <summary>
  /// The IORegistry entryIDs of the USB devices currently present, or null when the snapshot
  /// cannot be taken. Null means "unknown", never "no devices".
  /// </summary>
  public static HashSet<ulong>? Snapshot()
  {
    var matching = IOServiceMatching( "IOUSBHostDevice" );
    // A zero dictionary means matching could not be set up, reported as null rather than an empty
    // set.
    if ( matching == 0 )
      return null;

    // IOServiceGetMatchingServices consumes one reference on the dictionary, which is why
    // IOServiceMatching's result is deliberately not released separately.
    if ( IOServiceGetMatchingServices( MainPortDefault, matching, out var iterator ) != KernSuccess )
      return null;

    try
    {
      // A HashSet collapses any repeated entry ID, so each device appears once.
      var ids = new HashSet<ulong>();
      uint service;
      // A zero return ends the iteration; each nonzero object must be released even when its ID
      // lookup fails.
      while ( ( service = IOIteratorNext( iterator ) ) != 0 )
      {
        try
        {
          // Devices whose entry ID cannot be read are skipped, so the set may hold fewer IDs than
          // matched services.
          if ( IORegistryEntryGetRegistryEntryID( service, out var id ) == KernSuccess )
            ids.Add( id );
        }
        finally
        {
          IOObjectRelease( service );
        }
      }

      return ids;
    }
    finally
    {
      // The iterator is released on every path after it was obtained, including when the loop
      // throws.
      IOObjectRelease( iterator );
    }
  }
}
