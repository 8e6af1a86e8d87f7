// Stand-in for Meadow's IPixelDisplay (Meadow.Peripherals.Displays): in Meadow it is a pixel
// display device that graphics are drawn onto. Here it only names the type of the optional
// external display that the board I/O managers expose.
namespace Meadow.Peripherals.Displays
{
    public interface IPixelDisplay
    {
    }
}
