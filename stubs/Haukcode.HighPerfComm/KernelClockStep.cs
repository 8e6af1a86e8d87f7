// Stand-in for the Haukcode.HighPerfComm library (not served by any registry): a jump of the kernel
// receive clock against the monotonic clock that the client absorbed.
namespace Haukcode.HighPerfComm;

public readonly record struct KernelClockStep(bool Forward, double KernelDeltaMS, double MonotonicDeltaMS, long AbsorbedCount);
