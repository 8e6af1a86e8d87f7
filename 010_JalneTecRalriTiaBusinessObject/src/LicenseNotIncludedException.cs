namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// Trying to use a function that is not contained in a Basic license.
/// A UserFacingException, so the message is shown to the user as it is.
/// </summary>
public class LicenseNotIncludedException : UserFacingException
{
    /// <summary>
    /// Constant so callers can compare or reuse the same text the exception shows.
    /// </summary>
    public const string NotIncludedText = "Not included in the Basic license.";
    public LicenseNotIncludedException() : base(NotIncludedText){}
}
