namespace JalneTec.WelvaLio.Contract
{
    // Mark IProcessCommandInput interface to indicate that the command is stopping the output for a specific sub port
    // The engine will not attempt to send the universe to that sub port as long as the file Output command to the sub is configured to hold the last frame
    public interface IStopsUnmappedSubPorts
    {
        /// <summary>
        /// Called for each sub port that loses its mapping.
        /// </summary>
        void SubPortUnmapped(int subPort);
    }
}
