namespace JalneTec.WelvaLio.Contract
{
    /// <summary>
    /// Explicit values; keep them stable.
    /// </summary>
    public enum SoundFileFormats
    {
        /// <summary>
        /// Unsupported file format
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Standard WAVE format
        /// </summary>
        Wav = 1,

        /// <summary>
        /// Lossless compression
        /// </summary>
        Flac = 2,

        /// <summary>
        /// Uncompressed audio (Audio Interchange File Format)
        /// </summary>
        Aiff = 3,

        /// <summary>
        /// Open source, royalty-free compressed format
        /// </summary>
        Ogg = 4,
    }
}
