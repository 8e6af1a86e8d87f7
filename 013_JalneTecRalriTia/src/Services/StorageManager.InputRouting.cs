using System.Diagnostics;
using System.Drawing;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.FileIO;
using JalneTec.WelvaLio.Process;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

public partial class StorageManager : IStorageManager, IAsyncDisposable
{
    // Loads a WelvaLio input file and analyzes it in full: the index of
    // contained universes, effective length, computed tick interval, and
    // writes an index file for it to the temp folder.
    internal static async Task<(Milliseconds, List<int>, Milliseconds?, string?, Analyzer, string)> GetDataFromCue(ILoggerFactory loggerFactory, IFileReader fileReader, string filename)
    {
        using InputReader input = new(loggerFactory.CreateLogger<InputReader>(), fileReader);
        // The index is named after the input file alone, in the temp folder, so two inputs with
        // the same file name share one index path.
        IndexBuilder indexBuilder = new(Path.Combine(Path.GetTempPath(), Path.GetFileName(filename)));

        // Rewind the reader to the start before analysis so the analyzer sees every frame; the
        // arguments are passed as the reader defines them.
        input.Rewind(true, false, 1);
        Analyzer analyzer = new(loggerFactory);
        // Each analysed frame is handed to the index builder as it goes, so the index is written
        // in the same pass as the analysis.
        await analyzer.Analyze(input, indexBuilder.WriteFrame);

        // Close the index before returning its file name, so the caller gets a finished file.
        indexBuilder.Close();

        // Every universe id the file references.
        HashSet<int> universeIds = [];
        // A universe id can appear under several keys; the set keeps each id once.
        foreach (UniverseKey universeKey in analyzer.Universes)
        {
            universeIds.Add(universeKey.UniverseId);
        }

        // The adjusted interval wins when the analyzer set one; otherwise the shortest interval
        // seen is used. The description is null unless the reader is a PdRecFileReader with
        // metadata.
        return (analyzer.Length, universeIds.ToList(), analyzer.AdjustedIntervalMS ?? analyzer.ShortestIntervalMS,
            (fileReader as PdRecFileReader)?.Metadata?.Description,
            analyzer,
            indexBuilder.IndexFilename);
    }

    /// <summary>
    /// Builds the input-routing edges from the stored input mappings and outputs.
    /// </summary>
    public async Task<IReadOnlyList<InputRoutingGraph.Edge>> BuildInputRoutingEdges()
    {
        IEnumerable<InputMapping> inputMappings = await ListInputMappings();
        IList<Output> outputs = await ListOutputs();

        // Edges are derived from a fresh read of mappings and outputs plus this device's own
        // addresses on every call.
        return InputRoutingGraph.BuildEdges(inputMappings, outputs, outputManager.ListOwnAddresses());
    }

    /// <summary>
    /// The routing edges that lie on a loop of two or more hops: the slot an edge lands on routes on
    /// back to the slot it left. A direct out-and-back on one slot is no loop, as in InputMappingValidation.
    /// </summary>
    public async Task<IReadOnlyList<InputRoutingGraph.Edge>> GetInputRoutingLoops()
    {
        var edges = await BuildInputRoutingEdges();
        var byFrom = edges.ToLookup(x => x.FromCosmosId);

        bool Reaches(int from, int to)
        {
            var seen = new HashSet<int> { from };
            var pending = new Stack<int>(seen);
            while (pending.Count > 0)
            {
                var current = pending.Pop();
                if (current == to)
                    return true;
                foreach (var next in byFrom[current])
                    if (seen.Add(next.ToCosmosId))
                        pending.Push(next.ToCosmosId);
            }
            return false;
        }

        return edges.Where(x => !x.IsDirect && Reaches(x.ToCosmosId, x.FromCosmosId)).ToList();
    }


    // Periodically pushes real-time player status, job status, and frontpanel
    // LED color to connected SignalR clients.
    private async Task PlayerStatusSenderCallback()
    {
        DeviceStatus? cachedDeviceStatus = null;
        DateTime? deviceStatusCachedAt = null;

        // Outer retry loop...an unhandled exception anywhere below should not
        // end the loop and leave every webclient without status updates.
        while (!cts.IsCancellationRequested)
        {
            try
            {
                // Device status is refetched at most about every 10 seconds; between fetches the
                // cached value is reused on each 500 ms pass.
                if (cachedDeviceStatus == null || !deviceStatusCachedAt.HasValue || (DateTime.UtcNow - deviceStatusCachedAt.Value).TotalSeconds > 10)
                {
                    cachedDeviceStatus = await ioManager.GetDeviceStatus();
                    deviceStatusCachedAt = DateTime.UtcNow;
                }

                OperationStatus operationStatus = portOperationManager.OperationStatus.Value;
                string outputDetails = operationStatus.GetOutputDetails(configManager.CurrentHostConfig.DisplayNameInsteadOfCode, out PlayingData? playingData);
                IReadOnlyList<string> activeTempPresetCodes = fixtureManager.GetActiveTempPresetCodes();

                // Clients are sent status only when Populate reports a change, or when an update
                // was forced; the force flag is cleared after a send.
                if (webStatusModel.Populate(operationStatus, audioManager.Available, portOperationManager.OutputType.Value, ScheduleInfo.Value, recordManager.IsRecorderActive, CurrentRecorderToken, configManager, cachedDeviceStatus, outputDetails, playingData, portOperationManager.GetPlayerPositionMS, activeTempPresetCodes, currentServerState.MasterMute, currentServerState.OutputMute, currentServerState.Blackout, outputManager.IsInDemoBlackoutPeriod, currentServerState.MasterDimmer, MusicModeStatusShowCode(), BlinderActive, StrobeActive)
                    || forceWebClientUpdate)
                {
                    await hubContext.Clients.All.SendAsync("PlayerStatus", webStatusModel);
                    forceWebClientUpdate = false;
                }

                // Drive the front-panel LED: blue = player active, purple = fixture
                // control active, green otherwise.
                Color ledColor = webStatusModel.PlayerActive ? Color.Blue
                    : fixtureManager.HasActiveFixtureControl() ? Color.Purple
                    : Color.Green;

                // The LED is only set when its colour changes, so the device isn't written every
                // pass.
                if (ledColor != lastFrontPanelLedColor)
                {
                    ioManager.SetFrontpanelLed(ledColor);
                    lastFrontPanelLedColor = ledColor;
                }

                // Collect updates inside lock, then send outside it (network I/O blocks otherwise)
                List<(string ConnectionId, JobStatusModel Status)> pendingJobStatusSends = [];

                lock (lockObject)
                {
                    foreach (BackgroundJob job in backgroundJobs)
                    {
                        // Each job is reported at most once every 2 seconds; a job never reported
                        // before is sent at once.
                        if (job.LastNotify == null || job.LastNotify.ElapsedMilliseconds >= 2000)
                        {
                            JobStatusModel status = new()
                            {
                                JobId = job.JobId,
                                JobType = job.Type.ToString(),
                                JobStatus = job.Status.ToString(),
                                Result = job.Result
                            };
                            pendingJobStatusSends.Add((job.SignalConnectionId, status));
                            // The first report creates the stopwatch; later reports restart it.
                            job.LastNotify ??= Stopwatch.StartNew();
                            job.LastNotify.Restart();
                        }
                    }
                }

                foreach ((string connectionId, JobStatusModel status) in pendingJobStatusSends)
                {
                    // A job with no connection id is broadcast to all clients; otherwise only its
                    // own connection gets it.
                    if (string.IsNullOrEmpty(connectionId))
                    {
                        await hubContext.Clients.All.SendAsync("JobStatus", status);
                    }
                    else
                    {
                        await hubContext.Clients.Client(connectionId).SendAsync("JobStatus", status);
                    }
                }

                // WaitAny rather than a plain Thread.Sleep so a forced update or a
                // fixture control change wakes us immediately rather than waiting
                // out the interval.
                WaitHandle.WaitAny([cts.Token.WaitHandle, playerStatusForcedUpdate, fixtureManager.FixtureControlChangedHandle], 500);
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Error in PlayerStatusSenderCallback: {Message}", ex.Message);
                // Brief backoff before retrying, so a persistently-throwing error doesn't spin.
                cts.Token.WaitHandle.WaitOne(ErrorBackoffMilliseconds);
            }
        }
    }
}
