namespace Haukcode.SigNet;

/// <summary>Persists the session identifier between runs.</summary>
public interface ISessionIdStore
{
    /// <summary>Loads the stored session identifier.</summary>
    uint LoadSessionId();

    /// <summary>Stores the session identifier.</summary>
    void SaveSessionId(uint sessionId);
}
