// Stand-in for the Haukcode.StreamDeck library (not served by any registry). A Stream Deck is a
// USB HID device that this build does not drive: the stand-in finds no deck on USB.
using Microsoft.Extensions.Logging;

namespace Haukcode.StreamDeck;

public enum ConnectionState
{
    Closed,
    Connecting,
    Connected,
}

public enum LcdTouchEventType
{
    Tap,
    LongPress,
    LcdSwipe,
    Swipe = LcdSwipe,
}

/// <summary>A touch on the LCD strip; a swipe runs from (X, Y) to (EndX, EndY).</summary>
public sealed record LcdTouchEvent(LcdTouchEventType EventType, int X, int Y, int EndX, int EndY);

public interface IStreamDeckDevice : IAsyncDisposable
{
    string Model { get; }

    string? SerialNumber { get; }

    int KeyCount { get; }

    int KeyImageWidth { get; }

    int KeyImageHeight { get; }

    bool HasEncoders { get; }

    int EncoderCount { get; }

    bool HasTouchDisplay { get; }

    int LcdStripWidth { get; }

    int LcdStripHeight { get; }

    IObservable<ConnectionState> Connection { get; }

    /// <summary>The pressed state of every key, on each change.</summary>
    IObservable<bool[]> ButtonStates { get; }

    /// <summary>Detents turned per encoder since the last report.</summary>
    IObservable<sbyte[]> EncoderRotations { get; }

    IObservable<bool[]> EncoderPresses { get; }

    IObservable<LcdTouchEvent> TouchEvents { get; }

    /// <summary>Starts reading input once every subscriber is in place.</summary>
    void Start();

    Task ResetAsync();

    Task SetBrightnessAsync(byte percent);

    /// <summary>Sets the JPEG image of one key.</summary>
    Task SetKeyImageAsync(int keyIndex, byte[] jpeg);

    /// <summary>Sets the JPEG image of the whole LCD strip.</summary>
    Task SetLcdImageAsync(byte[] jpeg);
}

public static class StreamDeckLocator
{
    /// <summary>The Stream Decks attached over USB: none, as this build drives no HID device.</summary>
    public static IEnumerable<IStreamDeckDevice> EnumerateUsb(ILogger logger) => Array.Empty<IStreamDeckDevice>();
}
