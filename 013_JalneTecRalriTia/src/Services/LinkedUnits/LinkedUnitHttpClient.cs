/*
 * Keeps one Satellite Unit linked to a Main Unit over HTTP and a SignalR hub. Connect starts a
 * background loop that resolves the host and posts a Register, either to a pinned port or to the
 * first default port that answers. It then holds a hub connection open until that connection
 * closes, waiting between rounds and polling while approval is pending. Fields such as apiKey,
 * baseUri, hub and linkLostAt are shared by that loop, the hub callbacks and the public calls, and
 * the public calls copy them into locals first. Hub messages are deserialized and pushed to the
 * matching observables, while operations and panel images go out as plain HTTP requests with the
 * API key as a bearer token. Connect and Disconnect run one at a time under a lock, and each first
 * stops the previous loop.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Panels;
using JalneTec.RalriTia.WebModel;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services.LinkedUnits
{
    public sealed class LinkedUnitHttpClient : RalriTia.Interfaces.ILinkedUnitClientTransport, RalriTia.Panels.IMainUnitPanelImages, System.IAsyncDisposable
    {
        //--Constants--
        private static readonly TimeSpan OperationTimeout = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Pause after each failed or ended round of RunAsync before it resolves and registers
        /// again; a pending approval uses PendingPollDelay instead and skips this pause.
        /// </summary>
        private static readonly TimeSpan RetryDelay = TimeSpan.FromSeconds(10);
        private static readonly TimeSpan PendingPollDelay = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Tried in this order when the address pins no port. Only the last entry gets the full
        /// request timeout; earlier ones are cut off at PortProbeTimeout. PortText and the port
        /// loop read this array directly.
        /// </summary>
        internal static readonly int[] DefaultPorts = new[] { 80, 8000 };
        /// <summary>
        /// One entry per automatic hub reconnect, read by ReconnectPolicy by retry count: five
        /// tries after 0, 2, 5, 10 and 10 s, 27 s of waiting in all. After that the hub closes and
        /// the loop registers anew.
        /// </summary>
        private static readonly TimeSpan[] ReconnectDelays = new[]
        {
            TimeSpan.Zero,
            TimeSpan.FromSeconds(2),
            TimeSpan.FromSeconds(5),
            TimeSpan.FromSeconds(10),
            TimeSpan.FromSeconds(10)
        };
        //--Constants--

        //--Fields--
        private const int RegisterRetriesWhenLimited = 2;
        private static readonly TimeSpan RegisterRetryDelay = TimeSpan.FromMilliseconds(2200);
        /// <summary>
        /// Probe cap for every default port except the last, so a silent port 80 costs 3 s before
        /// 8000 is tried.
        /// </summary>
        private static readonly TimeSpan PortProbeTimeout = TimeSpan.FromSeconds(3);
        /// <summary>
        /// How long after an unplanned hub close the background check waits before reporting that
        /// the Main Unit has not answered.
        /// </summary>
        private static readonly TimeSpan ReconnectPatience = TimeSpan.FromSeconds(12);
        private readonly Microsoft.Extensions.Logging.ILogger log;
        /// <summary>
        /// A timeout on this client surfaces as TaskCanceledException, which DescribeConnectFailure
        /// and InvokeOperationAsync turn into a did-not-answer message.
        /// </summary>
        private readonly HttpClient http = new HttpClient { Timeout = OperationTimeout };
        /// <summary>
        /// Three states: null with no link set up (at start and after Disconnect), false while
        /// connecting or after a loss, true once the hub is up.
        /// </summary>
        private readonly ISubjectWithValue<bool?> connectedSubject = new SubjectWithValue<bool?>(null);
        private readonly ISubjectWithValue<MainUnitIdentity?> mainUnitIdentitySubject = new SubjectWithValue<MainUnitIdentity?>(null);
        /// <summary>
        /// Holds the text shown to the user; InvokeOperationAsync reads its current value to fail
        /// fast while the hub is down.
        /// </summary>
        private readonly ISubjectWithValue<string?> lastErrorSubject = new SubjectWithValue<string?>(null);
        /// <summary>
        /// These plain subjects keep no value, so a subscriber only sees messages that arrive after
        /// it subscribes.
        /// </summary>
        private readonly System.Reactive.Subjects.ISubject<RalriTia.BusinessObject.CurrentServerState> serverStateUpdatedSubject = new System.Reactive.Subjects.Subject<RalriTia.BusinessObject.CurrentServerState>();
        private readonly System.Reactive.Subjects.ISubject<System.Collections.Generic.IReadOnlyList<string>> contentChangedSubject = new System.Reactive.Subjects.Subject<System.Collections.Generic.IReadOnlyList<string>>();
        private readonly System.Reactive.Subjects.ISubject<LinkedUnitPlaybackStatus> playbackStatusSubject = new System.Reactive.Subjects.Subject<LinkedUnitPlaybackStatus>();
        private readonly System.Reactive.Subjects.ISubject<RalriTia.Interfaces.PlaybackFaderStatus> playbackFaderStatusSubject = new System.Reactive.Subjects.Subject<RalriTia.Interfaces.PlaybackFaderStatus>();
        private readonly System.Reactive.Subjects.ISubject<RalriTia.WebModel.MusicModeStatusModel> musicModeStatusSubject = new System.Reactive.Subjects.Subject<RalriTia.WebModel.MusicModeStatusModel>();
        private readonly System.Reactive.Subjects.ISubject<LinkedUnitFixtureControlStatus> fixtureControlStatusSubject = new System.Reactive.Subjects.Subject<LinkedUnitFixtureControlStatus>();
        private readonly System.Reactive.Subjects.ISubject<LinkedUnitDigitalOutput> digitalOutputSubject = new System.Reactive.Subjects.Subject<LinkedUnitDigitalOutput>();
        private readonly System.Reactive.Subjects.ISubject<LinkedUnitShowPanel> showPanelSubject = new System.Reactive.Subjects.Subject<LinkedUnitShowPanel>();
        private readonly System.Reactive.Subjects.ISubject<LinkedUnitControlValueStatuses> controlValueStatusSubject = new System.Reactive.Subjects.Subject<LinkedUnitControlValueStatuses>();
        private readonly RalriTia.BusinessObject.Interfaces.IConfigManager configManager;
        private readonly MainUnitResolver resolver;
        /// <summary>
        /// Kept apart from http so image downloads get 30 s instead of the 5 s operation timeout.
        /// </summary>
        private readonly HttpClient imageHttp = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        /// <summary>
        /// Completed once per link with the first outcome; TrySetResult makes later outcomes
        /// no-ops. Connect and Disconnect swap in a fresh source, and asynchronous continuations
        /// keep waiters from running inline on the loop thread.
        /// </summary>
        private TaskCompletionSource<bool> verdict = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        /// <summary>
        /// Lets only one Connect or Disconnect run at a time, so a stop and the next start never
        /// interleave.
        /// </summary>
        private readonly SemaphoreSlim connectLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Port 0 means none pinned. After a default port answers, the address is rewritten with
        /// that port, so later rounds register only there.
        /// </summary>
        private RalriTia.BusinessObject.LinkedUnitAddress address;
        private Uri? baseUri;
        /// <summary>
        /// Time the hub was first seen lost. It is set on the first Reconnecting or unplanned close
        /// and cleared when the hub is up again; LinkLostTime formats it for messages.
        /// </summary>
        private DateTime? linkLostAt;
        /// <summary>
        /// Issued by an accepted Register and sent as the bearer token; null while pending, refused
        /// or disconnected, and after a 401 or 403.
        /// </summary>
        private string? apiKey;
        private HubConnection? hub;
        private CancellationTokenSource? cts;
        private System.Threading.Tasks.Task? runTask;
        /// <summary>
        /// Last message logged as a warning, so repeats of the same text drop to debug level.
        /// </summary>
        private string? lastLoggedError;
        //--Fields--

        //--Constructors--
        public LinkedUnitHttpClient(Microsoft.Extensions.Logging.ILoggerFactory loggerFactory, RalriTia.BusinessObject.Interfaces.IConfigManager configManager, MdnsService mdnsService)
        {
            this.log = loggerFactory.CreateLogger<LinkedUnitHttpClient>();
            this.configManager = configManager;
            this.resolver = MainUnitResolver.Create(loggerFactory, mdnsService);
        }
        //--Constructors--

        //#region API------------
        public RalriTia.BusinessObject.AuthenticationStatuses AuthenticationStatus { get; private set; }
        public bool ServerHasOutput { get; private set; }
        /// <summary>
        /// Kept across links; only a Register answer with a positive id replaces it.
        /// </summary>
        public int? OwnApiId { get; private set; }
        public bool ServerHasLightingLicense { get; private set; }
        public string? ServerAppVersion { get; private set; }
        /// <summary>
        /// Set by ApplyServerInfo when the data-model hashes differ, null otherwise.
        /// </summary>
        public string? VersionWarning { get; private set; }
        public string? ServerDataModelHash { get; private set; }
        public Haukcode.Reactive.Linq.IObservableWithValue<bool?> Connected => connectedSubject.AsObservableWithValue();
        public Haukcode.Reactive.Linq.IObservableWithValue<string?> LastError => lastErrorSubject.AsObservableWithValue();
        public Haukcode.Reactive.Linq.IObservableWithValue<MainUnitIdentity?> MainUnitIdentity => mainUnitIdentitySubject.AsObservableWithValue();

        public IObservable<RalriTia.BusinessObject.CurrentServerState> ServerStateUpdated => serverStateUpdatedSubject.AsObservable();
        public IObservable<IReadOnlyList<string>> ContentChanged => contentChangedSubject.AsObservable();
        public IObservable<LinkedUnitPlaybackStatus> PlaybackStatusUpdated => playbackStatusSubject.AsObservable();
        public IObservable<RalriTia.Interfaces.PlaybackFaderStatus> PlaybackFaderStatusUpdated => playbackFaderStatusSubject.AsObservable();
        public IObservable<RalriTia.WebModel.MusicModeStatusModel> MusicModeStatusUpdated => musicModeStatusSubject.AsObservable();
        public IObservable<LinkedUnitFixtureControlStatus> FixtureControlStatusUpdated => fixtureControlStatusSubject.AsObservable();
        public IObservable<LinkedUnitDigitalOutput> DigitalOutputRequested => digitalOutputSubject.AsObservable();
        public IObservable<LinkedUnitShowPanel> ShowPanelRequested => showPanelSubject.AsObservable();
        public IObservable<LinkedUnitControlValueStatuses> ControlValueStatusUpdated => controlValueStatusSubject.AsObservable();

        /// <summary>
        /// Waits for the first verdict on the current link: true once the Main Unit answered the Register (accepted, pending approval or refused),
        /// false when it could not be resolved or reached, or when the timeout passes first.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> WaitForVerdict(TimeSpan timeout)
        {
            // The source is read once here, so a Connect or Disconnect during the wait leaves this
            // caller on the old link's verdict.
            System.Threading.Tasks.Task<bool> task = this.verdict.Task;
            // WhenAny yields whichever task finished first. Only when the verdict won is its value
            // awaited, so a timeout gives false without waiting further.
            return await System.Threading.Tasks.Task.WhenAny(task, System.Threading.Tasks.Task.Delay(timeout)) == task
                && await task;
        }

        /// <summary>
        /// A key alone is not enough: the hub must also be connected, which is false between a
        /// Register and the hub start and during reconnects.
        /// </summary>
        public bool IsLinked => apiKey is not null && hub?.State == HubConnectionState.Connected;
        public string? MainUnitWebUrl => baseUri?.ToString();

        /// <summary>Drops the link to the Main Unit on purpose, set a fresh one with <see cref="Connect"/>.</summary>
        public async System.Threading.Tasks.Task Disconnect()
        {
            await connectLock.WaitAsync();
            try
            {
                // Stops the run loop first so it cannot write apiKey or the subjects after they
                // are reset below.
                await StopAsync();
                apiKey = null;
                baseUri = null;
                linkLostAt = null;
                AuthenticationStatus = RalriTia.BusinessObject.AuthenticationStatuses.None;
                verdict = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                lastErrorSubject.OnNext(null);
                // null rather than false marks that no link is wanted at all, unlike the false
                // that Connect pushes.
                connectedSubject.OnNext(null);
                log.LogInformation("Link to Main Unit {Host} dropped", address.Host);
            }
            finally
            {
                connectLock.Release();
            }
        }

        public async System.Threading.Tasks.Task Connect(string serverAddress)
        {
            await connectLock.WaitAsync();
            try
            {
                await StopAsync();

                // Parsed with 0 as the port argument; a resulting Port of 0 makes
                // RegisterOnAnsweringPortAsync try DefaultPorts.
                address = RalriTia.BusinessObject.LinkedUnitAddress.Parse(serverAddress, 0);
                // A fresh verdict, so WaitForVerdict callers from here on see only this link's
                // outcome.
                verdict = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                AuthenticationStatus = RalriTia.BusinessObject.AuthenticationStatuses.None;
                apiKey = null;
                baseUri = null;
                linkLostAt = null;
                lastErrorSubject.OnNext(null);
                connectedSubject.OnNext(false);

                // The token lets StopAsync end the loop and, through RunHubAsync, the hub wait.
                // The loop runs on the thread pool so Connect returns at once.
                cts = new CancellationTokenSource();
                CancellationToken token = cts.Token;
                runTask = Task.Run(() => RunAsync(token));
            }
            finally
            {
                connectLock.Release();
            }
        }

        private async System.Threading.Tasks.Task RunAsync(CancellationToken cancellationToken)
        {
            // Each round resolves, registers and runs the hub; the loop only leaves on
            // cancellation.
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    IPAddress ip = await resolver.ResolveAsync(address.Host, cancellationToken);
                    RalriTia.BusinessObject.LinkedUnitRegisterResponse response = await RegisterOnAnsweringPortAsync(ip, cancellationToken);
                    // Pending approval means the Main Unit answered, so the verdict is true, but
                    // no key is held. The loop polls again after PendingPollDelay, and continue
                    // skips RetryDelay.
                    if (response.Pending)
                    {
                        apiKey = null;
                        AuthenticationStatus = RalriTia.BusinessObject.AuthenticationStatuses.Pending;
                        verdict.TrySetResult(true);
                        connectedSubject.OnNext(false);
                        ReportError(PendingText());
                        await Task.Delay(PendingPollDelay, cancellationToken);
                        continue;
                    }
                    // Accepted: the key and server facts are stored before the verdict is set, so
                    // a waiter woken by it sees them.
                    apiKey = response.ApiKey;
                    ApplyServerInfo(response.AppVersion, response.DataModelHash, response.HasOutput, response.HasLightingLicense);
                    ApplyMainUnitIdentity(response.MainUnitUuid, response.MainUnitName, response.MainUnitHardwareId);
                    AuthenticationStatus = RalriTia.BusinessObject.AuthenticationStatuses.Authenticated;
                    verdict.TrySetResult(true);

                    // The Register answer may carry the current state; it is published before the
                    // hub starts, so subscribers need not wait for the first hub push.
                    if (response.CurrentServerState is not null)
                    {
                        serverStateUpdatedSubject.OnNext(response.CurrentServerState);
                    }

                    // Blocks for the whole life of the hub connection. Once it returns the link is
                    // down, and the loop waits RetryDelay and then registers again.
                    await RunHubAsync(cancellationToken);
                    connectedSubject.OnNext(false);
                }
                catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
                {
                    break;
                }
                catch (LinkedUnitDeniedException denied)
                {
                    // It answered, but it refused us.
                    apiKey = null;
                    AuthenticationStatus = denied.Status;
                    // A refusal is still an answer, so the verdict is true; the loop keeps trying
                    // after RetryDelay.
                    verdict.TrySetResult(true);
                    connectedSubject.OnNext(false);
                    ReportError(denied.Message);
                }
                catch (HostResolveException resolveX)
                {
                    // The host could not be resolved: nothing answered, so the verdict is false.
                    connectedSubject.OnNext(false);
                    ReportError(resolveX.Message);
                    verdict.TrySetResult(false);
                }
                catch (Exception ex)
                {
                    connectedSubject.OnNext(false);
                    // After an earlier link loss, the short time from LinkLostTime is appended so
                    // the user sees how long the link has been gone.
                    ReportError(linkLostAt is null ? DescribeConnectFailure(ex) : DescribeConnectFailure(ex) + " (no link since " + LinkLostTime + ")");
                    verdict.TrySetResult(false);
                }

                try
                {
                    // A cancellation during the pause ends the loop too.
                    await Task.Delay(RetryDelay, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
            }
        }

        private async System.Threading.Tasks.Task<LinkedUnitRegisterResponse> RegisterOnAnsweringPortAsync(IPAddress ip, CancellationToken cancellationToken)
        {
            // A pinned port is taken to be the right one.
            if (address.Port != 0)
            {
                // With a pinned port both tokens are the caller's, so the Register is bounded only
                // by the http timeout.
                baseUri = BuildBaseUri(ip, address.Port);
                return await RegisterAsync(cancellationToken, cancellationToken);
            }

            // Example with 80 then 8000: a silent port 80 is cancelled after PortProbeTimeout, the
            // filter below logs it, and 8000 is tried with only the http timeout. An error on 8000
            // propagates to RunAsync.
            for (int index = 0; index < DefaultPorts.Length; index++)
            {
                bool isLastPort = index == DefaultPorts.Length - 1;
                baseUri = BuildBaseUri(ip, DefaultPorts[index]);

                // The last port waits out the host's own connect timeout; every earlier one gives up quickly.
                using var probeCancellation = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                if (!isLastPort)
                {
                    probeCancellation.CancelAfter(PortProbeTimeout);
                }
                try
                {
                    // A 429 after retries, or any other non-success status, ends as an
                    // HttpRequestException and moves on to the next port. A Conflict or version
                    // refusal is a LinkedUnitDeniedException and ends the search.
                    LinkedUnitRegisterResponse response = await RegisterAsync(probeCancellation.Token, cancellationToken);
                    // The first port to answer the Register is kept.
                    address = address with { Port = DefaultPorts[index] };
                    return response;
                }
                catch (Exception ex) when (!isLastPort && !cancellationToken.IsCancellationRequested
                    && (ex is HttpRequestException || ex is OperationCanceledException))
                {
                    log.LogDebug("Main Unit {Host} did not answer as a Main Unit on port {Port}, trying {NextPort}: {Message}",
                        address.Host, DefaultPorts[index], DefaultPorts[index + 1], ex.Message);
                }
            }

            throw new InvalidOperationException("No ports to reach the Main Unit on"); // DefaultPorts is never empty
        }

        /// <summary>
        /// For example 'port 80 or 8000' while unpinned, and 'port 8000' once pinned.
        /// </summary>
        private string PortText => address.Port == 0 ? "port " + string.Join(" or ", DefaultPorts) : $"port {address.Port}";

        private async System.Threading.Tasks.Task<LinkedUnitRegisterResponse> RegisterAsync(CancellationToken firstAnswerToken, CancellationToken cancellationToken)
        {
            // The request identifies this unit by its configured client key, instance id, machine
            // name and version; the hash literal is the same one ApplyServerInfo compares against.
            var hostConfig = configManager.CurrentHostConfig;
            var request = new LinkedUnitRegisterRequest
            {
                ClientKey = hostConfig.ClientKey,
                HostName = ApplicationPaths.MachineName,
                InstanceId = hostConfig.InstanceId,
                AppVersion = configManager.GetCurrentVersion(false),
                DataModelHash = "403afdd5e34c8ba25ba3b8c01d4a2da7f72d91f0aaeeb9b4d694a226f3ae1b8f",
                ProtocolVersion = 1,
            };
            string body = LinkedUnitWire.Serialize(request);
            // Trimming the leading slash makes the path relative, so it is joined under the base's
            // path instead of replacing it.
            var registerUri = new Uri(baseUri!, "/api/linkedunits/register".TrimStart('/'));
            // Only the first attempt uses the per-port probe token; retries after a rate limit use the caller's token.
            for (int attempt = 0; ; attempt++)
            {
                // A new content per attempt, since each one is disposed at the end of its
                // iteration.
                using var content = new StringContent(body, System.Text.Encoding.UTF8, "application/json");
                // Example: 429, wait 2.2 s, 429, wait 2.2 s, then the third answer goes to
                // CompleteRegisterAsync whatever its status.
                HttpResponseMessage result = await http.PostAsync(registerUri, content, attempt == 0 ? firstAnswerToken : cancellationToken);
                if (result.StatusCode != HttpStatusCode.TooManyRequests || attempt == RegisterRetriesWhenLimited)
                {
                    return await CompleteRegisterAsync(result, cancellationToken);
                }
                // A 429 that will be retried is disposed here; every other answer is handed on and
                // disposed by CompleteRegisterAsync.
                result.Dispose();
                await Task.Delay(RegisterRetryDelay, cancellationToken);
            }
        }

        private async System.Threading.Tasks.Task<LinkedUnitRegisterResponse> CompleteRegisterAsync(HttpResponseMessage result, CancellationToken cancellationToken)
        {
            using HttpResponseMessage response = result;
            if (response.StatusCode == HttpStatusCode.Conflict)
            {
                // The host IS something: it just is not a Main Unit, so another address is what the user needs.
                throw new LinkedUnitDeniedException(RalriTia.BusinessObject.AuthenticationStatuses.Failed,
                    $"{address.Host} is itself a Satellite Unit and cannot be a Main Unit.");
            }
            // Reached only after RegisterAsync has used its retries; DescribeConnectFailure
            // recognises this status and asks the user to wait.
            if (response.StatusCode == HttpStatusCode.TooManyRequests)
            {
                throw new HttpRequestException("Register was rate limited", null, response.StatusCode);
            }
            if (response.StatusCode == HttpStatusCode.UpgradeRequired)
            {
                // The Main Unit refuses the protocol version in the Register body; its answer holds its own version.
                string text = await response.Content.ReadAsStringAsync(cancellationToken);
                // A body that is not a number leaves serverVersion at 0, which is still passed to
                // the mismatch text.
                _ = int.TryParse(text, out int serverVersion);
                throw new LinkedUnitDeniedException(RalriTia.BusinessObject.AuthenticationStatuses.Failed,
                    LinkedUnitProtocol.MismatchText(MainUnitName, serverVersion, 1));
            }
            // Any other non-success status throws an HttpRequestException carrying the status,
            // which the port loop and DescribeConnectFailure rely on.
            response.EnsureSuccessStatusCode();
            string json = await response.Content.ReadAsStringAsync(cancellationToken);
            LinkedUnitRegisterResponse? registerResponse = LinkedUnitWire.Deserialize<LinkedUnitRegisterResponse>(json)
                ?? throw new InvalidOperationException("Empty register response");
            if (registerResponse.ProtocolVersion != 1)
            {
                // The other end did not answer with the same protocol: refuse the link rather than run one whose messages
                // mean something different, or which will not understand ours.
                throw new LinkedUnitDeniedException(RalriTia.BusinessObject.AuthenticationStatuses.Failed,
                    LinkedUnitProtocol.MismatchText(MainUnitName, registerResponse.ProtocolVersion, 1));
            }
            // Only a positive id replaces OwnApiId; otherwise the earlier value is kept.
            if (registerResponse.ApiId > 0)
            {
                OwnApiId = registerResponse.ApiId;
            }
            return registerResponse;
        }

        private async System.Threading.Tasks.Task RunHubAsync(CancellationToken cancellationToken)
        {
            // The key is captured before the builder runs, so a later reset of apiKey does not
            // change the header of this connection.
            string bearer = $"Bearer {apiKey}";
            // The Main Unit records this unit's instance id and version from the query.
            string query = "?instanceId=" + Uri.EscapeDataString(configManager.CurrentHostConfig.InstanceId)
                + "&version=" + Uri.EscapeDataString(configManager.GetCurrentVersion(false));
            HubConnection connection = new HubConnectionBuilder()
                .WithUrl(new Uri(baseUri!, "api/linkedunits/hub" + query), options =>
                {
                    options.Headers.Add("Authorization", bearer);
                })
                .WithAutomaticReconnect(new ReconnectPolicy(
                    ReconnectDelays,
                    beforeRetry: attempt =>
                    {
                        // PreviousRetryCount starts at 0, so the first two tries stay quiet and
                        // the not-answered message appears from the third try on.
                        if (attempt >= 2)
                        {
                            ReportError(NotAnsweredText());
                        }
                    }))
                .Build();

            // Each hub message arrives as a JSON string and is deserialized with LinkedUnitWire; a
            // message that deserializes to null is dropped rather than pushed.
            connection.On<string>("CurrentServerState", json =>
            {
                var state = LinkedUnitWire.Deserialize<RalriTia.BusinessObject.CurrentServerState>(json);
                if (state is not null)
                {
                    serverStateUpdatedSubject.OnNext(state);
                }
            });
            // Hello refreshes the server facts on each hub start; its null hardware id keeps the
            // one learnt from Register.
            connection.On<LinkedUnitHello>("Hello", hello =>
            {
                ApplyServerInfo(hello.AppVersion, hello.DataModelHash, hello.HasOutput, hello.HasLightingLicense);
                ApplyMainUnitIdentity(hello.MainUnitUuid, hello.MainUnitName, hardwareId: null);
            });
            // A null array is pushed as an empty list, so subscribers never get null.
            connection.On<string[]>("ContentChanged", kinds => contentChangedSubject.OnNext(kinds ?? Array.Empty<string>()));
            connection.On<string>("PlaybackStatus", json =>
            {
                var status = LinkedUnitWire.Deserialize<LinkedUnitPlaybackStatus>(json);
                if (status is not null)
                {
                    playbackStatusSubject.OnNext(status);
                }
            });
            connection.On<string>("PlaybackFaderStatus", json =>
            {
                var status = LinkedUnitWire.Deserialize<RalriTia.Interfaces.PlaybackFaderStatus>(json);
                if (status is not null)
                {
                    playbackFaderStatusSubject.OnNext(status);
                }
            });
            connection.On<string>("MusicModeStatus", json =>
            {
                var status = LinkedUnitWire.Deserialize<RalriTia.WebModel.MusicModeStatusModel>(json);
                if (status is not null)
                {
                    musicModeStatusSubject.OnNext(status);
                }
            });
            connection.On<string>("FixtureControlStatus", json =>
            {
                var status = LinkedUnitWire.Deserialize<LinkedUnitFixtureControlStatus>(json);
                if (status is not null)
                {
                    fixtureControlStatusSubject.OnNext(status);
                }
            });
            connection.On<string>("DigitalOutput", json =>
            {
                var output = LinkedUnitWire.Deserialize<LinkedUnitDigitalOutput>(json);
                if (output is not null)
                {
                    digitalOutputSubject.OnNext(output);
                }
            });
            connection.On<string>("ShowPanel", json =>
            {
                var panel = LinkedUnitWire.Deserialize<LinkedUnitShowPanel>(json);
                // A panel without a code is dropped.
                if (panel is not null && !string.IsNullOrEmpty(panel.Code))
                {
                    showPanelSubject.OnNext(panel);
                }
            });
            connection.On<string>("ControlValueStatus", json =>
            {
                LinkedUnitControlValueStatuses? statuses = LinkedUnitWire.Deserialize<LinkedUnitControlValueStatuses>(json);
                if (statuses is not null)
                {
                    controlValueStatusSubject.OnNext(statuses);
                }
            });
            // Its approval was removed on the Main Unit: the link ends, and the next Register asks for approval again.
            connection.On("Revoked", () => { _ = connection.StopAsync(); });
            // Only the first Reconnecting of a loss sets the time, so messages quote when the link
            // was first lost.
            connection.Reconnecting += _ =>
            {
                linkLostAt ??= configManager.CurrentHostConfig.CurrentTime;
                return Task.CompletedTask;
            };
            // A successful automatic reconnect counts as fully up again, as after StartAsync.
            connection.Reconnected += _ =>
            {
                linkLostAt = null;
                connectedSubject.OnNext(true);
                ReportError(null);
                return Task.CompletedTask;
            };
            // Both Closed handlers run on every close: this one reports the loss, and the one
            // below ends the wait in this method.
            connection.Closed += ex =>
            {
                // Closed on purpose by a Disconnect, a new Connect or disposal, which set the state themselves.
                if (cancellationToken.IsCancellationRequested)
                {
                    return Task.CompletedTask;
                }
                // A Main Unit that is switched off may close the connection cleanly, so the close does not always carry an exception.
                DateTime lostAt = linkLostAt ??= configManager.CurrentHostConfig.CurrentTime;
                connectedSubject.OnNext(false);
                ReportError($"Lost the connection to Main Unit {MainUnitName} at {LinkLostTime}; reconnecting");
                // Keep probing in the background: stop the hub if it has not come back within the patience.
                _ = Task.Run(async () =>
                {
                    try
                    {
                        await Task.Delay(ReconnectPatience, cancellationToken);
                        // Linked again by the loop's next Register: nothing for us to do.
                        if (IsLinked)
                        {
                            return;
                        }
                        ReportError(NotAnsweredText());
                        // Lets the loop register again, so the link is re-established.
                        await connection.StopAsync(CancellationToken.None);
                    }
                    catch (OperationCanceledException)
                    {
                        // The link was torn down while we waited.
                    }
                    catch (Exception stopError)
                    {
                        log.LogDebug(stopError, "Stopping the hub after a reconnect that did not finish failed: {Message}", stopError.Message);
                    }
                }, CancellationToken.None);
                return Task.CompletedTask;
            };

            // Completes with the close exception, or with null for a clean close or a
            // cancellation; only its completion matters here.
            var closed = new TaskCompletionSource<Exception?>(TaskCreationOptions.RunContinuationsAsynchronously);
            connection.Closed += ex =>
            {
                closed.TrySetResult(ex);
                return Task.CompletedTask;
            };
            using CancellationTokenRegistration cancelRegistration = cancellationToken.Register(() => closed.TrySetResult(null));

            // Published before StartAsync so other calls can see it, but they also check its
            // state, which is Connected only after the start.
            hub = connection;
            try
            {
                // If the token is cancelled during the start, the OperationCanceledException
                // passes through the finally to RunAsync, which ends the loop.
                await connection.StartAsync(cancellationToken);
                // Up: the link counts as connected and the last error is cleared, as on a reconnect.
                linkLostAt = null;
                connectedSubject.OnNext(true);
                ReportError(null);
                // Holds here until a close or a cancellation completes the task.
                await closed.Task;
            }
            catch (HttpRequestException httpX) when (httpX.StatusCode is HttpStatusCode.Unauthorized or HttpStatusCode.Forbidden)
            {
                // Registered, but the server no longer knows our API key.
                // The next Register turns into a new approval request.
                apiKey = null;
                AuthenticationStatus = RalriTia.BusinessObject.AuthenticationStatuses.Pending;
                ReportError(DeclinedText());
                _ = connection.StopAsync();
            }
            finally
            {
                // Cleared before disposal so callers stop using a connection that is going away;
                // this runs on every exit, cancellation included.
                hub = null;
                await connection.DisposeAsync();
            }
        }

        public async System.Threading.Tasks.Task<RalriTia.Panels.MainUnitImage> GetPanelImageAsync(string panelCode, string fileName, string? knownHash, CancellationToken cancellationToken)
        {
            // Fields are copied into locals so a Disconnect or a loop step midway cannot change
            // them between the check and their use.
            string? key = apiKey;
            Uri? baseUri = this.baseUri;
            HubConnection? currentHub = hub;

            if (key is null || baseUri is null || currentHub is null || currentHub.State != HubConnectionState.Connected)
            {
                return new RalriTia.Panels.MainUnitImage(RalriTia.Panels.MainUnitImageResult.Unreachable, null, null);
            }

            // Passing the known hash lets the Main Unit answer 304 when the copy held here is
            // still current.
            string query = "?code=" + Uri.EscapeDataString(panelCode) + "&name=" + Uri.EscapeDataString(fileName);
            if (!string.IsNullOrEmpty(knownHash))
            {
                query += "&known=" + Uri.EscapeDataString(knownHash!);
            }

            var requestUri = new Uri(baseUri, "/api/linkedunits/panelimage".TrimStart('/') + query);
            using var request = new HttpRequestMessage(HttpMethod.Get, requestUri);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", key);

            try
            {
                using HttpResponseMessage response = await imageHttp.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
                if (response.StatusCode == HttpStatusCode.NotModified)
                {
                    return new RalriTia.Panels.MainUnitImage(RalriTia.Panels.MainUnitImageResult.NotModified, null, null);
                }
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    return new RalriTia.Panels.MainUnitImage(RalriTia.Panels.MainUnitImageResult.NotFound, null, null);
                }
                // An OK answer is used only when it carries the hash header; its first value is
                // returned with the bytes as the image's hash.
                if (response.StatusCode != HttpStatusCode.OK || !response.Headers.TryGetValues("X-Panel-Image-Hash", out var hashes))
                {
                    return new RalriTia.Panels.MainUnitImage(RalriTia.Panels.MainUnitImageResult.Unreachable, null, null);
                }

                // 32 MiB is 33,554,432 bytes. An answer with no Content-Length compares false and
                // is read in full, and an image that is too large is reported as NotFound, not
                // Unreachable.
                if (response.Content.Headers.ContentLength > 32 * 1024 * 1024)
                {
                    log.LogWarning("Panel image {FileName} on the Main Unit is too large to fetch ({Bytes} bytes)", fileName, response.Content.Headers.ContentLength);
                    return new RalriTia.Panels.MainUnitImage(RalriTia.Panels.MainUnitImageResult.NotFound, null, null);
                }

                byte[] bytes = await response.Content.ReadAsByteArrayAsync(cancellationToken);
                return new RalriTia.Panels.MainUnitImage(RalriTia.Panels.MainUnitImageResult.Found, bytes, hashes.FirstOrDefault());
            }
            catch (Exception ex) when (ex is HttpRequestException or IOException || ex is OperationCanceledException && !cancellationToken.IsCancellationRequested)
            {
                log.LogDebug(ex, "Panel image {FileName} could not be fetched from the Main Unit: {Message}", fileName, ex.Message);
                return new RalriTia.Panels.MainUnitImage(RalriTia.Panels.MainUnitImageResult.Unreachable, null, null);
            }
        }

        /// <summary>
        /// Sends one operation as a JSON POST and returns the Main Unit's result, turning each
        /// failure into a CommunicationException whose text can be shown to the user.
        /// </summary>
        internal async System.Threading.Tasks.Task<ServerOperationResult> InvokeOperationAsync(ServerOperationEnvelope envelope)
        {
            string? key = apiKey;
            Uri? baseUri = this.baseUri;
            // No key or base means no accepted Register yet. The last reported error is thrown if
            // there is one; otherwise a generic text names the configured host when no address has
            // been parsed yet.
            if (key is null || baseUri is null)
            {
                string host = string.IsNullOrEmpty(address.Host) ? configManager.CurrentHostConfig.MainUnitAddress : address.Host;
                throw new CommunicationException(lastErrorSubject.Value ?? $"Not connected to Main Unit {host}");
            }

            HubConnection? currentHub = hub;
            string? error = lastErrorSubject.Value;
            // With the hub down and no error reported, the call falls through and still sends the
            // POST.
            if (currentHub is null || currentHub.State != HubConnectionState.Connected)
            {
                // Do not stall while hub reconnects, instead propagate error asap.
                if (error != null)
                {
                    throw new CommunicationException(error);
                }
            }

            // Satellite unit is the web-API client: it sends the operation to the main unit and waits for the result
            using var request = new HttpRequestMessage(HttpMethod.Post, new Uri(baseUri, "/api/linkedunits/operation".TrimStart('/')))
            {
                Content = new StringContent(LinkedUnitWire.Serialize(envelope), System.Text.Encoding.UTF8, "application/json"),
            };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", key);

            HttpResponseMessage result;
            try
            {
                // No token is passed, so only the 5 s http timeout bounds the call, and it shows
                // up as TaskCanceledException.
                result = await http.SendAsync(request);
            }
            catch (TaskCanceledException)
            {
                throw new CommunicationException($"Main Unit {address.Host} did not answer within {OperationTimeout.TotalSeconds:0} s");
            }
            catch (HttpRequestException httpX)
            {
                throw new CommunicationException(DescribeConnectFailure(httpX));
            }
            using (result)
            {
                // A 401 or 403 drops the key and stops the hub, so RunHubAsync returns and the
                // loop's next Register asks for approval again; the caller gets the same text that
                // is reported.
                if (result.StatusCode == HttpStatusCode.Unauthorized || result.StatusCode == HttpStatusCode.Forbidden)
                {
                    // The Main Unit no longer accepts our API key: the next Register asks for approval again.
                    apiKey = null;
                    AuthenticationStatus = RalriTia.BusinessObject.AuthenticationStatuses.Pending;
                    ReportError(DeclinedText());
                    _ = hub?.StopAsync();
                    throw new CommunicationException(DeclinedText());
                }
                if (!result.IsSuccessStatusCode)
                {
                    // Do not forward the server's text.
                    throw new CommunicationException($"Main Unit {address.Host} answered {(int)result.StatusCode} to operation '{envelope.Operation}'; both units may need the same version");
                }

                string json = await result.Content.ReadAsStringAsync();

                ServerOperationResult? responseEnvelope = LinkedUnitWire.Deserialize<ServerOperationResult>(json);
                if (responseEnvelope is null)
                {
                    // Success but empty body
                    throw new CommunicationException($"Empty answer from Main Unit {address.Host} to operation '{envelope.Operation}'");
                }
                return responseEnvelope;
            }
        }

        /// <summary>
        /// Sends this unit's current state to the Main Unit over the hub; does nothing while the hub is not connected.
        /// </summary>
        public async System.Threading.Tasks.Task PushClientState(RalriTia.BusinessObject.CurrentServerState state)
        {
            // The hub is read once so it cannot be swapped or cleared between the check and the
            // invoke.
            HubConnection? currentHub = hub;
            if (currentHub is null || currentHub.State != HubConnectionState.Connected)
            {
                return;
            }
            // Failures are logged at debug level and swallowed; the state is not queued or resent.
            try
            {
                await currentHub.InvokeAsync("PushState", LinkedUnitWire.Serialize(state));
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Failed to push state to the Main Unit: {Message}", ex.Message);
            }
        }
        //#endregion API------------

        //#region private members----------------
        private void ApplyMainUnitIdentity(Guid? uuid, string? name, string? hardwareId)
        {
            // There is nothing to show without a uuid or a name, so an empty Hello leaves the
            // known identity as it is.
            if (uuid is null && string.IsNullOrWhiteSpace(name))
            {
                return;
            }
            // An empty hardware id keeps the one already published. Hello passes null, so only
            // Register answers can set it.
            string? hardware_id = string.IsNullOrWhiteSpace(hardwareId) ? mainUnitIdentitySubject.Value?.HardwareId : hardwareId;
            var identity = new MainUnitIdentity(uuid, string.IsNullOrWhiteSpace(name) ? null : name!.Trim(), hardware_id);
            // Publishes only when == says the new value differs from the current one, so repeated
            // Hellos with the same data do not wake subscribers.
            if (identity == mainUnitIdentitySubject.Value)
            {
                return;
            }
            mainUnitIdentitySubject.OnNext(identity);
        }

        private void ApplyServerInfo(string? appVersion, string? dataModelHash, bool hasOutput, bool hasLightingLicense)
        {
            ServerHasOutput = hasOutput;
            ServerHasLightingLicense = hasLightingLicense;
            ServerAppVersion = appVersion;
            ServerDataModelHash = dataModelHash;
            // The same literal RegisterAsync sends as this unit's DataModelHash; an empty hash
            // from the server gives no warning.
            string ownHash = "403afdd5e34c8ba25ba3b8c01d4a2da7f72d91f0aaeeb9b4d694a226f3ae1b8f";
            if (!string.IsNullOrEmpty(dataModelHash) && dataModelHash != ownHash)
            {
                string ownVersion = configManager.GetCurrentVersion(false);
                // Equal or unknown app versions mean the builds differ under one version number,
                // so the text cannot name two versions; otherwise both are quoted.
                VersionWarning = string.IsNullOrEmpty(appVersion) || appVersion == ownVersion
                    ? "The Main Unit and this unit run different builds of the software; update both to the same version"
                    : $"The Main Unit runs version {appVersion} and this unit runs {ownVersion}; update both to the same version";
                // Logged on every call with a mismatch, that is after each Register and each
                // Hello.
                log.LogWarning("Main Unit {Host} runs {ServerVersion}, this unit runs {OwnVersion}: update both to the same version", address.Host, appVersion, ownVersion);
            }
            else
            {
                VersionWarning = null;
            }
        }

        /// <summary>
        /// Every message reaches lastErrorSubject. null also clears lastLoggedError, so the same
        /// failure after a recovery is logged as a warning again. Example: A, A, null, A logs a
        /// warning, a debug line, nothing, then a warning.
        /// </summary>
        private void ReportError(string? message)
        {
            lastErrorSubject.OnNext(message);
            if (message is null)
            {
                lastLoggedError = null;
                return;
            }
            if (message != lastLoggedError)
            {
                lastLoggedError = message;
                log.LogWarning("Main Unit {Host}: {Message}", address.Host, message);
            }
            else
            {
                log.LogDebug("Main Unit {Host}: {Message} (retrying)", address.Host, message);
            }
        }

        /// <summary>
        /// Uri.Authority drops the default port 80 and keeps any other, as in 'host:8000'; before a
        /// base is set, the parsed host is used.
        /// </summary>
        private string MainUnitName => baseUri?.Authority ?? address.Host;
        /// <summary>
        /// Uses the current culture's short time pattern; empty when no loss is recorded.
        /// </summary>
        private string LinkLostTime => linkLostAt?.ToString("t") ?? string.Empty;

        private string NotAnsweredText()
            => $"Main Unit {MainUnitName} has not answered since {LinkLostTime}; retrying";

        private string PendingText()
            => $"Main Unit {address.Host} has not approved this unit yet; approve this Satellite Unit on the Main Unit";

        private string DeclinedText()
            => $"the Main Unit declined this unit (its approval was removed); approve it again on the Main Unit";

        /// <summary>
        /// A response with a status is described by its code first, and a 429 gets its own wait
        /// text. A TaskCanceledException is the http timeout, and anything else, such as a refused
        /// socket, gets the general did-not-answer text.
        /// </summary>
        private string DescribeConnectFailure(Exception ex)
        {
            if (ex is HttpRequestException { StatusCode: HttpStatusCode rejected })
            {
                if (rejected == HttpStatusCode.TooManyRequests)
                {
                    return $"Main Unit {address.Host} is still handling this unit's earlier requests; wait a few seconds and try again";
                }
                return $"Main Unit {address.Host} answered {(int)rejected} on {PortText}; both units may need the same version";
            }
            if (ex is TaskCanceledException)
            {
                return $"Main Unit {address.Host} did not answer on {PortText} within {OperationTimeout.TotalSeconds:0} s; check that it is on, on the same network and that no firewall blocks the port";
            }
            return $"Main Unit {address.Host} did not answer on {PortText}; check that it is on, on the same network and that no firewall blocks the port";
        }

        /// <summary>
        /// Absolute URL of the Main Unit's web server, e.g. "http://203.0.113.10:80". The address carries no scheme, so
        /// we connect with plain HTTP and relative URLs resolve against this base.
        /// </summary>
        internal static Uri BuildBaseUri(IPAddress address, int port)
        {
            // IPv6 literals need square brackets in the host of a URI.
            var builder = new UriBuilder(Uri.UriSchemeHttp,
                address.AddressFamily == AddressFamily.InterNetworkV6 ? $"[{address}]" : address.ToString(), port);
            // UriBuilder gives the root path "/", so the relative API paths resolve directly under
            // the host.
            return builder.Uri;
        }

        /// <summary>
        /// Swaps cts and runTask out before awaiting, so a second call finds nothing to stop.
        /// Connect and Disconnect call it under connectLock; DisposeAsync calls it without the
        /// lock.
        /// </summary>
        private async System.Threading.Tasks.Task StopAsync()
        {
            var cts = this.cts;
            System.Threading.Tasks.Task? task = runTask;
            this.cts = null;
            runTask = null;
            if (cts is null)
            {
                return;
            }
            // Cancelling ends the delays, the Register and, through the registration in
            // RunHubAsync, the hub wait.
            await cts.CancelAsync();
            if (task is not null)
            {
                try
                {
                    // Waits for the loop to finish so it no longer touches shared fields; whatever
                    // it throws is ignored.
                    await task;
                }
                catch
                {
                    // ignore
                }
            }
            // Disposed only after the loop has ended, so its token is not used after disposal.
            cts.Dispose();
        }

        /// <summary>
        /// A failed Register with a verdict of its own: the Main Unit answered and refused us. Distinct from a failed
        /// attempt where nobody answered, so the loop can report the refusal and its status.
        /// </summary>
        private sealed class LinkedUnitDeniedException : System.Exception
        {
            public LinkedUnitDeniedException(RalriTia.BusinessObject.AuthenticationStatuses status, string message)
                : base(message)
            {
                this.Status = status;
            }

            /// <summary>
            /// RunAsync copies this into AuthenticationStatus when it catches the exception; every
            /// throw in this class's callers passes Failed.
            /// </summary>
            public RalriTia.BusinessObject.AuthenticationStatuses Status { get; }
        }

        /// <summary>Reconnects after the given delays, reporting each retry first, and stops once the delays are used up.</summary>
        private sealed class ReconnectPolicy : Microsoft.AspNetCore.SignalR.Client.IRetryPolicy
        {
            private readonly System.TimeSpan[] delays;
            private readonly System.Action<long> beforeRetry;

            public ReconnectPolicy(System.TimeSpan[] delays, System.Action<long> beforeRetry)
            {
                this.delays = delays;
                this.beforeRetry = beforeRetry;
            }

            /// <summary>
            /// Example with the five delays: PreviousRetryCount 0 to 4 calls beforeRetry with that
            /// count and returns 0, 2, 5, 10 and 10 s. At 5 it returns null, SignalR stops
            /// reconnecting and Closed is raised.
            /// </summary>
            public System.TimeSpan? NextRetryDelay(Microsoft.AspNetCore.SignalR.Client.RetryContext retryContext)
            {
                if (retryContext.PreviousRetryCount >= this.delays.Length)
                {
                    return null; // Reconnecting did not work within the patience: the link has to be re-established
                }
                this.beforeRetry(retryContext.PreviousRetryCount);
                return this.delays[retryContext.PreviousRetryCount];
            }
        }

        public async System.Threading.Tasks.ValueTask DisposeAsync()
        {
            // Stops the loop before the clients are disposed, so no request runs on a disposed
            // HttpClient.
            await StopAsync();
            http.Dispose();
            imageHttp.Dispose();
        }
        //#endregion private members----------------
    }
}
