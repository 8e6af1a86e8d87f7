namespace JalneTec.WelvaLio.Contract
{
    /// <summary>
    /// What an output does when its input stops arriving.
    /// </summary>
    public enum InputLossOperations
    {
        /// <summary>
        /// Just release the output
        /// </summary>
        Release = 0,

        /// <summary>
        /// Hold the last frame even if nothing has been received (input loss and no holding)
        /// </summary>
        HoldLast = 1,

        /// <summary>
        /// Black out and release the output. Essentially the auto blackout operation.
        /// </summary>
        BlackoutAndRelease = 2,
        Black = BlackoutAndRelease
    }
}
