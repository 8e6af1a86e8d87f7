/*
 * Signals that demo-licensed controls are paused, passing a fixed user-facing message to the base
 * constructor.
 */
namespace JalneTec.RalriTia.BusinessObject
{
    public class DemoControlsPausedException : UserFacingException
    {
        public const string PausedText = "Demo license: controls are paused for one minute. License this unit to remove this.";

        public DemoControlsPausedException()
            : base(PausedText)
        {
        }
    }
}
