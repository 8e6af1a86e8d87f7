/*
 * Two DTOs: SigNet status for the client, whose Scope defaults to "local", and an onboarding
 * request carrying a passphrase.
 */
namespace JalneTec.RalriTia.WebModel
{
    public class SigNetStatusModel
    {
        public bool Visible { get; set; }
        public bool Onboarded { get; set; }
        public string Tuid { get; set; }
        public uint SessionId { get; set; }
        public string Scope { get; set; } = "local";
    }

    public class SigNetOnboardModel
    {
        public string Passphrase { get; set; } = string.Empty;
    }
}
