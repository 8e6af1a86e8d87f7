namespace JalneTec.WelvaLio.Contract
{
    /// <summary>
    /// Source of input frames for a cue, with looping, bounce and seek support.
    /// </summary>
    public interface IInputReader
    {
        /// <summary>
        /// Restart at beginning of file
        /// </summary>
        void Rewind(bool preload = true, bool bounce = false, int loop = 1, Milliseconds? startPos = null);

        /// <summary>
        /// Get next DMX frame in input file
        /// </summary>
        /// <returns>DMX frame</returns>
        Task<InputFrame> GetFrame();

        /// <summary>
        /// Gets a value indicating whether the input file supports a sync address (universe 1 address 1)
        /// </summary>
        bool HasSyncFrames { get; }

        /// <summary>
        /// Get loop when looping is enabled
        /// </summary>
        int Loop { get; }

        /// <summary>
        /// Set period and start time and ignore these values in input file
        /// </summary>
        /// <param name="periodMS"></param>
        void SetFileDetails(Milliseconds periodMS);

        /// <summary>
        /// Stop reading input and set at end of data
        /// </summary>
        void StopAtCompletion();

        /// <summary>
        /// Jump playback position (only on non-looping)
        /// </summary>
        /// <param name="positionMS">Position in milliseconds</param>
        /// <returns>true when position is set, false if not supported</returns>
        bool JumpToPosition(Milliseconds positionMS);

        /// <summary>
        /// Set looping setting to be in line with what is actually is being used
        /// </summary>
        /// <param name="loopCount">Loop count</param>
        void SetLastUsedLoopCount(int loopCount);

        /// <summary>
        /// Total play length in milliseconds, as distinct from a single file pass.
        /// </summary>
        Milliseconds PlayDurationMS { get; }
    }
}
