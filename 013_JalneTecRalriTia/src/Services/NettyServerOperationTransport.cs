using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services.Generated;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// <see cref="IServerOperationTransport"/> routing the consolidated catalog over the Netty
/// remote-control channel: stamps session context, sends a <see cref="ServerOperationEnvelope"/>
/// via <see cref="RemoteClient.SendAndWaitForReply"/>, and unwraps the
/// <see cref="ServerOperationResult"/>.
/// </summary>
internal sealed class NettyServerOperationTransport(RemoteClient remoteClient, ILocalOperations localOperations) : IServerOperationTransport
{
	/// <summary>
	/// Replies slower than this surface as TimeoutException from SendAndWaitForReply.
	/// </summary>
	private static readonly TimeSpan CallTimeout = TimeSpan.FromSeconds(3);

	public async Task<TResult> Invoke<TResult>(ServerOperationEnvelope envelope)
	{
		// Stamp the session's user + audit attribution so the server attributes writes correctly.
		var auditInfo = localOperations.CurrentAuditInfo;
		// Without audit info the envelope keeps the values it already carries. The server applies
		// them only when AuditSource is set.
		if (auditInfo is not null)
		{
			envelope.UserId = auditInfo.UserId;
			envelope.AuditSource = auditInfo.Source;
			envelope.ClientIP = auditInfo.ClientIP;
		}

		var reply = await remoteClient.SendAndWaitForReply(envelope, CallTimeout);
		// Failures outside the operation dispatch come back as ErrorResponse on the same id, so
		// they land here rather than as ServerException.
		if (reply is not ServerOperationResult result)
			throw new InvalidOperationException($"Remote operation '{envelope.Operation}' returned unexpected response type {reply?.GetType().Name ?? "<null>"}");

		if (!result.Success)
			throw new ServerException(result.Error ?? $"Remote operation '{envelope.Operation}' failed", result.ErrorType ?? string.Empty, result.StackTrace);

		return RemotingArg.Arg<TResult>(result.Data);
	}
}
