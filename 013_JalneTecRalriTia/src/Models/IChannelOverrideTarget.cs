namespace JalneTec.RalriTia.Models;

/// <summary>
/// Where the channel tester writes its levels: an override of a slot's channels, named by a key.
/// </summary>
public interface IChannelOverrideTarget
{
    void Set(string key, int cosmosId, int startChannel, IReadOnlyList<byte> values);
    /// <summary>Removes the override; false when none was set under the key.</summary>
    bool Clear(string key);
}
