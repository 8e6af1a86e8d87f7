using System;
using System.Net;
using System.Text;
using Microsoft.Extensions.Logging;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Reads a DMXking Ethernet device's per-port configuration over Art-Net
/// vendor opcodes. We use IOutputManager.ArtNetVendorRequestAsync
/// for send + receive-with-timeout.
/// </summary>
public class DmxKingApiClient
{
	private const int ArtNetPort = 6454;

	/// <summary>Art-Net Id string, always exactly 8 bytes: "Art-Net\0".</summary>
	private static readonly byte[] ArtNetId = Encoding.ASCII.GetBytes("Art-Net\0");

	/// <summary>
	/// Vendor opcodes; the request and reply codes differ, and the reply code is checked during
	/// parsing.
	/// </summary>
	private const ushort OpReqPortConfig = 0xFAF0;
	private const ushort OpReplyPortConfig = 0xFBF0;

	private static readonly TimeSpan ReceiveTimeout = TimeSpan.FromSeconds(2);

	/// <summary>Size of the request packet and offset of the MAC address in it.</summary>
	private const int ReqTotalSize = 286;
	/// <summary>
	/// The device MAC sits at offset 30 in both request and reply; the reply check reads the same
	/// bytes.
	/// </summary>
	private const int ReqOffMacAddress = 30;

	/// <summary>Byte offsets into the reply.</summary>
	private const int OffOutputType = 0x5E;
	private const int OffLengthPixels = 0x6E;
	private const int OffColorOrder = 0x9E;
	private const int OffStartUniverse = 0xAE;
	private const int ArrayCount = 16;
	/// <summary>
	/// 0xAE + 16 * 2 = 206 bytes, enough to cover the last 16-bit start-universe entry.
	/// </summary>
	private const int MinReplyLen = OffStartUniverse + ArrayCount * 2;

	private readonly ILogger<DmxKingApiClient> log;
	private readonly IOutputManager outputManager;

	public DmxKingApiClient(ILogger<DmxKingApiClient> log, IOutputManager outputManager)
	{
		this.log = log;
		this.outputManager = outputManager;
	}

	public bool IsImplemented => true;

	/// <summary>
	/// Reads the DMXking per-port configuration. Returns null when the
	/// device doesn't answer or the reply doesn't match.
	/// </summary>
	public async Task<DmxKingPortConfig?> ReadConfigAsync(IPAddress address,
		byte[] macAddress, CancellationToken cancellationToken = default)
	{
		// A missing or wrong-length MAC returns null before any packet is sent.
		if (macAddress == null || macAddress.Length != 6)
			return null;

		try
		{
			var request = BuildRequest(macAddress);
			var reply = await this.outputManager.ArtNetVendorRequestAsync(address,
				OpReqPortConfig, request[12..], OpReplyPortConfig, ReceiveTimeout, cancellationToken);
			if (reply == null)
			{
				this.log.LogDebug("DMXking config read timed out for {IP}", address);
				return null;
			}

			var parsed = TryParseReply(reply, macAddress);
			if (parsed == null)
				this.log.LogDebug("DMXking config reply from {IP} did not match (opcode/MAC/length)", address);
			return parsed;
		}
		catch (Exception e)
		{
			// All failures, including cancellation, become null so the caller falls back to the
			// skeleton ports instead of throwing.
			this.log.LogDebug(e, "DMXking config read failed for {IP}: {Message}", address, e.Message);
			return null;
		}
	}

	private static byte[] BuildRequest(byte[] mac)
	{
		var b = new byte[ReqTotalSize];
		Array.Copy(ArtNetId, 0, b, 0, 8);
		// The Art-Net opcode is little-endian: low byte first.
		b[8] = (byte)(OpReqPortConfig & 0xFF);
		b[9] = (byte)(OpReqPortConfig >> 8);
		b[10] = 0;
		b[11] = 14; // ProtVer = 0x0E
		Array.Copy(mac, 0, b, ReqOffMacAddress, 6);
		return b;
	}

	private DmxKingPortConfig? TryParseReply(byte[] b, byte[] expectedMac)
	{
		if (b.Length < MinReplyLen)
			return null;

		// Per-port length and universe fields are big-endian, unlike the opcode.
		int Be16(int off) => (b[off] << 8) | b[off + 1];

		for (var i = 0; i < 8; i++)
			if (b[i] != ArtNetId[i]) return null;
		// The opcode is reassembled little-endian to match BuildRequest.
		if ((ushort)(b[8] | (b[9] << 8)) != OpReplyPortConfig)
			return null;
		// bytes 30-35: MacAddr should echo the device's own MAC from discovery
		for (var i = 0; i < 6; i++)
			if (b[ReqOffMacAddress + i] != expectedMac[i]) return null;

		var c = new DmxKingPortConfig();
		for (var i = 0; i < ArrayCount; i++)
		{
			c.OutputType[i] = b[OffOutputType + i];
			c.ColorOrder[i] = b[OffColorOrder + i];
			c.LengthPixels[i] = Be16(OffLengthPixels + i * 2);
			c.StartUniverseWire[i] = Be16(OffStartUniverse + i * 2);
		}
		return c;
	}
}

/// <summary>
/// Decoded DMXking Art-Net config reply: the per-port array fields.
/// </summary>
public class DmxKingPortConfig
{
	public byte[] OutputType { get; } = new byte[16];
	public int[] LengthPixels { get; } = new int[16];
	public byte[] ColorOrder { get; } = new byte[16];
	/// <summary>
	/// 0-based as sent on the wire; the provider adds 1 before comparing with bindings.
	/// </summary>
	public int[] StartUniverseWire { get; } = new int[16]; // 0-based
}
