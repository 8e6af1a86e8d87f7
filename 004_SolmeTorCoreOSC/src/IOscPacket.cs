namespace SolmeTor.CoreOSC;

/// <summary>
/// An OSC packet that can be turned into bytes and sent through an <see cref="IOscSender"/>.
/// </summary>
public interface IOscPacket : IOscSerializable
{
}
