namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The sample rate of the audio output.</summary>
    public enum AudioFrequencies
    {
        Rate192kHz,
        Rate48kHz,
        Rate96kHz
    }
}
