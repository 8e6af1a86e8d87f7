using System.Diagnostics;

namespace JalneTec.WelvaLio.DeviceIO
{
    /// <summary>
    /// Splits the byte stream from a serial DMX widget into its framed messages: start code 0x7E,
    /// label, data length (low byte first), the data, end code 0xE7. Bytes outside a frame are
    /// dropped, and so is a frame whose end code is missing.
    /// </summary>
    public class DmxPacketManager
    {
        private const byte StartCode = 0x7E;
        private const byte EndCode = 0xE7;
        private const int MaxDataLength = 600;

        public class DmxPacketReceivedEventArgs : EventArgs
        {
            public DmxPacketReceivedEventArgs(byte label, byte[] packetData, Milliseconds timestampMS)
            {
                Label = label;
                PacketData = packetData;
                TimestampMS = timestampMS;
            }

            public byte Label { get; }

            public byte[] PacketData { get; }

            /// <summary>When the frame's last byte arrived, on <see cref="ReceiveClock"/>.</summary>
            public Milliseconds TimestampMS { get; }
        }

        public event EventHandler<DmxPacketReceivedEventArgs>? PacketReceived;

        private readonly Stopwatch clock = Stopwatch.StartNew();
        private readonly byte[] header = new byte[3];
        private int headerCount = -1; // -1 while waiting for a start code
        private byte[]? data;
        private int dataCount;

        /// <summary>Time since the clock was last restarted.</summary>
        public Milliseconds ReceiveClock => Milliseconds.FromMS(clock.Elapsed.TotalMilliseconds);

        /// <summary>Starts the receive clock again from zero, e.g. when receiving is armed.</summary>
        public void RestartClock() => clock.Restart();

        /// <summary>Feeds received bytes; raises <see cref="PacketReceived"/> for every complete frame.</summary>
        public void WriteNewData(byte[] buffer, int offset, int length)
        {
            for (int i = offset; i < offset + length; i++)
            {
                byte b = buffer[i];
                if (headerCount < 0)
                {
                    if (b == StartCode)
                        headerCount = 0;
                }
                else if (headerCount < 3)
                {
                    header[headerCount++] = b;
                    if (headerCount == 3)
                    {
                        int dataLength = header[1] | (header[2] << 8);
                        if (dataLength > MaxDataLength)
                        {
                            headerCount = b == StartCode ? 0 : -1;
                            continue;
                        }
                        data = new byte[dataLength];
                        dataCount = 0;
                    }
                }
                else if (dataCount < data!.Length)
                {
                    data[dataCount++] = b;
                }
                else
                {
                    headerCount = -1;
                    if (b == EndCode)
                        PacketReceived?.Invoke(this, new DmxPacketReceivedEventArgs(header[0], data, ReceiveClock));
                    else if (b == StartCode)
                        headerCount = 0;
                }
            }
        }
    }
}
