namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Output packet type and flags
/// </summary>
[Flags]
public enum OutputFrameTypes
{
    /// <summary>
    /// The low bits hold the frame type and the high bits hold flags; mask with TypeMask before
    /// comparing types.
    /// </summary>
    Unknown = 0x0000,

    // Types
    Normal = 0x0001, // default - no optimizing
    /// <summary>
    /// Types are plain values, not single bits; Terminate equals Normal OR Blackout, so never test
    /// the type with HasFlag.
    /// </summary>
    Blackout = 0x0002,
    Terminate = 0x0003,

    /// <summary>
    /// Masks out the Important flag bit.
    /// </summary>
    TypeMask = 0x3FFFFFFF,

    // Flags
    Important = 0x40000000,
}
