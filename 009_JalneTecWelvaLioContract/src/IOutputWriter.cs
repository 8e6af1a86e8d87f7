namespace JalneTec.WelvaLio.Contract
{
    /// <summary>
    /// Output writer
    /// </summary>
    public interface IOutputWriter
    {
        /// <summary>
        /// Output output frame
        /// </summary>
        /// <param name="context">cue processor context</param>
        /// <param name="outputFrame">Output packet</param>
        Task Output(ProcessorContext context, OutputFrame outputFrame, Action<BaseDmxFrame> action = null);
    }
}
