namespace JalneTec.WelvaLio.Contract
{
    /// <summary>
    /// A cue process step; it runs through one of the derived interfaces.
    /// </summary>
    public interface IProcessCommand
    {
    }
}
