/*
 * Turns a raw 16-bit firmware version into a dotted text form for one ESTA manufacturer code.
 * Every other code gets null.
 */
namespace Haukcode.ArtNetIdentity
{
    public static class FirmwareVersionDecoder
    {
        public static string GetFirmwareVersion(int estaCode, int oem, ushort firmwareVersion)
        {
            switch (estaCode)
            {
                case 0x6A6B:

                    // All OEM codes under this manufacturer share one format.
                    switch (oem)
                    {
                        default:
                            // The high byte goes before the dot and the low byte after it, so
                            // 0x0102 becomes "1.2".
                            return string.Format("{0}.{1}", firmwareVersion >> 8, firmwareVersion & 0xFF);
                    }

                default:
                    return null;
            }
        }
    }
}
