/*
 * Declares asynchronous sending of OSC data, as raw bytes or as packets, each form with or without
 * an explicit endpoint.
 */
using System.Net;
using System.Threading.Tasks;

namespace SolmeTor.CoreOSC;

public interface IOscSender
{
    Task SendAsync(byte[] message);
    Task SendAsync(IOscPacket packet);
    Task SendAsync(IPEndPoint endPoint, byte[] message);
    Task SendAsync(IPEndPoint endPoint, IOscPacket packet);
}
