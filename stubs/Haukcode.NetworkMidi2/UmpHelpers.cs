// Stand-in for the Haukcode.NetworkMidi2 library (not served by any registry): Universal MIDI
// Packet helpers.
namespace Haukcode.NetworkMidi2;

public static class UmpHelpers
{
    // Packet size in 32-bit words for each message type (the top four bits of the first word).
    private static readonly int[] WordCounts = [1, 1, 1, 2, 2, 4, 1, 1, 2, 2, 2, 3, 3, 4, 4, 4];

    /// <summary>The number of words of the packet that starts with <paramref name="firstWord"/>.</summary>
    public static int GetWordCount(uint firstWord) => WordCounts[firstWord >> 28];
}
