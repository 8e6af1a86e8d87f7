using System.Net;

namespace JalneTec.WelvaLio.Contract;

public readonly record struct UniverseKey(IPAddress? Destination, int UniverseId) : IComparable<UniverseKey>
{
    public override string ToString()
    {
        if (Destination != null)
            return $"{UniverseId}@{Destination}";
        return $"{UniverseId}";
    }

    /// <summary>
    /// Orders null addresses first, then by address bytes, then by universe id ascending: for the
    /// same destination, ids 3 and 7 put 3 first. Addresses of different byte lengths, such as IPv4
    /// and IPv6, rank as equal.
    /// </summary>
    public int CompareTo(UniverseKey other)
    {
        if (Equals(other.Destination, Destination))
            return -other.UniverseId.CompareTo(UniverseId);

        if (Destination == null)
            return -1;
        if (other.Destination == null)
            return 1;
        var thisBytes = Destination.GetAddressBytes();
        var otherBytes = other.Destination.GetAddressBytes();
        if (thisBytes.Length != otherBytes.Length)
            return 0;
        for (int i = 0; i < thisBytes.Length; i++)
        {
            var result = thisBytes[i].CompareTo(otherBytes[i]);
            if (result != 0)
                return result;
        }
        return -other.UniverseId.CompareTo(UniverseId);
    }
}
