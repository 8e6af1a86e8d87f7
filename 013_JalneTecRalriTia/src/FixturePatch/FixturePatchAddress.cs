using System;
using System.Globalization;

namespace JalneTec.RalriTia.FixturePatch;

/// <summary>
/// The DMX addressing model used by the patch editor, compatible with the old Cosmos DMX
/// Editor's patch CSVs: every fixture is addressed by a Slot (the JalneTec input index,
/// a.k.a. Cosmos's universe) and a Channel (the DMX address within the slot). Channel
/// numbers wrap at 512, and a value above 512 in a sheet with no Slot column is split
/// into slot + channel using this modulo rule.
/// </summary>
public static class FixturePatchAddress
{
    /// <summary>Channels per JalneTec input slot (DMX512 universe size).</summary>
    public const int ChannelsPerSlot = 512;

    private static readonly char[] Separators = { '.', '/', ':' };

    /// <summary>
    /// Parses an address pair. <paramref name="slotText"/> is the optional Slot column;
    /// <paramref name="addressText"/> is the Start Channel column, which may be "slot.channel"
    /// (Cosmos), a plain channel, or empty when only the Slot column is filled in.
    /// Returns the resolved slot (nullable) and channel (nullable; null means "auto-assign
    /// later"). False with <paramref name="error"/> on a malformed or contradictory pair.
    /// </summary>
    public static bool TryParse(string slotText, string addressText, out int? slot, out int? channel, out string error)
    {
        slot = null;
        channel = null;
        error = null;

        int? slotFromColumn = null;
        // The caller must pass non-null strings, because an empty string means the column is
        // absent or blank.
        if (slotText.Length > 0)
        {
            if (!int.TryParse(slotText, NumberStyles.Integer, CultureInfo.InvariantCulture, out var s))
            {
                error = $"Slot \"{slotText}\" is not a number.";
                return false;
            }
            slotFromColumn = s;
        }

        // An empty address is accepted. The slot may still be null here, and a null channel means
        // it is assigned later.
        if (addressText.Length == 0)
        {
            slot = slotFromColumn;
            return true;
        }

        // The first '.', '/' or ':' splits the address. Any later separators stay in the right
        // part, so that part fails to parse.
        var separator = addressText.IndexOfAny(Separators);
        if (separator >= 0)
        {
            // Cosmos form "slot.channel": check it agrees with the Slot column if both given.
            var left = addressText[..separator].Trim();
            var right = addressText[(separator + 1)..].Trim();
            if (!int.TryParse(left, NumberStyles.Integer, CultureInfo.InvariantCulture, out var sameSlot)
                || !int.TryParse(right, NumberStyles.Integer, CultureInfo.InvariantCulture, out var ch))
            {
                error = $"Address \"{addressText}\" is not slot.channel (e.g. 2.101).";
                return false;
            }
            // When both columns are filled, the slot in "slot.channel" must match the Slot column.
            // Otherwise the pair is rejected.
            if (slotFromColumn.HasValue && slotFromColumn.Value != sameSlot)
            {
                error = $"Address {addressText} is in slot {sameSlot}, but the Slot column says {slotFromColumn.Value}.";
                return false;
            }
            slot = sameSlot;
            channel = ch;
            return true;
        }

        // Plain channel: a value above 512 with no Slot column rolls into later slots.
        if (!int.TryParse(addressText, NumberStyles.Integer, CultureInfo.InvariantCulture, out var raw))
        {
            error = $"Address \"{addressText}\" is not a number.";
            return false;
        }
        // Only a plain channel above 512 with no Slot column is split. With a Slot column the raw
        // channel is kept as is, even when it is over 512.
        if (!slotFromColumn.HasValue && raw > ChannelsPerSlot)
        {
            // Worked example: raw 513 gives slot 2, channel 1, and raw 1024 gives slot 2, channel
            // 512. Subtracting 1 first keeps 512 in slot 1 rather than rolling it to slot 2.
            slot = (raw - 1) / ChannelsPerSlot + 1;
            channel = (raw - 1) % ChannelsPerSlot + 1;
        }
        else
        {
            slot = slotFromColumn;
            channel = raw;
        }
        return true;
    }
}
