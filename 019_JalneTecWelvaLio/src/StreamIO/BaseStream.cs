/*
 * Defines the output contract for DMX streams: subclasses must implement frame sending, and may
 * override a stop hook that does nothing by default.
 */
using JalneTec.WelvaLio.Contract;
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Threading.Tasks;

namespace JalneTec.WelvaLio.StreamIO;

public abstract class BaseStream
{
    public abstract Task SendDmx(Milliseconds timestampMS, IPAddress destination, int universeIdOrSubPort, ReadOnlyMemory<byte> data, OutputFrameTypes outputFrameType, DmxDebugData? debugData = null, byte? priority = null, int syncAddress = 0, OutputProtocols? protocol = null);
    /// <summary>
    /// Overrides can call this base first and then add their own stop behaviour.
    /// </summary>
    public virtual void OutputStopped() { }
}
