/*
 * Tracks incoming DMX packets per universe and, when a file writer is set, also passes each packet
 * to that writer. WriteDmxData is the main entry: it first calls AddData, which counts the packet,
 * assigns CosmosId and publishes it on ReceivedData, and then stores a copy of the channel bytes
 * under lockObject. A long-running background loop started by the constructor pushes the received
 * count to Progress every 150 ms. While a writer is set, the loop also logs throughput until
 * Dispose signals cancelRequested. GetSnapshotData turns universe data into per-Cosmos-universe
 * channel arrays.
 */
using System.Diagnostics;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Microsoft.Extensions.Logging;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio;

/// <summary>
/// Main entry class, representing an output processor.
/// Receives DMX data, keeps the current universe data and optionally saves it to PCapng files.
/// </summary>
public class OutputProcessor : IOutputProcessor, IStreamOutputProcessor, IDisposable
{
  public OutputProcessor(ILoggerFactory loggerFactory, IDictionary<int, int> universeToCosmosMapping)
  {
    log = loggerFactory.CreateLogger<OutputProcessor>();
    this.universeToCosmosMapping = universeToCosmosMapping;
    scratchOutputPacket = new DmxDataOutputPacket { Content = scratchOutputFrame };

    // The stopwatch is not started here, so ElapsedMilliseconds stays 0 and nothing is logged
    // until StartRecord or ResetCounters restarts it.
    Task.Factory.StartNew(() =>
    {
      while (true)
      {
        if (cancelRequested.WaitOne(150))
          break; // Task cancelled.

        progressSubject.OnNext(samplesReceived);

        if (lastSampleLogging.ElapsedMilliseconds >= reportingIntervalMS)
        {
          if (dataWriter != null)
          {
            lastSampleLogging.Restart();

            // The comparison uses the value before the increment, so the 602nd report switches
            // logging to once per minute; at one-second intervals that is roughly ten minutes in.
            if (reportingCount++ > 600)
              reportingIntervalMS = 60000;

            ReceiveStatistics? stats = GetStatistics?.Invoke();

            if(stats is not null)
              log.LogTrace("Received {ReceivedCount:N0}, written {WrittenCount:N0} samples, {SeqErr} seq.errors   Queue1: {ObjectsInQueue1}  Queue2: {ObjectsInQueue2}", samplesReceived, samplesWritten, stats.SequenceErrors, stats.ObjectsInQueue1, stats.ObjectsInQueue2);
            else
              log.LogTrace("Received {ReceivedCount:N0}, written {WrittenCount:N0} samples", samplesReceived, samplesWritten);
          }
        }
      }
    }, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
  }

  /// <summary>
  /// Returns a snapshot of the current data as an IDictionary of universe ID (int) to byte[512] data
  /// </summary>
  /// <param name="data"></param>
  /// <returns>Current data dictionary as outputted</returns>
  public IDictionary<int, byte[]> GetSnapshotData(IDictionary<int, IOutputProcessor.UniverseInfo> data)
  {
    var timestamp = DateTime.UtcNow;
    var snapshotData = new Dictionary<int, byte[]>();

    foreach (var kvp in data)
    {
      // Entries older than 5000 ms or without data are dropped. With a null mapping the comparison
      // with true fails, so every universe is skipped.
      if ((timestamp - kvp.Value.Timestamp).TotalMilliseconds <= 5000 && kvp.Value.Data != null)
      {
        if (universeToCosmosMapping?.TryGetValue(kvp.Key, out int cosmosUniverseId) == true)
        {
          const int NumChannels = 512;
          var outputData = kvp.Value.Data;
          // Data is cut to 512 channels; shorter arrays keep their own length.
          int outputLength = Math.Min(NumChannels, outputData.Length);

          // Several source universes can map to the same Cosmos universe; they are merged channel
          // by channel, keeping the highest value. Example: universes 1 and 2 both map to 10 and
          // channel 0 holds 40 and 200, so the snapshot has 200. A later, longer source grows the
          // array first.
          if (snapshotData.TryGetValue(cosmosUniverseId, out byte[]? currentValue))
          {
            if(currentValue.Length < outputLength)
            {
              Array.Resize(ref currentValue, outputLength);
              snapshotData[cosmosUniverseId] = currentValue;
            }

            for (int i = 0; i < outputLength; i++)
            {
              if (outputData[i] > currentValue[i])
                currentValue[i] = outputData[i];
            }
          }
          else
          {
            var newValue = new byte[outputLength];
            Array.Copy(outputData, newValue, newValue.Length);
            snapshotData.Add(cosmosUniverseId, newValue);
          }
        }
      }
    }

    return snapshotData;
  }

  public void WriteDmxData(RawDmxData dmxData)
  {
    AddData(dmxData);

    // The writer is read once into a local, so a DataWriter swap during this call cannot give
    // mixed writers for the same packet.
    var fileOutputTask = dataWriter;

    // A null DataOwner marks a sync packet. It carries no channel data and does not touch
    // universeData.
    if (dmxData.DataOwner is null)
    {
      // This is a sync/cue packet.
      if (fileOutputTask is not null)
        fileOutputTask.Output(DmxDataOutputPacket.CreateSync(0, dmxData.TimestampMS, dmxData.Sequence, dmxData.SyncAddress, dmxData.Destination?.Address, dmxData.Source, dmxData.AcnSourceId));

      if (fileOutputTask is not null)
        samplesWritten++;
    }
    else
    {
      IOutputProcessor.UniverseInfo? universeData;

      lock (lockObject)
      {
        var length = dmxData.DataOwner.Memory.Length;

        // Creating the entry and resizing its buffer happen under the lock so they cannot
        // interleave with GetCurrentUniverseData's copy. The byte copy itself runs after the lock
        // is released.
        if (!this.universeData.TryGetValue(dmxData.UniverseId, out universeData) || universeData is null)
        {
          universeData = new IOutputProcessor.UniverseInfo
          {
            Data = new byte[length],
          };
          this.universeData.Add(dmxData.UniverseId, universeData);
        }

        if (universeData.Data.Length != length)
          universeData.Data = new byte[length];
      }

      // Ok, set the data
      dmxData.DataOwner.Memory.CopyTo(universeData.Data);

      if (fileOutputTask is not null)
      {
        var span = dmxData.DataOwner.Memory;

        // The scratch frame and packet are reused for every packet and only reallocated when the
        // payload length changes.
        if (scratchOutputFrame.Data.Length != span.Length)
          scratchOutputFrame.Data = new byte[span.Length];

        span.CopyTo(scratchOutputFrame.Data);
        // Files are written with the mapped Cosmos ID that AddData set, not with the incoming
        // universe ID.
        scratchOutputFrame.UniverseId = dmxData.CosmosId;
        scratchOutputFrame.SyncAddress = dmxData.SyncAddress;
        scratchOutputFrame.Destination = dmxData.Destination?.Address;
        scratchOutputFrame.Sequence = dmxData.Sequence;
        scratchOutputFrame.Priority = 100;
        scratchOutputFrame.SourceAddress = dmxData.Source;
        scratchOutputFrame.AcnSourceId = dmxData.AcnSourceId;
        scratchOutputFrame.AcnSourceName = dmxData.SourceName;
        scratchOutputPacket.FilePosition = 0;
        scratchOutputPacket.TimestampMS = dmxData.TimestampMS;

        fileOutputTask.Output(scratchOutputPacket);
      }

      universeData.Update(dmxData);

      if (fileOutputTask is not null)
        samplesWritten++;
    }
  }

  private readonly ILogger log;

  /// <summary>
  /// Assigning a new writer disposes the previous one first, including when the new value is null.
  /// </summary>
  public IFileWriter? DataWriter { get => dataWriter; set { (dataWriter as IDisposable)?.Dispose(); dataWriter = value; } }
  private IFileWriter? dataWriter = null;

  /// <summary>
  /// Returns a snapshot Current data as an IDictionary of universe ID (int) to UniverseInfo
  /// </summary>
  /// <returns>Current data dictionary as outputted</returns>
  public IDictionary<int, IOutputProcessor.UniverseInfo> GetCurrentUniverseData()
  {
    // Only the dictionary is copied; the UniverseInfo objects are the same instances that
    // WriteDmxData keeps updating.
    lock (lockObject)
      return universeData.ToDictionary(x => x.Key, x => x.Value);
  }

  public static IFileWriter? CreateDataWriter(FileOutputOptions fileFormat, string filename, Guid acnSourceId, string acnSourceName, bool compress = false)
  {
    switch (fileFormat)
    {
      // None means no file output and returns null. Any value not handled here throws
      // ArgumentException.
      case FileOutputOptions.None:
        return null;

      case FileOutputOptions.PCapAcn:
        return new FileIO.PCapAcnFileWriter(filename, acnSourceId, acnSourceName, priority: 100, compress: compress);

      case FileOutputOptions.PCapArtNet:
        return new FileIO.PCapArtNetFileWriter(filename, compress: compress);

      default:
        throw new ArgumentException("Invalid/unsupported File Format");
    }
  }

  /// <summary>
  /// Forwards to the current writer's Header; does nothing while no writer is set.
  /// </summary>
  public void AddUniverse(int universeId)
  {
    dataWriter?.Header(universeId);
  }

  /// <summary>
  /// Forwards to the current writer's Footer; does nothing while no writer is set.
  /// </summary>
  public void CompleteUniverse(int universeId)
  {
    dataWriter?.Footer(universeId);
  }

  private readonly Dictionary<int, IOutputProcessor.UniverseInfo> universeData = new();
  private readonly IDictionary<int, int> universeToCosmosMapping;

  private readonly ISubject<long> progressSubject = new Subject<long>();
  private readonly ISubject<RawDmxData> receivedDataSubject = new Subject<RawDmxData>();

  public bool HasWrittenData => samplesWritten > 0;
  public bool IsWritingToFile => dataWriter is not null;

  private long samplesReceived;
  private long samplesWritten;

  private readonly DmxDataFrame scratchOutputFrame = new DmxDataFrame { Data = new byte[512] };
  private readonly DmxDataOutputPacket scratchOutputPacket;

  /// <summary>
  /// Sync packets and packets handled without a mapping are always published and keep their own ID
  /// as CosmosId. A data packet whose universe has no mapping, or maps to a value below 1, is
  /// counted but not published. WriteDmxData still stores and writes such packets.
  /// </summary>
  public void AddData(RawDmxData dmxData)
  {
    samplesReceived++;
    dmxData.CosmosId = dmxData.UniverseId;
    if(dmxData.DataOwner is not null && universeToCosmosMapping is not null)
    {
      if (!universeToCosmosMapping.TryGetValue(dmxData.UniverseId, out int universeID) || universeID < 1)
        return;

      dmxData.CosmosId = universeID;
    }

    receivedDataSubject.OnNext(dmxData);
  }

  public IObservable<long> Progress => progressSubject.AsObservable();
  public IObservable<RawDmxData> ReceivedData => receivedDataSubject.AsObservable();
  public Func<ReceiveStatistics?>? GetStatistics { get; set; }

  public void ResetCounters()
  {
    samplesReceived = 0;
    samplesWritten = 0;
    lastSampleLogging.Restart();
    // Publishing 0 lets Progress subscribers see the reset at once instead of waiting for the next
    // 150 ms tick.
    progressSubject.OnNext(0);
  }

  readonly ManualResetEvent cancelRequested = new ManualResetEvent(false);
  readonly Stopwatch lastSampleLogging = new Stopwatch();

  private readonly object lockObject = new object();
  private int reportingIntervalMS = 1000;
  private int reportingCount;

  public void Dispose()
  {
    // Stops the background loop, which checks this event every 150 ms.
    cancelRequested.Set();
    ReceiveStatistics? stats = GetStatistics?.Invoke();

    log.LogInformation("Received {ReceivedCount} samples, {SeqErrors} sequence errors", samplesReceived, stats?.SequenceErrors);

    var fileWriterTask = dataWriter;
    // The field is cleared before the old writer is disposed, so later WriteDmxData calls find no
    // writer instead of the one being disposed.
    dataWriter = null;
    (fileWriterTask as IDisposable)?.Dispose();
  }

  public void StartRecord(IDmxRecorder dmxRecorder)
  {
    // Restarting the stopwatch starts the interval that the background loop uses for logging.
    lastSampleLogging.Restart();
    dmxRecorder.RecordWritingSuspended = false;
    dmxRecorder.StartRecord(this);
  }
}
