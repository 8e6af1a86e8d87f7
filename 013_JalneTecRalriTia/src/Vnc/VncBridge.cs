/*
 * Relays an RFB (VNC) session between a browser WebSocket and a TCP server. RunAsync first
 * connects, then logs in to the server itself with Apple DH using supplied credentials, and then
 * plays the server side of the handshake toward the browser, offering only security type None or
 * sending the login failure reason. The steps must run in that order: login, then greeting, then a
 * flush of leftover browser bytes, then two concurrent pumps. The receive buffer and its start and
 * end indexes carry handshake leftovers into the relay, and the byte counters are updated with
 * Interlocked because both pumps touch them at once.
 */
using System.Buffers;
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Vnc;

/// <summary>
/// Binds a <see cref="WebSocket"/> to a local RFB server, relaying bytes between them verbatim once
/// logged in.
/// </summary>
public sealed class VncBridge
{
	/// <summary>
	/// RFB security type numbers: 1 is None, offered to the browser, and 30 is Apple DH, required
	/// of the server.
	/// </summary>
	public const byte SecurityTypeNone = 1;
	public const byte SecurityTypeAppleDh = 30;

	/// <summary>
	/// Size of the handshake receive buffer and of each pooled pump buffer.
	/// </summary>
	private const int BufferSize = 16 * 1024;
	private const int VersionLength = 12;
	/// <summary>
	/// Two 64-byte slots, username then password, which is eight AES blocks.
	/// </summary>
	private const int AppleDhCredentialsLength = 128;

	/// <summary>
	/// Exactly VersionLength (12) bytes, sent to both the server and the browser.
	/// </summary>
	private static readonly byte[] Version38 = Encoding.ASCII.GetBytes("RFB 003.008\n");
	private static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(5);
	private static readonly TimeSpan DefaultHandshakeTimeout = TimeSpan.FromSeconds(30);

	private readonly WebSocket webSocket;
	private readonly ILogger log;
	/// <summary>
	/// Used only while reading the browser's handshake; bytes left in it are passed to the server
	/// before the pumps start.
	/// </summary>
	private readonly byte[] receiveBuffer = new byte[BufferSize];
	private readonly TimeSpan handshakeTimeout;

	// Client bytes that arrived in the same WebSocket frame as the tail of the login messages.
	private int receivedStart;
	/// <summary>
	/// The buffer is empty when receivedStart equals receivedEnd.
	/// </summary>
	private int receivedEnd;

	/// <summary>
	/// Include the handshake bytes sent to the browser and any flushed leftovers, not just relayed
	/// traffic.
	/// </summary>
	private long bytesToServer;
	private long bytesToClient;

	public VncBridge(WebSocket webSocket, ILogger log, TimeSpan? handshakeTimeout = null)
	{
		this.webSocket = webSocket;
		this.log = log;
		this.handshakeTimeout = handshakeTimeout ?? DefaultHandshakeTimeout;
	}

	public long BytesToServer => Interlocked.Read(ref bytesToServer);
	public long BytesToClient => Interlocked.Read(ref bytesToClient);

	/// <summary>
	/// Connects to the server, negotiates Apple DH, and relays until either side goes away. Nothing is
	/// sent to a pending WebSocket before the login succeeds, so a refused login is reported as a
	/// protocol close rather than a broken binary stream.
	/// </summary>
	public async Task RunAsync(string host, int port, string username, string password, CancellationToken cancellationToken)
	{
		// Disables Nagle batching so small input and update messages are sent without delay.
		using var tcp = new TcpClient { NoDelay = true };

		try
		{
			// The connect is abandoned when either the caller cancels or the 5-second connect
			// timeout expires.
			using var connectCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
			connectCts.CancelAfter(ConnectTimeout);
			await tcp.ConnectAsync(host, port, connectCts.Token);
		}
		catch (Exception ex) when (ex is SocketException or OperationCanceledException)
		{
			log.LogDebug(ex, "VNC bridge could not reach the VNC server at {Host}:{Port}", host, port);
			// Nothing has been sent to the browser yet, so the close status alone tells it the
			// server was unreachable.
			await CloseWebSocketAsync(WebSocketCloseStatus.EndpointUnavailable, "VNC server unavailable");
			return;
		}

		var stream = tcp.GetStream();

		try
		{
			// One timeout covers both the server login and the browser greeting.
			using var handshakeCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
			handshakeCts.CancelAfter(handshakeTimeout);

			var failure = await LoginToServerAsync(stream, username, password, handshakeCts.Token);
			// Runs even when login failed, so the browser gets the version and an RFB failure
			// reason before the PolicyViolation close.
			await GreetClientAsync(failure, handshakeCts.Token);

			if (failure is not null)
			{
				log.LogDebug("VNC bridge login to {Host}:{Port} failed: {Reason}", host, port, failure);
				await CloseWebSocketAsync(WebSocketCloseStatus.PolicyViolation, "VNC login failed");
				return;
			}
		}
		catch (Exception ex) when (ex is OperationCanceledException or IOException or WebSocketException or InvalidDataException)
		{
			log.LogDebug(ex, "VNC bridge handshake did not complete: {Message}", ex.Message);
			await CloseWebSocketAsync(WebSocketCloseStatus.ProtocolError, "VNC handshake failed");
			return;
		}

		// A separate source lets the relay stop the other pump without cancelling the caller's
		// token.
		using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

		try
		{
			// Must finish before the pumps start, so bytes that arrived during the handshake reach
			// the server before anything received later.
			await FlushReceivedToServerAsync(stream, cts.Token);

			var toServer = PumpToServerAsync(stream, cts.Token);
			var toClient = PumpToClientAsync(stream, cts.Token);

			var finished = await Task.WhenAny(toServer, toClient);

			// The server closed TCP: start the WebSocket close and allow up to 2 seconds for the
			// browser's Close, which ends the toServer loop on its own.
			if (finished == toClient)
			{
				await CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "VNC session ended");
				await Task.WhenAny(toServer, Task.Delay(TimeSpan.FromSeconds(2), CancellationToken.None));
			}

			await cts.CancelAsync();

			// The empty continuation lets this wait for both pumps without rethrowing their
			// cancellation or I/O exceptions.
			await Task.WhenAll(toServer, toClient).ContinueWith(_ => { }, TaskScheduler.Default);
		}
		catch (Exception ex) when (ex is OperationCanceledException or IOException or WebSocketException)
		{
			log.LogDebug(ex, "VNC bridge relay ended with an error");
		}

		// Acts only if the socket is still Open or CloseReceived; after CloseOutputAsync it is in
		// CloseSent and this does nothing.
		await CloseWebSocketAsync(WebSocketCloseStatus.NormalClosure, "VNC session ended");
	}

	/// <summary>
	/// Completes the login as the client would normally do, reading the server's version and
	/// security lists and answering the Apple DH challenge with the stored account credentials.
	/// Returns null on success or the server's explanation when login is refused.
	/// </summary>
	private async Task<string?> LoginToServerAsync(NetworkStream stream, string username, string password, CancellationToken cancellationToken)
	{
		var serverVersion = new byte[VersionLength];
		await stream.ReadExactlyAsync(serverVersion, cancellationToken);

		// Only major 3 with minor 8 or above passes, e.g. "RFB 003.008\n" parses to 3 and 8, while
		// 003.003 is refused.
		if (!TryParseVersion(serverVersion, out var major, out var minor) || major != 3 || minor < 8)
		{
			return $"Unsupported VNC server version '{Encoding.ASCII.GetString(serverVersion).Trim()}'";
		}

		await stream.WriteAsync(Version38, cancellationToken);

		var typeCount = new byte[1];
		await stream.ReadExactlyAsync(typeCount, cancellationToken);

		// A zero count means the server rejected the connection, and a length-prefixed reason
		// follows.
		if (typeCount[0] == 0)
		{
			return await ReadReasonAsync(stream, cancellationToken);
		}

		var offered = new byte[typeCount[0]];
		await stream.ReadExactlyAsync(offered, cancellationToken);

		if (!offered.Contains(SecurityTypeAppleDh))
		{
			return $"The VNC server does not offer Apple DH login (offers {string.Join(",", offered)})";
		}

		await stream.WriteAsync(new[] { SecurityTypeAppleDh }, cancellationToken);

		// The first two bytes are the generator and the next two are the big-endian key length;
		// the prime and the server public key follow, keyLength bytes each.
		var challenge = new byte[4];
		await stream.ReadExactlyAsync(challenge, cancellationToken);

		var keyLength = BinaryPrimitives.ReadUInt16BigEndian(challenge.AsSpan(2));
		// For example, keyLength 256 reads 512 bytes here and is logged as 2048-bit.
		var keys = new byte[keyLength * 2];
		await stream.ReadExactlyAsync(keys, cancellationToken);

		var response = BuildAppleDhResponse(
			challenge.AsSpan(0, 2),
			keys.AsSpan(0, keyLength),
			keys.AsSpan(keyLength),
			username,
			password);

		await stream.WriteAsync(response, cancellationToken);

		var result = new byte[4];
		await stream.ReadExactlyAsync(result, cancellationToken);

		// The SecurityResult word is 0 on success; otherwise a reason string follows.
		if (BinaryPrimitives.ReadUInt32BigEndian(result) != 0)
		{
			var reason = await ReadReasonAsync(stream, cancellationToken);
			return $"VNC login was refused: {reason}";
		}

		log.LogDebug("VNC bridge logged in to the VNC server as {Username} (Apple DH, {Bits}-bit)", username, keyLength * 8);

		return null;
	}

	/// <summary>
	/// Simulates the RFB security exchange expected of the browser. The client still sees the real
	/// desktop's geometry and pixel format, because those messages flow through untouched.
	/// </summary>
	private async Task GreetClientAsync(string? failure, CancellationToken cancellationToken)
	{
		await SendToClientAsync(Version38, cancellationToken);

		var clientVersion = await ReceiveFromClientAsync(VersionLength, cancellationToken);

		// Any well-formed version is accepted from the browser, unlike the server, and the framing
		// below follows it.
		if (!TryParseVersion(clientVersion, out var major, out var minor))
		{
			throw new InvalidDataException($"Unexpected client protocol version '{Encoding.ASCII.GetString(clientVersion).Trim()}'");
		}

		var modern = HasSecurityTypeList(major, minor);

		if (failure is not null)
		{
			var reason = Encoding.UTF8.GetBytes(failure);
			// A zero security-type count (one byte, 3.7 and later) or a zero type word (four
			// bytes, 3.3) comes from the array's default zeros, followed by the length and the
			// text; for example, the one-byte reason "x" in the modern framing gives 00, 00 00 00
			// 01, 'x'.
			var message = new byte[(modern ? 1 : 4) + 4 + reason.Length];

			BinaryPrimitives.WriteUInt32BigEndian(message.AsSpan(modern ? 1 : 4), (uint) reason.Length);
			reason.CopyTo(message, message.Length - reason.Length);

			await SendToClientAsync(message, cancellationToken);
			return;
		}

		// Under 3.3 the server picks the type and sends it as a 32-bit word.
		if (!modern)
		{
			var selected = new byte[4];
			BinaryPrimitives.WriteUInt32BigEndian(selected, SecurityTypeNone);
			await SendToClientAsync(selected, cancellationToken);
			return;
		}

		// A one-entry list containing only None.
		await SendToClientAsync(new byte[] { 1, SecurityTypeNone }, cancellationToken);

		var choice = await ReceiveFromClientAsync(1, cancellationToken);

		if (choice[0] != SecurityTypeNone)
		{
			throw new InvalidDataException($"Client chose security type {choice[0]}, which was not offered");
		}

		// For None, the SecurityResult is sent only from 3.8 on; a 3.7 browser goes straight to
		// ClientInit.
		if (minor >= 8 || major > 3)
		{
			// Four zero bytes mean OK.
			await SendToClientAsync(new byte[4], cancellationToken);
		}
	}

	private static async Task<string> ReadReasonAsync(NetworkStream stream, CancellationToken cancellationToken)
	{
		var length = new byte[4];
		await stream.ReadExactlyAsync(length, cancellationToken);

		// The length is capped at 1024, so at most that many reason bytes are read.
		var count = (int) Math.Min(BinaryPrimitives.ReadUInt32BigEndian(length), 1024u);
		var reason = new byte[count];
		await stream.ReadExactlyAsync(reason, cancellationToken);

		return Encoding.UTF8.GetString(reason);
	}

	private async Task<byte[]> ReceiveFromClientAsync(int count, CancellationToken cancellationToken)
	{
		var data = new byte[count];
		var filled = 0;

		while (filled < count)
		{
			// The WebSocket is read only when the buffer is empty; one frame may cover several
			// handshake fields or spill into later client messages.
			if (receivedStart == receivedEnd)
			{
				var result = await webSocket.ReceiveAsync(receiveBuffer.AsMemory(), cancellationToken);

				if (result.MessageType == WebSocketMessageType.Close)
				{
					throw new EndOfStreamException("The browser closed the connection during the handshake");
				}

				receivedStart = 0;
				// Frames are treated as a plain byte stream, and message boundaries are ignored.
				receivedEnd = result.Count;
			}

			var take = Math.Min(count - filled, receivedEnd - receivedStart);
			receiveBuffer.AsSpan(receivedStart, take).CopyTo(data.AsSpan(filled));
			receivedStart += take;
			filled += take;
		}

		return data;
	}

	/// <summary>
	/// Client messages can arrive in the same WebSocket frame that completes login. Those bytes
	/// are already sitting in the receive buffer, so they are relayed before the pump loop starts.
	/// </summary>
	private async Task FlushReceivedToServerAsync(NetworkStream stream, CancellationToken cancellationToken)
	{
		var pending = receivedEnd - receivedStart;

		if (pending == 0)
		{
			return;
		}

		await stream.WriteAsync(receiveBuffer.AsMemory(receivedStart, pending), cancellationToken);
		Interlocked.Add(ref bytesToServer, pending);
		// Marks the buffer empty, so the flush runs only once.
		receivedStart = receivedEnd = 0;
	}

	private async Task PumpToServerAsync(NetworkStream stream, CancellationToken cancellationToken)
	{
		var buffer = ArrayPool<byte>.Shared.Rent(BufferSize);

		try
		{
			while (!cancellationToken.IsCancellationRequested)
			{
				// Each received fragment is written to the server as it arrives, with no
				// reassembly into whole messages.
				var result = await webSocket.ReceiveAsync(buffer.AsMemory(0, BufferSize), cancellationToken);

				if (result.MessageType == WebSocketMessageType.Close)
				{
					break;
				}

				await stream.WriteAsync(buffer.AsMemory(0, result.Count), cancellationToken);
				Interlocked.Add(ref bytesToServer, result.Count);
			}
		}
		finally
		{
			ArrayPool<byte>.Shared.Return(buffer);
		}
	}

	private async Task PumpToClientAsync(NetworkStream stream, CancellationToken cancellationToken)
	{
		var buffer = ArrayPool<byte>.Shared.Rent(BufferSize);

		try
		{
			while (!cancellationToken.IsCancellationRequested)
			{
				// A zero-byte read means the server closed its side.
				var read = await stream.ReadAsync(buffer.AsMemory(0, BufferSize), cancellationToken);

				if (read == 0)
				{
					break;
				}

				// Each TCP read becomes one complete binary WebSocket message.
				await SendToClientAsync(buffer.AsMemory(0, read), cancellationToken);
			}
		}
		finally
		{
			ArrayPool<byte>.Shared.Return(buffer);
		}
	}

	private async Task SendToClientAsync(ReadOnlyMemory<byte> data, CancellationToken cancellationToken)
	{
		await webSocket.SendAsync(data, WebSocketMessageType.Binary, true, cancellationToken);
		Interlocked.Add(ref bytesToClient, data.Length);
	}

	/// <summary>Starts the WebSocket close handshake without waiting for the browser's reply.</summary>
	private async Task CloseOutputAsync(WebSocketCloseStatus status, string description)
	{
		// Only an Open socket can start the close handshake; the send is capped at 2 seconds.
		if (webSocket.State != WebSocketState.Open)
		{
			return;
		}

		try
		{
			using var closeCts = new CancellationTokenSource(TimeSpan.FromSeconds(2));
			await webSocket.CloseOutputAsync(status, description, closeCts.Token);
		}
		catch (Exception ex) when (ex is WebSocketException or OperationCanceledException)
		{
			log.LogDebug(ex, "VNC bridge could not start the WebSocket close handshake");
		}
	}

	private async Task CloseWebSocketAsync(WebSocketCloseStatus status, string description)
	{
		// In any other state (CloseSent, Closed, Aborted and so on) nothing is sent.
		switch (webSocket.State)
		{
			case WebSocketState.Open:
			case WebSocketState.CloseReceived:
				try
				{
					using var closeCts = new CancellationTokenSource(TimeSpan.FromSeconds(2));
					await webSocket.CloseAsync(status, description, closeCts.Token);
				}
				catch (Exception ex) when (ex is WebSocketException or OperationCanceledException)
				{
					log.LogDebug(ex, "VNC bridge could not close the WebSocket cleanly");
				}
				break;
		}
	}

	/// <summary>
	/// Encrypts the VNC username and password with the Apple DH key schedule and appends a random
	/// client public key, producing the response the server checks.
	/// </summary>
	public static byte[] BuildAppleDhResponse(ReadOnlySpan<byte> generator, ReadOnlySpan<byte> prime, ReadOnlySpan<byte> serverPublicKey, string username, string password)
	{
		// All Diffie-Hellman values are padded to the prime's byte length.
		var length = prime.Length;

		var g = new BigInteger(generator, isUnsigned: true, isBigEndian: true);
		var p = new BigInteger(prime, isUnsigned: true, isBigEndian: true);
		var serverKey = new BigInteger(serverPublicKey, isUnsigned: true, isBigEndian: true);

		// The private exponent is a random number the same byte length as the prime; the public
		// key is g^x mod p and the shared secret is serverKey^x mod p.
		var privateKey = new BigInteger(RandomNumberGenerator.GetBytes(length), isUnsigned: true, isBigEndian: true);
		var publicKey = ToFixedLength(BigInteger.ModPow(g, privateKey, p), length);
		var shared = ToFixedLength(BigInteger.ModPow(serverKey, privateKey, p), length);

		// Starts with random bytes, so the part of each slot after its NUL terminator stays
		// random.
		var credentials = RandomNumberGenerator.GetBytes(AppleDhCredentialsLength);
		WriteCredential(credentials.AsSpan(0, 64), username);
		WriteCredential(credentials.AsSpan(64, 64), password);

		using var aes = Aes.Create();
		// MD5 gives 16 bytes, so the cipher is AES-128 keyed from the padded shared secret.
		aes.Key = MD5.HashData(shared);

		// 128 bytes is eight whole blocks, so no padding is needed.
		var encrypted = aes.EncryptEcb(credentials, PaddingMode.None);
		// For a 256-byte prime, the response is 128 + 256 = 384 bytes.
		var response = new byte[AppleDhCredentialsLength + length];

		encrypted.CopyTo(response, 0);
		publicKey.CopyTo(response, AppleDhCredentialsLength);

		return response;
	}

	/// <summary>Copies a credential into a 64-byte slot NUL terminated, truncated to 63 bytes.</summary>
	private static void WriteCredential(Span<byte> half, string value)
	{
		var bytes = Encoding.UTF8.GetBytes(value);
		// A 70-byte value keeps 63 bytes, and index 63 gets the NUL.
		var count = Math.Min(bytes.Length, half.Length - 1);

		bytes.AsSpan(0, count).CopyTo(half);
		half[count] = 0;
	}

	private static byte[] ToFixedLength(BigInteger value, int length)
	{
		var bytes = value.ToByteArray(isUnsigned: true, isBigEndian: true);

		if (bytes.Length == length)
		{
			return bytes;
		}

		// Left-pads with zeros; for example, a 255-byte result for a 256-byte prime gains one
		// leading zero byte.
		var fixedLength = new byte[length];
		bytes.CopyTo(fixedLength, length - bytes.Length);
		return fixedLength;
	}

	public static bool TryParseVersion(ReadOnlySpan<byte> message, out int major, out int minor)
	{
		major = 0;
		minor = 0;

		// Checks the fixed layout "RFB xxx.yyy\n": 'R', 'F', 'B', a space, a dot at index 7 and a
		// newline at index 11.
		if (message.Length != VersionLength ||
		    message[0] != (byte) 'R' || message[1] != (byte) 'F' || message[2] != (byte) 'B' || message[3] != (byte) ' ' ||
		    message[7] != (byte) '.' || message[11] != (byte) '\n')
		{
			return false;
		}

		// Each number is exactly three ASCII digits at indexes 4 to 6 and 8 to 10.
		return TryParseDigits(message.Slice(4, 3), out major) && TryParseDigits(message.Slice(8, 3), out minor);
	}

	/// <summary>RFB 3.7 and later negotiate security types; 3.3 servers decide for themselves.</summary>
	public static bool HasSecurityTypeList(int major, int minor)
	{
		return major > 3 || (major == 3 && minor >= 7);
	}

	private static bool TryParseDigits(ReadOnlySpan<byte> digits, out int value)
	{
		value = 0;

		foreach (var digit in digits)
		{
			if (digit is < (byte) '0' or > (byte) '9')
			{
				return false;
			}

			// For example, "008" gives 0, then 0, then 8.
			value = (value * 10) + (digit - (byte) '0');
		}

		return true;
	}
}
