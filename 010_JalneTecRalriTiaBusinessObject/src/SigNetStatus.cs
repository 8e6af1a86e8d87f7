namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Whether Sig-Net is available on this unit and, when it is, its onboarding state.
    /// </summary>
    public record SigNetStatus(bool Available, bool Onboarded, string Tuid, uint SessionId, string Scope);
}
