// Stand-in for the Meadow display drivers (Meadow.Foundation.Displays) and the FTDI I/O expander
// (Meadow.Foundation.ICs.IOExpanders), which no package registry serves. They are devices this
// build does not drive: no FTDI expander is ever found, so no ST7789 display is opened.
using Meadow.Foundation.ICs.IOExpanders;
using Meadow.Peripherals.Displays;

namespace Meadow.Peripherals.Displays
{
    public enum ColorMode
    {
        Format16bppRgb565,
    }
}

namespace Meadow.Foundation.Displays
{
    /// <summary>A Sitronix ST7789 TFT display on an SPI bus.</summary>
    public class St7789 : IPixelDisplay
    {
        public St7789(ISpiBus spiBus, IPin chipSelectPin, IPin dcPin, IPin resetPin, int width, int height, ColorMode colorMode)
        {
            throw new PlatformNotSupportedException("ST7789 displays are not driven in this build");
        }
    }
}

namespace Meadow.Foundation.ICs.IOExpanders
{
    public interface ISpiBus
    {
    }

    public interface IDigitalOutputPort
    {
    }

    public interface IPin
    {
        IDigitalOutputPort CreateDigitalOutputPort(bool initialState);
    }

    public class FtdiPins
    {
        public IPin D4 { get; }
        public IPin D5 { get; }
        public IPin D6 { get; }
        public IPin D7 { get; }
    }

    public class FtdiExpander
    {
        public FtdiPins Pins { get; } = new();

        public ISpiBus CreateSpiBus(int channel) => throw new PlatformNotSupportedException("FTDI expanders are not driven in this build");
    }

    public static class FtdiExpanderCollection
    {
        /// <summary>The FTDI expanders attached: none.</summary>
        public static IReadOnlyList<FtdiExpander> Devices { get; } = Array.Empty<FtdiExpander>();
    }
}
