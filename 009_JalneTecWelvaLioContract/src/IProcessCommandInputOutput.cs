namespace JalneTec.WelvaLio.Contract
{
    public interface IProcessCommandInputOutput : IProcessCommand
    {
        /// <summary>
        /// Execute command
        /// </summary>
        /// <param name="context">Cue processor context</param>
        /// <param name="inputReader">Input reader</param>
        /// <param name="outputWriter">Node writer</param>
        /// <returns>Task to await when command is completed</returns>
        Task Execute(ProcessorContext context, IInputReader inputReader, IOutputWriter outputWriter);
    }
}
