// Stand-in for the Meadow graphics library (Meadow.Foundation.Graphics), which no package
// registry serves. MicroGraphics draws text and images onto an external pixel display; the
// displays are devices this build does not drive, so the stand-in only keeps the drawing state.
using Meadow.Peripherals.Displays;

namespace Meadow
{
    /// <summary>An RGB colour.</summary>
    public readonly record struct Color(byte R, byte G, byte B)
    {
        public static Color Black => new(0, 0, 0);
        public static Color White => new(255, 255, 255);
        public static Color Red => new(255, 0, 0);
        public static Color Green => new(0, 128, 0);
        public static Color Blue => new(0, 0, 255);
    }
}

namespace Meadow.Foundation.Graphics
{
    public enum ScaleFactor
    {
        X1 = 1,
        X2 = 2,
        X3 = 3,
        X4 = 4,
    }

    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
    }

    public interface IFont
    {
        int Width { get; }
        int Height { get; }
    }

    public class Font8x8 : IFont
    {
        public int Width => 8;
        public int Height => 8;
    }

    public class Font12x16 : IFont
    {
        public int Width => 12;
        public int Height => 16;
    }

    /// <summary>A bitmap read from a BMP file.</summary>
    public class Image
    {
        private Image(int width, int height, int bitsPerPixel)
        {
            Width = width;
            Height = height;
            BitsPerPixel = bitsPerPixel;
        }

        public int Width { get; }
        public int Height { get; }
        public int BitsPerPixel { get; }

        /// <summary>Reads the size and depth from the BMP header (BITMAPINFOHEADER).</summary>
        public static Image LoadFromFile(string path)
        {
            using var reader = new BinaryReader(File.OpenRead(path));
            if (reader.ReadUInt16() != 0x4D42)
                throw new InvalidDataException($"{path} is not a BMP file");
            reader.BaseStream.Seek(18, SeekOrigin.Begin);
            int width = reader.ReadInt32();
            int height = Math.Abs(reader.ReadInt32());
            reader.ReadUInt16();
            int bitsPerPixel = reader.ReadUInt16();
            return new Image(width, height, bitsPerPixel);
        }
    }

    public class MicroGraphics
    {
        private readonly IPixelDisplay display;

        public MicroGraphics(IPixelDisplay display)
        {
            this.display = display;
        }

        public IFont CurrentFont { get; set; }

        public void Clear()
        {
        }

        public void DrawImage(Image image)
        {
        }

        public void DrawText(int x, int y, string text, ScaleFactor scaleFactor = ScaleFactor.X1, HorizontalAlignment alignmentH = HorizontalAlignment.Left, VerticalAlignment alignmentV = VerticalAlignment.Top)
        {
        }

        public void DrawText(int x, int y, string text, Color color, ScaleFactor scaleFactor = ScaleFactor.X1, HorizontalAlignment alignmentH = HorizontalAlignment.Left, VerticalAlignment alignmentV = VerticalAlignment.Top)
        {
        }

        /// <summary>Sends the drawing to the display.</summary>
        public void Show()
        {
        }
    }
}
