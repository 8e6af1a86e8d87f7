namespace JalneTec.RalriTia;

/// <summary>
/// A shared greeting service.
/// </summary>
public interface ISharedService
{
    string GetMessage();
}
