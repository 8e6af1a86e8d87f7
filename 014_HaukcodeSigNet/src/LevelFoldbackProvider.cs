namespace Haukcode.SigNet;

/// <summary>
/// Supplies the levels for an endpoint and universe into
/// <paramref name="levels"/> and returns a count.
/// </summary>
public delegate int LevelFoldbackProvider(ushort endpoint, ushort universe, Span<byte> levels);
