/*
 * Request for a named server operation with its arguments, plus optional user, audit source and
 * client IP. Both constructors leave Args non-null, replacing a null array with an empty one.
 */
using System;
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Models;

public sealed class ServerOperationEnvelope
{
    public ServerOperationEnvelope()
    {
        Operation = string.Empty;
        Args = Array.Empty<object>();
    }

    public ServerOperationEnvelope(string operation, params object[] args)
    {
        Operation = operation;
        Args = args ?? Array.Empty<object>();
    }

    public string Operation { get; set; }
    public object[] Args { get; set; }

    public int? UserId { get; set; }
    public AuditSources? AuditSource { get; set; }
    public string? ClientIP { get; set; }
}
