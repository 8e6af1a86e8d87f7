namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Writes raw DMX data out for each added universe.
/// </summary>
public interface IStreamOutputProcessor
{
    /// <summary>
    /// True when data goes to a file rather than a stream.
    /// </summary>
    bool IsWritingToFile { get; }

    /// <summary>
    /// Informs the processor that a new universe has been enabled. Can be called multiple times to add additional universes.
    /// </summary>
    /// <param name="universeId"></param>
    void AddUniverse(int universeId);
    
    /// <summary>
    /// Informs the processor that no further data will be sent. (This does not cause the data to be written to file)
    /// </summary>
    /// <param name="universeId"></param>
    void CompleteUniverse(int universeId);

    /// <summary>
    /// Write  the data to file or stream (depending on implementations)
    /// </summary>
    /// <param name="dmxData"></param>
    void WriteDmxData(RawDmxData dmxData);
}
