/*
 * Defines the framing that NettyClient and NettyServer share. AddCodec installs the length-prefix
 * decoder and prepender, so Encode and Decode deal only with the frame body, written and read back
 * in the same order. NettyFrameHandler sits after the codec, decodes each frame and passes it,
 * channel activation changes and errors to its owner's callbacks.
 */
using System.Text;
using DotNetty.Buffers;
using DotNetty.Codecs;
using DotNetty.Transport.Channels;

namespace JalneTec.RalriTia.Networking;

/// <summary>
/// The remote control wire format: each frame is a 4-byte big-endian length, then the sender's
/// instance id and the message type (each a 2-byte length and UTF-8 text), the 16-byte message id
/// and the JSON payload.
/// </summary>
internal static class NettyFrames
{
    /// <summary>
    /// 64 MiB; a longer length makes the decoder throw, which reaches ExceptionCaught and closes
    /// the channel.
    /// </summary>
    public const int MaxFrameLength = 64 * 1024 * 1024;

    public static void AddCodec(IChannelPipeline pipeline)
    {
        // The length field is the first 4 bytes, unadjusted and stripped, so it counts only the
        // body: a 30-byte body travels as 34 bytes with 30 in the prefix.
        pipeline.AddLast(new LengthFieldBasedFrameDecoder(MaxFrameLength, 0, 4, 0, 4));
        pipeline.AddLast(new LengthFieldPrepender(4));
    }

    public static IByteBuffer Encode(IByteBufferAllocator allocator, string instanceId, string messageType, Guid messageId, byte[] data)
    {
        var buffer = allocator.Buffer();
        WriteString(buffer, instanceId);
        WriteString(buffer, messageType);
        // Guid.ToByteArray and new Guid(byte[]) use the same byte order, so Decode rebuilds the
        // same id.
        buffer.WriteBytes(messageId.ToByteArray());
        // The payload has no length of its own; it runs to the end of the frame.
        buffer.WriteBytes(data);
        return buffer;
    }

    public static (string InstanceId, string MessageType, Guid MessageId, byte[] Data) Decode(IByteBuffer buffer)
    {
        var instanceId = ReadString(buffer);
        var messageType = ReadString(buffer);
        var id = new byte[16];
        buffer.ReadBytes(id);
        var data = new byte[buffer.ReadableBytes];
        buffer.ReadBytes(data);
        return (instanceId, messageType, new Guid(id), data);
    }

    private static void WriteString(IByteBuffer buffer, string value)
    {
        // A null value goes out as an empty string, so the receiver gets "" and never null.
        var bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
        // ReadString reads this back as unsigned, so lengths from 0 to 65535 round-trip.
        buffer.WriteShort(bytes.Length);
        buffer.WriteBytes(bytes);
    }

    private static string ReadString(IByteBuffer buffer)
    {
        var length = buffer.ReadUnsignedShort();
        var bytes = new byte[length];
        buffer.ReadBytes(bytes);
        return Encoding.UTF8.GetString(bytes);
    }
}

/// <summary>Hands each decoded frame to a callback and reports the channel going active or inactive.</summary>
internal sealed class NettyFrameHandler : ChannelHandlerAdapter
{
    private readonly Action<IChannelHandlerContext, (string InstanceId, string MessageType, Guid MessageId, byte[] Data)> received;
    private readonly Action<IChannelHandlerContext, bool> activeChanged;
    private readonly Action<Exception> failed;

    public NettyFrameHandler(Action<IChannelHandlerContext, (string InstanceId, string MessageType, Guid MessageId, byte[] Data)> received, Action<IChannelHandlerContext, bool> activeChanged, Action<Exception> failed)
    {
        this.received = received;
        this.activeChanged = activeChanged;
        this.failed = failed;
    }

    public override void ChannelActive(IChannelHandlerContext context)
    {
        activeChanged(context, true);
        base.ChannelActive(context);
    }

    public override void ChannelInactive(IChannelHandlerContext context)
    {
        activeChanged(context, false);
        base.ChannelInactive(context);
    }

    public override void ChannelRead(IChannelHandlerContext context, object message)
    {
        if (message is IByteBuffer buffer)
        {
            try
            {
                // The buffer is released in the finally block even when the callback throws;
                // anything that is not an IByteBuffer is neither passed on nor released.
                received(context, NettyFrames.Decode(buffer));
            }
            finally
            {
                buffer.Release();
            }
        }
    }

    public override void ExceptionCaught(IChannelHandlerContext context, Exception exception)
    {
        failed(exception);
        // Closing raises ChannelInactive, which on the client side starts the reconnect loop.
        context.CloseAsync();
    }
}
