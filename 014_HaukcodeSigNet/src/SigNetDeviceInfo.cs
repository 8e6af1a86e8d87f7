/*
 * Describes a device's identity and endpoint list. All members are init-only except Endpoints,
 * whose public setter lets the list be replaced after construction. The constructor rejects a zero
 * SoemCode and null model or label strings. Other members keep their defaults unless set at
 * initialization: an empty firmware string, the Sender role and an empty endpoint array.
 */
using System.Buffers;
using System.Buffers.Binary;
using System.Collections.Frozen;
using System.Diagnostics.CodeAnalysis;

namespace Haukcode.SigNet;

/// <summary>Identity and endpoint list of a SigNet device.</summary>
public sealed record SigNetDeviceInfo
{
    /// <summary><c>(ESTA manufacturer id &lt;&lt; 16) | product variant</c>; must be nonzero.</summary>
    public uint SoemCode { get; }

    /// <summary>Static model string.</summary>
    public string ModelName { get; init; }

    /// <summary>User-settable device label.</summary>
    public string DeviceLabel { get; init; }

    /// <summary>Machine-comparable version.</summary>
    public uint FirmwareVersionId { get; init; }

    /// <summary>Human-readable version.</summary>
    public string FirmwareVersion { get; init; } = string.Empty;

    public SigNetRoles Roles { get; init; } = SigNetRoles.Sender;

    public uint Status { get; init; }

    public ushort ChangeCount { get; init; }

    /// <summary>
    /// The list starts as an empty array rather than null, so readers can enumerate it without a
    /// null check.
    /// </summary>
    public IReadOnlyList<SigNetEndpointInfo> Endpoints { get; set; } = Array.Empty<SigNetEndpointInfo>();

    public SigNetDeviceInfo(uint soemCode, string modelName, string deviceLabel)
    {
        // Zero is refused first, so no field is assigned when the code is invalid.
        if (soemCode == 0) throw new ArgumentException("SoemCode 0x00000000 is reserved; use the ESTA manufacturer id << 16 | product variant", nameof(soemCode));
        SoemCode = soemCode;
        ModelName = modelName ?? throw new ArgumentNullException(nameof(modelName));
        DeviceLabel = deviceLabel ?? throw new ArgumentNullException(nameof(deviceLabel));
    }
}
