/*
 * Lays out the DMX slots that a fixture and its copies occupy. Each copy takes MaxChannels
 * consecutive channels after the previous one. When a copy would not fit within 512 channels, it
 * moves to channel 1 of the next cosmos. Enumerate returns a struct enumerable whose struct
 * Enumerator computes each slot on demand in MoveNext, so no list is built.
 */
using System.Collections;

namespace JalneTec.RalriTia.BusinessObject;

public static class FixtureFootprint
{
    public static SlotEnumerable Enumerate(int cosmosId, int startChannel, int maxChannels,
        int copies) =>
        new(cosmosId, startChannel, maxChannels, copies);

    public static SlotEnumerable Enumerate(FixtureInstance instance, Personality personality)
    {
        // A Copies value of zero or less counts as a single copy.
        int copies = instance.Copies > 0 ? instance.Copies : 1;
        return Enumerate(instance.CosmosId, instance.StartChannel, personality.MaxChannels, copies);
    }

    public readonly record struct Slot(int CopyIndex, int CosmosId, int StartChannel,
        int MaxChannels)
    {
        /// <summary>
        /// Inclusive last channel: for example, start 10 with 4 channels ends at 13.
        /// </summary>
        public int EndChannel => StartChannel + MaxChannels - 1;
    }

    public readonly struct SlotEnumerable : IEnumerable<Slot>
    {
        private readonly int cosmosId;
        private readonly int startChannel;
        private readonly int maxChannels;
        private readonly int copies;

        public SlotEnumerable(int cosmosId, int startChannel, int maxChannels, int copies)
        {
            this.cosmosId = cosmosId;
            this.startChannel = startChannel;
            this.maxChannels = maxChannels;
            this.copies = copies;
        }

        public Enumerator GetEnumerator() =>
            new(cosmosId, startChannel, maxChannels, copies);

        IEnumerator<Slot> IEnumerable<Slot>.GetEnumerator() => GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public struct Enumerator : IEnumerator<Slot>
    {
        private readonly int cosmosId;
        private readonly int startChannel;
        private readonly int maxChannels;
        private readonly int copies;
        private int copyIndex;
        private int currentCosmos;
        private int currentChannel;

        public Enumerator(int cosmosId, int startChannel, int maxChannels, int copies)
        {
            this.cosmosId = cosmosId;
            this.startChannel = startChannel;
            this.maxChannels = maxChannels;
            this.copies = copies;
            // -1 means "before the first slot"; MoveNext advances to 0.
            copyIndex = -1;
            currentCosmos = 0;
            currentChannel = 0;
        }

        public Slot Current => new(copyIndex, currentCosmos, currentChannel, maxChannels);

        object IEnumerator.Current => Current;

        public bool MoveNext()
        {
            // A channel or copy count of zero or less yields no slots at all.
            if (maxChannels <= 0 || copies <= 0)
            {
                return false;
            }

            int next = copyIndex + 1;
            if (next >= copies)
            {
                return false;
            }

            // The first slot starts at the given cosmos and channel, and later slots continue
            // straight after the previous one.
            if (next == 0)
            {
                currentCosmos = cosmosId;
                currentChannel = startChannel;
            }
            else
            {
                currentChannel += maxChannels;
            }

            // The limit is 513 because channels are 1-based: a copy fits only if its last channel,
            // currentChannel + maxChannels - 1, is at most 512. Example: a 100-channel fixture
            // starting at 350 has its second copy at 450, and 450 + 100 = 550 exceeds 513, so that
            // copy moves to channel 1 of the next cosmos. The first copy wraps the same way if it
            // does not fit.
            if (currentChannel + maxChannels > 513)
            {
                currentCosmos++;
                currentChannel = 1;
            }

            copyIndex = next;
            return true;
        }

        /// <summary>
        /// Only the index is rewound. MoveNext reloads the start cosmos and channel when it reaches
        /// the first slot again.
        /// </summary>
        public void Reset() => copyIndex = -1;

        public void Dispose()
        {
        }
    }
}
