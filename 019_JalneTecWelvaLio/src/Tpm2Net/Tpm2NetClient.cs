using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

using JalneTec.WelvaLio.Tpm2Net;

using HdrHistogram;
using Haukcode.HighPerfComm;
using Haukcode.Network;

using Microsoft.Extensions.Logging;

namespace JalneTec.WelvaLio.Tpm2Net;

/// <summary>
/// Sends TPM2.net packets to one network interface
/// </summary>
/// <remarks>
/// There should be one <see cref="Tpm2NetClient"/> instance per network interface.
/// </remarks>
public sealed class Tpm2NetClient : IDisposable {

	/// <summary>
	/// the TPM2.net destination port
	/// </summary>
	public const int DestinationPort = 65506;

	/// <summary>
	/// maximum dmx data that is sent per TPM2.net packet
	/// </summary>
	private const int MaxPayloadPerPacket = 1490;


	private const byte StartByte = 0x9C;

	private const byte PacketTypeData = 0xDA;

	private const byte EndByte = 0x36;

	private const int HeaderSize = 6;

	private const int FooterSize = 1;

	public bool IsOperational { get; private set; }


	private readonly UdpClient udpClient;

	private readonly ILogger log;


	private long totalPacketsSent = 0;

	private long totalBytesSent = 0;

	private long sendErrors = 0;


	/// <summary>
	/// send duration and age histograms, returned as <see cref="SendStatistics"/>. The "age" is always
	/// recorded as 1, because there is no asynchronous send queue
	/// </summary>
	private readonly HdrHistogram.Recorder sendRecorder;

	private readonly HdrHistogram.Recorder ageRecorder;


	public Tpm2NetClient(ILoggerFactory loggerFactory, IPAddress localAddress) {
		log = loggerFactory.CreateLogger<Tpm2NetClient>();

		sendRecorder = HistogramFactory
			.With64BitBucketSize()
			.WithValuesFrom(1)
			.WithValuesUpTo(TimeStamp.Minutes(1))
			.WithPrecisionOf(3)
			.WithThreadSafeReads()
			.Create();
		ageRecorder = HistogramFactory
			.With64BitBucketSize()
			.WithValuesFrom(1)
			.WithValuesUpTo(TimeStamp.Minutes(1))
			.WithPrecisionOf(3)
			.WithThreadSafeReads()
			.Create();

		try {
			// send from the configured local address / interface, so that this bypasses the routing table
			udpClient = new UdpClient(new IPEndPoint(localAddress, 0));
			// A null result means no interface binding happened, and the socket follows the
			// routing table.
			string bindResult = Utils.BindToInterfaceOfAddress(udpClient.Client, localAddress);
			log.LogDebug("TPM2.net sender bound to {LocalAddress} on {Interface}", localAddress, bindResult ?? "(routing table)");

			IsOperational = true;
		} catch (Exception ex) {
			log.LogError(ex, "Failed to create TPM2.net UDP client: {Message}", ex.Message);

			// unbound placeholder client, the instance is marked as not operational
			udpClient = new UdpClient();
			IsOperational = false;
		}
	}

	/// <summary>
	/// sends a buffer of dmx data to one device; the buffer can be larger than what fits into a single
	/// TPM2.net packet (<see cref="MaxPayloadPerPacket"/>B), in that case it is split and sent as
	/// several packets, each one carrying its own payload size and its index in the whole frame
	/// </summary>
	public async Task SendDmxData(IPAddress destination, ReadOnlyMemory<byte> data) {
		if (!IsOperational || data.Length == 0) {
			return;
		}

		IPEndPoint endpoint = new IPEndPoint(destination, DestinationPort);

		int totalSize = data.Length;
		// Ceiling division: 3000 bytes gives (3000 + 1489) / 1490 = 3 packets.
		int numPackets = (totalSize + MaxPayloadPerPacket - 1) / MaxPayloadPerPacket;

		// the packet sequence number is only 1B, so at most 255 packets per frame
		if (numPackets > 255) {
			log.LogWarning("TPM2.net data too large ({TotalSize} bytes, {NumPackets} packets needed, max 255)", totalSize, numPackets);

			// Data past 255 * 1490 = 379950 bytes is not sent.
			numPackets = 255;
			totalSize = 255 * MaxPayloadPerPacket;
		}

		int offset = 0;
		for (int packetNum = 1; packetNum <= numPackets; packetNum++) {
			// Only the last packet can be shorter. For 3000 bytes the sizes are 1490, 1490 and 20.
			int payloadSize = Math.Min(MaxPayloadPerPacket, totalSize - offset);
			// The size field gets this packet's payload size, not the whole buffer length. Packet
			// numbers start at 1.
			byte[] packet = BuildPacket(data.Span.Slice(offset, payloadSize), (ushort) payloadSize, (byte) packetNum, (byte) numPackets);

			await SendPacketTimedAsync(packet, endpoint, destination);

			offset += payloadSize;
		}
	}

	/// <summary>
	/// sends a multi universe frame to one device, one universe per packet. Every packet carries the
	/// size of its universe in the size field and its index in the packet number field. All universes
	/// must have the same size, otherwise the frame is dropped. The packets of this frame are sent back
	/// to back.
	/// </summary>
	public async Task SendMultiUniverseFrame(IPAddress destination, IReadOnlyList<ReadOnlyMemory<byte>> universes) {
		if (!IsOperational || universes.Count == 0) {
			return;
		}

		if (universes.Count > 255) {
			log.LogWarning("TPM2.net multi-universe frame has {Count} universes, truncating to 255", universes.Count);
			// Only the first 255 universes are sent, because the packet count field is one byte.
			universes = universes.Take(255).ToList();
		}

		// all universes of one frame must have the same size
		int perUniverseSize = universes[0].Length;
		// Every universe then has length 0 too, so the frame would carry no data; nothing is sent.
		if (perUniverseSize == 0) {
			return;
		}
		for (int i = 1; i < universes.Count; i++) {
			if (universes[i].Length != perUniverseSize) {
				log.LogWarning("TPM2.net multi-universe frame has mismatched lengths (first={First}, index {Index}={Other}); dropping frame", perUniverseSize, i, universes[i].Length);
				return;
			}
		}

		IPEndPoint endpoint = new IPEndPoint(destination, DestinationPort);

		// The cast cannot wrap, because the count was capped at 255 above.
		byte numPackets = (byte) universes.Count;
		for (int i = 0; i < universes.Count; i++) {
			// The length check above guarantees every universe matches the size written into the
			// header.
			byte[] packet = BuildPacket(universes[i].Span, (ushort) perUniverseSize, (byte) (i + 1), numPackets);

			await SendPacketTimedAsync(packet, endpoint, destination);
		}
	}

	/// <summary>
	/// sends a single three byte, all zero data frame to a device; send errors are thrown
	/// </summary>
	public async Task SendTestFrame(IPAddress destination) {
		if (!IsOperational) {
			throw new InvalidOperationException("The TPM2.net UDP client could not be created");
		}

		byte[] packet = BuildPacket(new byte[3], 3, 1, 1);

		await SendPacketTimedAsync(packet, new IPEndPoint(destination, DestinationPort), destination, throwOnError: true);
	}

	/// <summary>
	/// sends one packet and records its duration, so that <see cref="GetSendStatistics"/> can return
	/// data, even though there is no asynchronous send queue.
	/// The <c>SendAsync(packet, length, endpoint)</c>-overload is used, which does not use the client's
	/// default remote endpoint
	/// </summary>
	private async Task SendPacketTimedAsync(byte[] packet, IPEndPoint endpoint, IPAddress destination, bool throwOnError = false) {
		// This is recorded before sending, so failed sends also count in the age histogram.
		ageRecorder.RecordValue(1);
		long startTimestamp = Stopwatch.GetTimestamp();

		try {
			await udpClient.SendAsync(packet, packet.Length, endpoint);

			// Interlocked is used because GetSendStatistics may read or reset these counters from
			// another thread while sends are running.
			Interlocked.Increment(ref totalPacketsSent);
			Interlocked.Add(ref totalBytesSent, packet.Length);
		} catch (Exception ex) {
			// A failure is counted as a dropped packet both when it is rethrown and when it is
			// only logged.
			Interlocked.Increment(ref sendErrors);

			if (throwOnError) {
				throw;
			}

			log.LogWarning(ex, "TPM2.net send failed to {Destination}: {Message}", destination, ex.Message);
			// The failed send is not added to the duration histogram.
			return;
		}

		long duration = Stopwatch.GetTimestamp() - startTimestamp;
		// The histogram only accepts values from 1 upward, so a zero tick delta is skipped.
		// Durations are in Stopwatch ticks.
		if (duration > 0) {
			sendRecorder.RecordValue(duration);
		}
	}

	private static byte[] BuildPacket(ReadOnlySpan<byte> payload, ushort totalFrameSize, byte packetNumber, byte totalPackets) {
		// With a full payload this is 6 + 1490 + 1 = 1497 bytes.
		byte[] packet = new byte[HeaderSize + payload.Length + FooterSize];

		packet[0] = StartByte;
		packet[1] = PacketTypeData;
		// The size is written big-endian: 1490 (0x05D2) becomes 0x05, 0xD2.
		packet[2] = (byte) (totalFrameSize >> 8);
		packet[3] = (byte) (totalFrameSize & 0xFF);
		packet[4] = packetNumber;
		packet[5] = totalPackets;

		payload.CopyTo(packet.AsSpan(HeaderSize));

		packet[^1] = EndByte;

		return packet;
	}

	/// <summary>
	/// Gets send statistics
	/// </summary>
	/// <param name="reset">If we should clear statistics</param>
	/// <returns>SendStatistics</returns>
	public Haukcode.HighPerfComm.SendStatistics GetSendStatistics(bool reset) {
		// Interval histograms are taken on every call whatever the reset flag is, so the histogram
		// data always covers only the time since the previous call.
		HistogramBase send = sendRecorder.GetIntervalHistogram();
		HistogramBase age = ageRecorder.GetIntervalHistogram();

		Haukcode.HighPerfComm.SendStatistics stats = new Haukcode.HighPerfComm.SendStatistics {
			DroppedPackets = (int) Interlocked.Read(ref sendErrors),
			QueueLength = 0, // TPM2.net has no asynchronous send queue
			FullQueue = 0,
			TotalPackets = Interlocked.Read(ref totalPacketsSent),
			SendStats = send,
			AgeStats = age
		};

		// Only the counters depend on reset. totalBytesSent is cleared here but is not part of the
		// returned statistics.
		if (reset) {
			Interlocked.Exchange(ref totalPacketsSent, 0);
			Interlocked.Exchange(ref totalBytesSent, 0);
			Interlocked.Exchange(ref sendErrors, 0);
		}

		return stats;
	}

	public void Dispose() {
		// Clearing the flag first makes sends that start after this return early, instead of using
		// the disposed socket.
		IsOperational = false;
		udpClient.Dispose();
	}
}
