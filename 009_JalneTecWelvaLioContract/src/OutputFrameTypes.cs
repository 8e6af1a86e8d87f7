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
    KeepAlive = 0x0004,
    Stop = 0x0005,
    NoData = 0x0006,
    Last = 0x0007,
    LastWithTerminate = 0x0008,
    SendFrame = Normal,
    TransitionToNative = 0x08000000,
    PreviewData = 0x10000000,
    ForceSend = 0x20000000,
    Force = ForceSend
}
