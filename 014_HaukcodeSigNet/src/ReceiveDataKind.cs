namespace Haukcode.SigNet;

/// <summary>The kind of data carried by a received packet.</summary>
public enum ReceiveDataKind
{
    /// <summary>DMX level data.</summary>
    Levels = 0,

    /// <summary>DMX data: the levels.</summary>
    Data = Levels,

    /// <summary>Synchronisation data.</summary>
    Sync,
}
