namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// An Art-Net output that can listen for the console's Art-TimeCode broadcast and surface incoming
/// TimeCode frames — used to monitor a timecode master (e.g. a Grand MA3) driving the engine's
/// Timecode trigger input on a console fader page. The listener socket is
/// always bound on Art-Net outputs (the UDP port is reserved regardless, see
/// <c>OutputManager</c>), so the keyboard's 0x9700 Vendor Ping can't race it for the port.
/// </summary>
public interface IHasArtTimeCode
{
    /// <summary>
    /// Every Art-TimeCode frame received (unfiltered) — callers filter/validate/latch however they
    /// like (see ArtTimeCodeTrigger). Each replays its last frame to a new subscriber, like the
    /// existing digital-input property of this surface.
    /// </summary>
    System.IObservable<ArtTimeCodeFrame> ArtTimeCode { get; }
}
