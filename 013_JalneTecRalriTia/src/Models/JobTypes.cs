namespace JalneTec.RalriTia.Models;

/// <summary>Kinds of background job.</summary>
public enum JobTypes
{
    CloudRestore,
}

/// <summary>Status of a background job.</summary>
public enum BackgroundJobStatuses
{
    Running,
    Completed,
    Cancelled,
    Error,
}
