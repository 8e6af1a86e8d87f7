namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The sample rate of the audio output.</summary>
    public enum AudioFrequencies
    {
        Rate48kHz,
        Rate96kHz,
        Rate192kHz
    }
}
