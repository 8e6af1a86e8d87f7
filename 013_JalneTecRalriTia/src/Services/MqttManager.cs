/*
 * Keeps one MQTT client connected to a broker and routes incoming messages to two kinds of
 * listeners: triggers looked up by lowercased topic, and generic filter subscriptions matched with
 * MQTT wildcard rules. Connect stores the client and its options, and a single background
 * watchdog, started on the first Connect and ended by DisposeAsync, reconnects every five seconds
 * after a lost connection. Connect and the watchdog share connectLock, and both run AfterConnect,
 * which re-subscribes every remembered topic and publishes online availability. Disconnect and
 * DisposeAsync publish offline availability before a clean disconnect. Two helpers also update the
 * local Mosquitto password file and signal Mosquitto to reload.
 */
using MQTTnet;
using MQTTnet.Protocol;
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio.Contract;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Services;

// MQTTとの通信を管理するクラス
public class MqttManager : IAsyncDisposable, IMqttSender, IMqttManager
{
    private readonly ILogger log;
    private readonly MQTTnet.MqttClientFactory mqttFactory = new();
    private IMqttClient? mqttClient;
    private MqttClientOptions? currentOptions;
    private string? availabilityTopic;
    private Task? watchdogTask;
    /// <summary>
    /// Trigger registrations per lowercased topic. ForcedArgument comes from a [payload] address,
    /// StartPayload and StopPayload choose true or false by exact payload match, and ValueMode
    /// passes the payload text through unchanged.
    /// </summary>
    private readonly ConcurrentDictionary<string, List<(TriggerInstance Instance, bool? ForcedArgument, string? StartPayload, string? StopPayload, bool ValueMode)>> triggers = new();
    /// <summary>
    /// Original-case topic patterns registered by triggers, replayed by AfterConnect after each
    /// reconnect; a pattern registered twice appears twice.
    /// </summary>
    private readonly ConcurrentBag<string> subscribedTopics = new();
    /// <summary>
    /// Generic handlers keyed by a per-call id; each handler receives the topic, the payload text
    /// and the retain flag.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, (string TopicFilter, Func<string, string, bool, Task> Handler)> genericSubscriptions = new();
    /// <summary>
    /// Number of live generic subscriptions per exact filter string; the keys are replayed on
    /// reconnect, and a filter is unsubscribed when its count reaches zero.
    /// </summary>
    private readonly ConcurrentDictionary<string, int> genericFilterRefCounts = new();
    private readonly Haukcode.Reactive.Subjects.ISubjectWithValue<bool> connectionChangedSubject =
        new Haukcode.Reactive.Subjects.SubjectWithValue<bool>(false, true);
    /// <summary>
    /// Serialises Connect with the watchdog's reconnect so that only one ConnectAsync plus
    /// AfterConnect runs at a time.
    /// </summary>
    private readonly SemaphoreSlim connectLock = new(1, 1);
    /// <summary>
    /// Cancelled by DisposeAsync to end the watchdog loop.
    /// </summary>
    private readonly CancellationTokenSource shutdownCts = new();

    public MqttManager(ILogger<MqttManager> logger)
    {
        log = logger;
    }

    /// <summary>
    /// Read-only view of the connection state: true after each AfterConnect, false after a lost
    /// connection or a Disconnect.
    /// </summary>
    public Haukcode.Reactive.Linq.IObservableWithValue<bool> ConnectionChanged => Haukcode.Reactive.Linq.Observable.AsObservableWithValue(connectionChangedSubject);

    // Mosquittoのパスワードファイルを更新する
    public void UpdateMosquittoPassword(string username, string password)
    {
        string passwordFile = "/data/_system/mosquitto-password1883";
        string passwdApplication = "/usr/bin/mosquitto_passwd";

        if (!File.Exists(passwdApplication))
        {
            throw new FileNotFoundException("mosquitto_passwd application not found.");
        }

        if (!File.Exists(passwordFile))
        {
            throw new FileNotFoundException("Password file not found.");
        }

        log.LogDebug("Updating Mosquitto password for user {Username}", username);

        var startInfo = new ProcessStartInfo
        {
            FileName = passwdApplication,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            CreateNoWindow = true
        };
        // -b runs mosquitto_passwd in batch mode, taking the password from the command line;
        // ArgumentList passes each value as a separate argument, so spaces need no quoting.
        startInfo.ArgumentList.Add("-b");
        startInfo.ArgumentList.Add(passwordFile);
        startInfo.ArgumentList.Add(username);
        startInfo.ArgumentList.Add(password);

        using var process = Process.Start(startInfo)!;
        process.WaitForExit();
        if (process.ExitCode != 0)
        {
            // Standard error is read only when the exit code is non-zero, and its text becomes
            // part of the exception message.
            string error = process.StandardError.ReadToEnd();
            throw new Exception("Error updating password: " + error);
        }
    }

    // Mosquittoに設定の再読み込みを指示する
    public void SendSIGHUPToMosquitto()
    {
        SendSIGHUPToMosquitto("/run/mosquitto/mosquitto.pid");
    }

    private static void SendSIGHUPToMosquitto(string pidFilePath)
    {
        if (!File.Exists(pidFilePath))
        {
            throw new FileNotFoundException("PID file not found.");
        }

        // The pid file must hold a single decimal integer; surrounding whitespace, such as a
        // trailing newline, is trimmed first.
        if (!int.TryParse(File.ReadAllText(pidFilePath).Trim(), out var pid))
        {
            throw new Exception("Invalid PID.");
        }

        // The kill command is started by name and resolved from PATH; a non-zero exit, for example
        // when no process has that pid, becomes an exception.
        using var process = Process.Start(new ProcessStartInfo
        {
            FileName = "kill",
            Arguments = $"-HUP {pid}",
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            CreateNoWindow = true
        })!;
        process.WaitForExit();
        if (process.ExitCode != 0)
        {
            string error = process.StandardError.ReadToEnd();
            throw new Exception("Error sending SIGHUP signal: " + error);
        }
    }

    // MQTTブローカーに接続したときの処理
    public async Task Connect(string username, string password, string tcpServer = "localhost", int port = 1883, string? availabilityTopic = null)
    {
        // 既存の接続を切断する
        await Disconnect();

        // A new client is created on every Connect, because Disconnect has already disposed the
        // previous one.
        var client = mqttFactory.CreateMqttClient();
        // A port written in tcpServer wins over the port parameter. For example, "broker:8883"
        // connects to 8883, while "broker" or an invalid port falls back to port.
        var server = MqttServerAddress.Parse(tcpServer);

        var optionsBuilder = new MqttClientOptionsBuilder()
            .WithTcpServer(server.Host, server.Port ?? port)
            .WithCredentials(username, password);

        // Connectionが切れたときにオフラインと通知する
        if (!string.IsNullOrEmpty(availabilityTopic))
        {
            // The broker publishes this retained offline message itself if the connection drops
            // without a clean disconnect; AfterConnect later overwrites it with online.
            optionsBuilder = optionsBuilder.WithWillTopic(availabilityTopic)
                                 .WithWillPayload("offline")
                                 .WithWillRetain(true)
                                 .WithWillQualityOfServiceLevel(MqttQualityOfServiceLevel.AtLeastOnce);
        }

        await connectLock.WaitAsync();
        try
        {
            // Client and options are stored before ConnectAsync. If the first connect throws, the
            // exception reaches the caller, but the watchdog keeps retrying with these options.
            mqttClient = client;
            this.availabilityTopic = availabilityTopic;
            currentOptions = optionsBuilder.Build();

            client.ApplicationMessageReceivedAsync += ApplicationMessageReceived;
            // The lambda captures this particular client, so OnClientDisconnected can ignore
            // events from a client that has since been replaced.
            client.DisconnectedAsync += e => OnClientDisconnected(client, e);

            // 接続されていなければバックグラウンドで再接続する。
            // mosquittoの再起動などでハードウェア再起動なしで復旧できるように。
            watchdogTask ??= Task.Run(ReconnectWatchdog);

            await client.ConnectAsync(currentOptions);
            await AfterConnect(client);
        }
        finally
        {
            connectLock.Release();
        }
    }

    // 接続が確立した直後の初期化処理（接続するたびに必ず実行する）
    private async Task AfterConnect(IMqttClient client)
    {
        // Announces this machine on the ralritia topic and listens to everything under it.
        await client.PublishStringAsync("ralritia", "Started - " + Environment.MachineName);
        await client.SubscribeAsync("ralritia/#");

        // 切断後の再接続のたびに、それまでにサブスクライブしたトピックを再登録する
        foreach (var topic in subscribedTopics)
        {
            await client.SubscribeAsync(topic);
        }

        // Generic filters are replayed from the reference-count keys, so each filter is subscribed
        // once however many handlers share it.
        foreach (var filter in genericFilterRefCounts.Keys)
        {
            await client.SubscribeAsync(filter);
        }

        if (!string.IsNullOrEmpty(availabilityTopic))
        {
            await client.PublishAsync(new MqttApplicationMessageBuilder()
                .WithTopic(availabilityTopic)
                .WithPayload("online")
                .WithRetainFlag()
                .WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtLeastOnce)
                .Build());
        }

        // Raised last, after the subscriptions and the availability message have been sent.
        connectionChangedSubject.OnNext(true);
    }

    private Task OnClientDisconnected(IMqttClient client, MqttClientDisconnectedEventArgs e)
    {
        // Only the current client counts, and only if it had been connected. Disconnect nulls
        // mqttClient first, and a failed connect attempt does not set ClientWasConnected, so
        // neither case produces this warning.
        if (ReferenceEquals(mqttClient, client) && e.ClientWasConnected)
        {
            log.LogWarning("MQTT connection lost ({Reason}); reconnecting in the background",
                string.IsNullOrEmpty(e.ReasonString) ? e.Reason.ToString() : e.ReasonString);
            connectionChangedSubject.OnNext(false);
        }
        return Task.CompletedTask;
    }

    private static readonly TimeSpan ReconnectInterval = TimeSpan.FromSeconds(5);

    // 切断を検出したら一定間隔で再接続を試み、成功したら初期化処理を再実行する
    private async Task ReconnectWatchdog()
    {
        while (!shutdownCts.IsCancellationRequested)
        {
            try
            {
                // The delay comes first, so each check happens at least five seconds after the
                // previous attempt; a cancellation during the wait ends the loop through the
                // filtered catch.
                await Task.Delay(ReconnectInterval, shutdownCts.Token);

                var client = mqttClient;
                // A quick check without the lock: there is nothing to do while connected or before
                // any Connect.
                if (client is null || client.IsConnected || currentOptions is null)
                {
                    continue;
                }

                await connectLock.WaitAsync(shutdownCts.Token);
                try
                {
                    // Checked again under the lock because Connect or Disconnect may have replaced
                    // the client, or Connect may have reconnected it, during the wait.
                    if (!ReferenceEquals(mqttClient, client) || client.IsConnected)
                    {
                        continue;
                    }

                    // The same client object reconnects with the stored options, and AfterConnect
                    // replays the subscriptions because the new session may not hold them.
                    await client.ConnectAsync(currentOptions);
                    await AfterConnect(client);
                    log.LogInformation("MQTT connection (re)established");
                }
                finally
                {
                    connectLock.Release();
                }
            }
            catch (OperationCanceledException) when (shutdownCts.IsCancellationRequested)
            {
                break;
            }
            catch (Exception ex)
            {
                // A failed attempt is only logged at debug level, and the loop retries after the
                // next interval.
                log.LogDebug("MQTT reconnect attempt failed: {Message}", ex.Message);
            }
        }
    }

    // ブローカーからメッセージを受け取ったときの処理
    private async Task ApplicationMessageReceived(MqttApplicationMessageReceivedEventArgs e)
    {
        // The payload is decoded to text once and shared by the triggers and the generic handlers.
        var payloadString = e.ApplicationMessage.ConvertPayloadToString();
        log.LogDebug("Received MQTT message on topic {Topic}: {Payload}", e.ApplicationMessage.Topic, payloadString);

        // 受信したメッセージを指定したアクションに渡す
        if (triggers.TryGetValue(e.ApplicationMessage.Topic.ToLower(), out var triggerInstances))
        {
            foreach (var (instance, forcedArgument, startPayload, stopPayload, valueMode) in triggerInstances)
            {
                var actualArgument = false;

                // Order of precedence: value mode, then a forced argument from a [payload]
                // address, then a bare boolean payload, then start/stop payload matching.
                if (valueMode)
                {
                    await instance.Action(instance.Id, payloadString);
                    actualArgument = true;
                }
                else if (forcedArgument.HasValue)
                {
                    await instance.Action(instance.Id, forcedArgument.Value);
                    actualArgument = forcedArgument.Value;
                }
                else if (string.IsNullOrEmpty(startPayload) && string.IsNullOrEmpty(stopPayload))
                {
                    // With neither a start nor a stop payload, a payload that BoolParser cannot
                    // read still fires the action, with true.
                    var boolResult = BoolParser.Parse(payloadString);
                    if (boolResult.HasValue)
                    {
                        await instance.Action(instance.Id, boolResult.Value);
                        actualArgument = boolResult.Value;
                    }
                    else
                    {
                        await instance.Action(instance.Id, true);
                        actualArgument = true;
                    }
                }
                else
                {
                    // Example: with start "1" and stop "0", payload "0" calls the action with
                    // false, while payload "2" calls nothing and actualArgument stays false. If
                    // both payloads are equal, both branches run and false is applied last.
                    if (!string.IsNullOrEmpty(startPayload) && string.Equals(startPayload, payloadString))
                    {
                        await instance.Action(instance.Id, true);
                        actualArgument = true;
                    }

                    if (!string.IsNullOrEmpty(stopPayload) && string.Equals(stopPayload, payloadString))
                    {
                        await instance.Action(instance.Id, false);
                        actualArgument = false;
                    }
                }

                // Each matched trigger is notified of the resolved value and the raw text, even
                // when no action ran.
                instance.InjectReceivedData.OnNext((actualArgument, payloadString));
            }
        }

        // 汎用トピック購読者へ通知する
        foreach (var subscription in genericSubscriptions.Values)
        {
            // Generic filters use MQTT wildcard matching, so a filter of "a/#" receives a message
            // on "a/b/c".
            if (MqttTopicFilterComparer.Compare(e.ApplicationMessage.Topic, subscription.TopicFilter) != MqttTopicFilterCompareResult.IsMatch)
            {
                continue;
            }

            // A failing handler is logged and does not stop the remaining handlers.
            try
            {
                await subscription.Handler(e.ApplicationMessage.Topic, payloadString, e.ApplicationMessage.Retain);
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "MQTT subscription handler for {Filter} failed: {Message}", subscription.TopicFilter, ex.Message);
            }
        }
    }

    // MQTTプローカーとの接続を切る
    public async Task Disconnect()
    {
        var client = mqttClient;
        if (client is null)
        {
            return;
        }

        // Cleared before any await, so the watchdog and OnClientDisconnected treat this client as
        // gone.
        mqttClient = null;
        try
        {
            if (client.IsConnected)
            {
                // A clean disconnect stops the broker from sending the will message, so offline is
                // published explicitly first.
                await PublishAvailabilityOffline(client);

                var disconnectOptions = mqttFactory.CreateClientDisconnectOptionsBuilder().Build();
                await client.DisconnectAsync(disconnectOptions);
            }
        }
        catch (Exception ex)
        {
            log.LogWarning(ex, "Failure during MQTT disconnect: {Message}", ex.Message);
        }
        finally
        {
            // The client is disposed even when publishing or disconnecting fails.
            client.Dispose();
        }

        // Emitted whenever a client existed, whether or not it was still connected.
        connectionChangedSubject.OnNext(false);
    }

    private async Task PublishAvailabilityOffline(IMqttClient client)
    {
        if (string.IsNullOrEmpty(availabilityTopic))
        {
            return;
        }

        try
        {
            await client.PublishAsync(new MqttApplicationMessageBuilder()
                .WithTopic(availabilityTopic)
                .WithPayload("offline")
                .WithRetainFlag()
                .WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtLeastOnce)
                .Build());
        }
        catch (Exception ex)
        {
            // A failure here is logged and swallowed, so the caller still goes on to disconnect.
            log.LogDebug(ex, "Failed to publish offline availability: {Message}", ex.Message);
        }
    }

    // MQTTManagerInstanceが破棄されるときの処理
    public async ValueTask DisposeAsync()
    {
        // Cancelling first stops the watchdog from reconnecting while the client is being torn
        // down.
        await shutdownCts.CancelAsync();

        var client = mqttClient;
        if (client is not null)
        {
            try
            {
                // Triggers are unsubscribed and cleared here; generic subscriptions are left as
                // they are.
                await ClearTriggers();
                await PublishAvailabilityOffline(client);

                var disconnectOptions = mqttFactory.CreateClientDisconnectOptionsBuilder().Build();
                await client.DisconnectAsync(disconnectOptions);
                client.Dispose();
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failure during dispose of MQTTManager: {Message}", ex.Message);
            }
        }
    }

    // すべてのトリガーを削除し、購読しているトピックを解除する。　
    public async Task ClearTriggers()
    {
        // Unsubscribing is skipped while offline, but the trigger table is cleared in either case.
        if (mqttClient?.IsConnected ?? false)
        {
            try
            {
                foreach (var topic in subscribedTopics)
                {
                    await mqttClient!.UnsubscribeAsync(topic);
                }
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to unsubscribe from topics: {Message}", ex.Message);
            }
        }
        triggers.Clear();
    }

    public async Task AddTrigger(string address, string startPayload, string stopPayload, TriggerInstance inputTrigger)
    {
        if (string.IsNullOrWhiteSpace(address))
        {
            throw new ArgumentNullException();
        }

        // Example: the address "dev/[payload]/cmd" with start "on" and stop "off" registers
        // "dev/on/cmd" forced to true and "dev/off/cmd" forced to false; a blank payload registers
        // nothing for that side.
        if (address.Contains("[payload]", StringComparison.OrdinalIgnoreCase))
        {
            if (!string.IsNullOrWhiteSpace(startPayload))
            {
                await InternalAddPattern(address.Replace("[payload]", startPayload, StringComparison.OrdinalIgnoreCase), inputTrigger, true, null, null);
            }
            if (!string.IsNullOrWhiteSpace(stopPayload))
            {
                await InternalAddPattern(address.Replace("[payload]", stopPayload, StringComparison.OrdinalIgnoreCase), inputTrigger, false, null, null);
            }
        }
        else
        {
            // Without the placeholder, the single topic is registered, and the payload text
            // decides true or false when a message arrives.
            await InternalAddPattern(address, inputTrigger, null, startPayload, stopPayload);
        }
    }

    /// <summary>
    /// 値モードのトリガーを登録する。受信したメッセージの本文をそのままトリガーインスタンスの受信値として通知する。
    /// </summary>
    public Task AddValueTrigger(string address, TriggerInstance inputTrigger)
    {
        if (string.IsNullOrWhiteSpace(address))
        {
            throw new ArgumentNullException(nameof(address));
        }

        return InternalAddPattern(address, inputTrigger, null, null, null, valueMode: true);
    }

    private async Task InternalAddPattern(string pattern, TriggerInstance inputTrigger, bool? forcedArgument,
        string? startPayload, string? stopPayload, bool valueMode = false)
    {
        // Keys are lowercased to match the lookup in ApplicationMessageReceived, while the broker
        // subscription keeps the original case.
        var key = pattern.ToLower();
        if (!triggers.TryGetValue(key, out var triggerList))
        {
            triggerList = [];
            triggers.TryAdd(key, triggerList);
        }

        triggerList.Add((inputTrigger, forcedArgument, startPayload, stopPayload, valueMode));

        subscribedTopics.Add(pattern);

        // While offline, the subscription happens in AfterConnect on the next connect.
        if (mqttClient is not null && mqttClient.IsConnected)
        {
            await mqttClient.SubscribeAsync(pattern);
        }
    }

    // 指定したトピックに対してメッセージを送信する
    public Task SendAsync(string topic, string data)
    {
        // A missing client throws, while a client that exists but is disconnected drops the
        // message silently.
        if (mqttClient is null)
        {
            throw new InvalidOperationException("MQTT client is not connected.");
        }

        if (mqttClient.IsConnected)
        {
            return mqttClient.PublishStringAsync(topic, data);
        }

        return Task.CompletedTask;
    }

    // 送信処理
    public Task Publish(string topic, string payload)
    {
        return SendAsync(topic, payload);
    }

    // 接続状態を返す
    public bool IsConnected => mqttClient?.IsConnected ?? false;

    // RetainフラグやQoSを指定して発行する
    public Task Publish(string topic, string payload, bool retain, MqttQualityOfServiceLevel qos = MqttQualityOfServiceLevel.AtMostOnce)
    {
        // MqttClientのローカル変数にキャッシュすることでスレッド安全にする
        var client = mqttClient;
        // Unlike SendAsync, this overload throws whenever the client is not connected.
        if (client is null || !client.IsConnected)
        {
            throw new InvalidOperationException("MQTT client is not connected.");
        }

        var message = new MqttApplicationMessageBuilder()
            .WithTopic(topic)
            .WithPayload(payload)
            .WithRetainFlag(retain)
            .WithQualityOfServiceLevel(qos)
            .Build();

        return client.PublishAsync(message);
    }

    // 指定したトピックを購読し、メッセージ受信時に指定したハンドラを呼び出す
    public IDisposable SubscribeTopic(string topicFilter, Func<string, string, bool, Task> handler)
    {
        if (string.IsNullOrWhiteSpace(topicFilter))
        {
            throw new ArgumentNullException(nameof(topicFilter));
        }
        ArgumentNullException.ThrowIfNull(handler);

        var id = Guid.NewGuid();
        genericSubscriptions.TryAdd(id, (topicFilter, handler));

        // The first subscription to a filter stores 1, and each later one with the same exact
        // string increments the count.
        genericFilterRefCounts.AddOrUpdate(topicFilter, 1, (_, count) => count + 1);

        var client = mqttClient;
        if (client is not null && client.IsConnected)
        {
            // The subscribe call is not awaited; while offline, AfterConnect subscribes the filter
            // on the next connect.
            _ = client.SubscribeAsync(topicFilter);
        }

        return new GenericSubscription(this, id, topicFilter);
    }

    private void RemoveSubscription(Guid id, string topicFilter)
    {
        genericSubscriptions.TryRemove(id, out _);

        // Decrements the count, or inserts 0 for an unknown filter. Example: two subscribers to
        // "a/#" bring the count to 2; the first dispose leaves 1 and keeps the broker
        // subscription, and the second reaches 0.
        var remaining = genericFilterRefCounts.AddOrUpdate(topicFilter, 0, (_, count) => count - 1);

        // 同じフィルタを最後に購読していた場合、かつフィルタがトリガーパターンと重複しない場合のみ購読解除する
        if (remaining <= 0)
        {
            genericFilterRefCounts.TryRemove(topicFilter, out _);

            var client = mqttClient;
            // A trigger with the same lowercased topic still needs the broker subscription, so in
            // that case it is kept.
            if (client is not null && client.IsConnected && !triggers.ContainsKey(topicFilter.ToLower()))
            {
                _ = client.UnsubscribeAsync(topicFilter);
            }
        }
    }

    // SubscribeTopicの戻り値。Disposeで購読を解除する
    private sealed class GenericSubscription : IDisposable
    {
        private readonly MqttManager owner;
        private readonly Guid id;
        private readonly string topicFilter;
        private bool disposed;

        public GenericSubscription(MqttManager owner, Guid id, string topicFilter)
        {
            this.owner = owner;
            this.id = id;
            this.topicFilter = topicFilter;
        }

        public void Dispose()
        {
            // Repeated Dispose calls are ignored, so this subscription decrements the reference
            // count only once.
            if (disposed)
            {
                return;
            }

            disposed = true;
            owner.RemoveSubscription(id, topicFilter);
        }
    }
}
