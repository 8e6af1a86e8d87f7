namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A message could not be exchanged with another unit or client: not connected, no answer in
    /// time, or refused.
    /// </summary>
    public class CommunicationException : Exception
    {
        public CommunicationException(string message) : base(message)
        {
        }

        public CommunicationException(string message, Exception? innerException) : base(message, innerException)
        {
        }
    }
}
