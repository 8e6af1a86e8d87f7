/*
 * Decodes an image once, resizes it to each requested square size, and writes an ICO file in which
 * every entry is stored as PNG data. The header and the directory come first, followed by the PNGs
 * in the same order. The directory needs each PNG's length and offset, so every size is encoded
 * twice: once to measure and once to write.
 */
using Newtonsoft.Json;
using SkiaSharp;
using System.IO;
using System.Linq;


namespace JalneTec.RalriTia.Extensions
{
	public static class IconGenerator
	{
		public static void ConvertToIco(Stream inputImageStream, string outputIcoPath, int[]? iconSizes = null)
		{
			if (iconSizes == null)
			{
				iconSizes = new int[] { 16, 32, 48, 64, 128, 256 };
			}

			using (var ms = new MemoryStream())
			{
				using (var writer = new BinaryWriter(ms))
				{
					// ICO header: reserved 0, type 1 for an icon, then the image count.
					writer.Write((short)0);
					writer.Write((short)1);
					writer.Write((short)iconSizes.Length);

					using (var fullBitmap = SKBitmap.Decode(inputImageStream))
					{
						// The first image starts after the 6-byte header and a 16-byte entry per
						// size. With the default six sizes, that is 6 + 96 = 102.
						int offset = 6 + (16 * iconSizes.Length);

                        foreach (int size in iconSizes)
                        {
                            using (var resized = fullBitmap.Resize(new SKImageInfo(size, size), new SKSamplingOptions(SKFilterMode.Linear)))
                            using (var image = SKImage.FromBitmap(resized))
                            using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
                            {
                                byte[] pngBytes = data.ToArray();

                                // A width or height of 256 does not fit in a byte, so the ICO
                                // format stores it as 0.
                                writer.Write((byte)(size == 256 ? 0 : size));
                                writer.Write((byte)(size == 256 ? 0 : size));
                                writer.Write((byte)0);
                                writer.Write((byte)0);
                                // One colour plane and 32 bits per pixel.
                                writer.Write((short)1);
                                writer.Write((short)32);
                                writer.Write(pngBytes.Length);
                                writer.Write(offset);
                                offset += pngBytes.Length;
                            }
                        }

                        // Re-encoding must produce the same bytes as the first pass, or the stored
                        // lengths and offsets will not match the data.
                        foreach (int size in iconSizes)
                        {
                            using (var resized = fullBitmap.Resize(new SKImageInfo(size, size), new SKSamplingOptions(SKFilterMode.Linear)))
                            using (var image = SKImage.FromBitmap(resized))
                            using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
                            {
                                writer.Write(data.ToArray());
                            }
                        }
					}

					// The file is written only after the whole icon has been built in memory.
					File.WriteAllBytes(outputIcoPath, ms.ToArray());
				}
			}
		}
	}
}
