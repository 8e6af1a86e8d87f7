/*
 * Extends IDmxCommunication with a sync send and an always-send-sync flag.
 */
using System.Net;

namespace JalneTec.WelvaLio.Contract;

public interface IDmxCommunicationSync : IDmxCommunication
{
    Task SendSync(Milliseconds timestampMS, IPAddress? destination, int syncAddress, OutputProtocols? protocol = null);
    bool AlwaysSendSync { get; }
}
