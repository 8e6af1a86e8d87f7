/*
 * Exception type whose fixed message reports a session id stuck at 0xFFFFFFFF.
 */
namespace Haukcode.SigNet;

public class SessionIdExhaustedException() : InvalidOperationException(
    $"The Sig-Net session id is exhausted (0xFFFFFFFF); offboard and rekey the device to reset it (spec 8.3, 7.7)");
