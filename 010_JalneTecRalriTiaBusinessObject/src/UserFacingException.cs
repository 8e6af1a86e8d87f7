namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// An error whose message is meant to be shown to the user as it is.
    /// </summary>
    public class UserFacingException : Exception
    {
        public UserFacingException(string message) : base(message)
        {
        }

        public UserFacingException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
