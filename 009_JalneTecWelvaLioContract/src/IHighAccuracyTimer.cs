namespace JalneTec.WelvaLio.Contract
{
    /// <summary>
    /// Periodic timer used to pace frame output more precisely than a plain sleep.
    /// </summary>
    public interface IHighAccuracyTimer
    {
        /// <summary>
        /// Timer name for debugging purposes
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Period
        /// </summary>
        Milliseconds PeriodMS { get; set; }

        /// <summary>
        /// Make the calling thread wait for trigger. At the first call it will return immediately.
        /// </summary>
        void WaitForTrigger();
    }
}
