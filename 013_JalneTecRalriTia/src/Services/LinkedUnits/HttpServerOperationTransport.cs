using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services.Generated;

namespace JalneTec.RalriTia.Services.LinkedUnits;

/// <summary>
/// Sends server operations to the Main Unit over HTTP, carrying the caller's audit information along.
/// </summary>
internal sealed class HttpServerOperationTransport : IServerOperationTransport
{
    private readonly LinkedUnitHttpClient client;
    private readonly ILocalOperations localOperations;

    public HttpServerOperationTransport(LinkedUnitHttpClient client, ILocalOperations localOperations)
    {
        this.client = client;
        this.localOperations = localOperations;
    }

    public async Task<TResult> Invoke<TResult>(ServerOperationEnvelope envelope)
    {
        // The operation is issued on behalf of the caller that reached this unit, so their audit
        // details travel with it.
        AuditInfo? audit = localOperations.CurrentAuditInfo;
        // Without a current caller the envelope keeps whatever audit fields it already carries.
        if (audit is not null)
        {
            envelope.UserId = audit.UserId;
            envelope.AuditSource = audit.Source;
            envelope.ClientIP = audit.ClientIP;
        }

        ServerOperationResult result = await client.InvokeOperationAsync(envelope);
        // A failed result becomes a ServerException carrying the remote error type and stack
        // trace; with no message one naming the operation is used.
        if (!result.Success)
            throw new ServerException(result.Error ?? "Remote operation '" + envelope.Operation + "' failed",
                result.ErrorType ?? string.Empty, result.StackTrace);

        // Data is converted to the caller's expected result type.
        return RemotingArg.Arg<TResult>(result.Data);
    }
}
