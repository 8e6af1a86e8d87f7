/*
 * Asynchronously takes a screenshot as bytes, which may be null.
 */
namespace JalneTec.RalriTia.Interfaces;

public interface IScreenshotProvider
{
    Task<byte[]?> TakeScreenshot();
}
