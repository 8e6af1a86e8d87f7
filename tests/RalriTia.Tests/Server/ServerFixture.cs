using System.Diagnostics;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.FileIO;

namespace RalriTia.Tests.Server;

[CollectionDefinition("Server")]
public class ServerCollection : ICollectionFixture<ServerFixture>
{
}

/// <summary>
/// The server as the unit runs it: JalneTec.RalriTia.dll started once as a process, with a fresh
/// data folder and temp folder, on a free loopback port, logged in as the administrator that the
/// first start creates. Stopped with SIGINT, as Ctrl+C stops it, and checked to exit cleanly.
/// </summary>
public sealed class ServerFixture : IAsyncLifetime
{
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);
    private readonly StringBuilder output = new();
    private Process process;

    public string Root { get; } = Directory.CreateTempSubdirectory("ralritia-server").FullName;
    public string DataFolder => Path.Combine(Root, "data");
    public HttpClient Http { get; private set; }
    public int AdminUserId { get; private set; }
    public string Token { get; set; }

    public string Output
    {
        get { lock (output) return output.ToString(); }
    }

    public async Task InitializeAsync()
    {
        var repo = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(repo, "RalriTia.slnx")))
            repo = Path.GetDirectoryName(repo.TrimEnd(Path.DirectorySeparatorChar));
        var configuration = typeof(ServerFixture).Assembly.GetCustomAttribute<AssemblyConfigurationAttribute>().Configuration;
        var dll = Path.Combine(repo, "013_JalneTecRalriTia", "bin", configuration, "net10.0", "JalneTec.RalriTia.dll");
        var port = FreePort();
        Directory.CreateDirectory(DataFolder);
        if (MainUnitAddress != null)
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(DataFolder, "settings")).FullName, "host-config.json"), JsonSerializer.Serialize(new { MainUnitAddress }));
        Directory.CreateDirectory(Path.Combine(Root, "tmp"));

        var start = new ProcessStartInfo("dotnet", $"\"{dll}\"")
        {
            RedirectStandardOutput = true, RedirectStandardError = true, RedirectStandardInput = true,
            WorkingDirectory = Path.GetDirectoryName(dll)
        };
        start.Environment["RALRITIA_DATA_FOLDER"] = DataFolder;
        start.Environment["TMPDIR"] = Path.Combine(Root, "tmp");
        start.Environment["ASPNETCORE_URLS"] = $"http://127.0.0.1:{port}";
        process = new Process { StartInfo = start };
        process.OutputDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
        process.ErrorDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
        process.Start();
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();

        Http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}"), Timeout = TimeSpan.FromSeconds(60) };
        var deadline = DateTime.UtcNow.AddSeconds(120);
        while (true)
        {
            if (process.HasExited)
                throw new InvalidOperationException($"The server exited with {process.ExitCode}:\n{Output}");
            try
            {
                if ((await Http.GetAsync("/api/status")).IsSuccessStatusCode)
                    break;
            }
            catch (HttpRequestException)
            {
            }
            if (DateTime.UtcNow > deadline)
                throw new TimeoutException($"The server did not answer /api/status:\n{Output}");
            await Task.Delay(250);
        }

        // A Satellite Unit lists no users: its sessions sign in with the Main Unit's.
        if (MainUnitAddress != null)
            return;
        var users = await Send(HttpMethod.Get, "/api/website/login-users");
        AdminUserId = (int)users["data"].AsArray().First(u => (string)u["name"] == "Administrator")["userId"];
        Token = await Login(AdminUserId, "1111");
    }

    public async Task<string> Login(int userId, string pin, string password = null)
    {
        var login = await Send(HttpMethod.Post, "/api/website/login", new { userId, pin, password });
        Assert.True((bool)login["success"], login.ToJsonString());
        return (string)login["data"]["token"];
    }

    /// <summary>Sends the request with the session's token; fails on an HTTP error, returns the JSON body.</summary>
    public async Task<JsonNode> Send(HttpMethod method, string url, object body = null)
    {
        using var response = await Raw(method, url, body);
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{method} {url}: {(int)response.StatusCode} {text}");
        return text.Length == 0 ? null : JsonNode.Parse(text);
    }

    public Task<HttpResponseMessage> Raw(HttpMethod method, string url, object body = null, string token = null)
    {
        var request = new HttpRequestMessage(method, url);
        if (body != null)
            request.Content = body as HttpContent ?? JsonContent.Create(body, body.GetType(), options: Json);
        // The session's token unless another is given; an empty one sends none.
        if ((token ?? Token) is { Length: > 0 } bearer)
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", bearer);
        return Http.SendAsync(request);
    }

    public Task<JsonNode> Get(string url) => Send(HttpMethod.Get, url);
    public Task<JsonNode> Post(string url, object body = null) => Send(HttpMethod.Post, url, body ?? new { });
    public Task<JsonNode> Put(string url, object body = null) => Send(HttpMethod.Put, url, body ?? new { });
    public Task<JsonNode> Delete(string url) => Send(HttpMethod.Delete, url);

    /// <summary>
    /// Saves a new item from the template GET {route}/0 gives, under the given name, and reads it
    /// back by the id the save returns.
    /// </summary>
    public async Task<(int Id, JsonNode Item)> SaveNew(string route, string name, Action<JsonObject> set = null)
    {
        var model = (await Get($"{route}/0"))["data"].AsObject();
        model["name"] = name;
        set?.Invoke(model);
        var saved = await Post($"{route}/0", model);
        Assert.True((bool)saved["success"], saved.ToJsonString());
        var id = (int)saved["id"];
        return (id, (await Get($"{route}/{id}"))["data"]);
    }

    /// <summary>Polls until the condition holds or the time is up; returns whether it held.</summary>
    public static async Task<bool> Eventually(Func<Task<bool>> condition, int seconds = 10)
    {
        var deadline = DateTime.UtcNow.AddSeconds(seconds);
        while (!await condition())
        {
            if (DateTime.UtcNow > deadline)
                return false;
            await Task.Delay(100);
        }
        return true;
    }

    private UdpClient sacn;

    /// <summary>Uploads a 10 s sACN capture of universe 1 starting with the given slots as a cue; returns its id and code.</summary>
    public Task<(int Id, string Code)> UploadCue(string name, params byte[] slots) => UploadCue(name, 400, _ => slots);

    /// <summary>Uploads an sACN capture of universe 1 at 40 frames a second, each frame starting with the slots given for it.</summary>
    private async Task<(int Id, string Code)> UploadCue(string name, int frames, Func<int, byte[]> slots)
    {
        var path = Path.Combine(Root, name);
        var writer = new PCapAcnFileWriter(path, Guid.NewGuid(), "test");
        for (var i = 0; i < frames; i++)
        {
            var universe = new byte[512];
            slots(i).CopyTo(universe, 0);
            writer.Output(DmxDataOutputPacket.CreateFullFrame(0, Milliseconds.FromMS(i * 25), i, 1, null, universe, 1));
            writer.Output(DmxDataOutputPacket.CreateSync(0, Milliseconds.FromMS(i * 25), i, 1, null));
        }
        ((IDisposable)writer).Dispose();
        var form = new MultipartFormDataContent();
        var file = new ByteArrayContent(await File.ReadAllBytesAsync(path));
        file.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
        form.Add(file, "file", name);
        (await Raw(HttpMethod.Post, "/api/file/uploadcue", form)).EnsureSuccessStatusCode();
        var cue = (await Get("/api/website/cue/list"))["data"].AsArray().Single(c => (string)c["name"] == name);
        return ((int)cue["cueId"], (string)cue["code"]);
    }

    /// <summary>
    /// An sACN output of cosmos 1 to universe 1 of 127.0.0.1, saved once, and the socket that
    /// listens there.
    /// </summary>
    public async Task<UdpClient> SacnOutput()
    {
        if (sacn != null)
            return sacn;
        var acn = await OutputInstanceId("SACN");
        var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        socket.Bind(new IPEndPoint(IPAddress.Loopback, 5568));
        await SaveNew("/api/website/output", "Loopback sACN", o =>
        {
            o["outputInstanceId"] = acn;
            o["destination"] = "127.0.0.1";
            o["destinationAddress"] = "127.0.0.1";
        });
        return sacn = new UdpClient { Client = socket };
    }

    /// <summary>The instance id the unit offers for an output type (SACN, ARTNET, ...).</summary>
    public async Task<int> OutputInstanceId(string outputType)
    {
        var types = (await Get("/api/website/outputtypes"))["data"].AsArray();
        var type = types.FirstOrDefault(t => (string)t["outputType"] == outputType);
        Assert.True(type != null, $"No {outputType} output here: {types.ToJsonString()}\n{Output}");
        return (int)type["outputInstanceId"];
    }

    /// <summary>The slots of the first sACN packet of the universe that matches, or null after the timeout.</summary>
    public static async Task<byte[]> ReceiveSacn(UdpClient client, int universe, Func<byte[], bool> match, int seconds = 10)
    {
        using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(seconds));
        try
        {
            while (true)
            {
                var p = (await client.ReceiveAsync(cts.Token)).Buffer;
                if (p.Length > 126 && (p[113] << 8 | p[114]) == universe && match(p[126..]))
                    return p[126..];
            }
        }
        catch (OperationCanceledException)
        {
            return null;
        }
    }

    public async Task DisposeAsync()
    {
        sacn?.Dispose();
        try
        {
            if (!process.HasExited)
            {
                Assert.Equal(0, kill(process.Id, 2));
                var exited = await Task.WhenAny(process.WaitForExitAsync(), Task.Delay(TimeSpan.FromSeconds(60))) is Task t && process.HasExited;
                if (!exited)
                    process.Kill(true);
                Assert.True(exited, $"The server did not stop on SIGINT:\n{Output}");
            }
            Assert.True(process.ExitCode == 0, $"The server exited with {process.ExitCode}:\n{Output}");
        }
        finally
        {
            Http?.Dispose();
            process.Dispose();
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }

    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [DllImport("libc", SetLastError = true)]
    private static extern int kill(int pid, int sig);

    /// <summary>Waits until the server has stopped by itself and starts it again on the same data folder.</summary>
    public async Task StartAgain()
    {
        await process.WaitForExitAsync().WaitAsync(TimeSpan.FromSeconds(60));
        Assert.True(process.ExitCode == 0, $"The server exited with {process.ExitCode}:\n{Output}");
        Http.Dispose();
        process.Dispose();
        await InitializeAsync();
    }

    /// <summary>
    /// Uploads a 20 s sACN capture of universe 1 whose slots 1 and 2 give the second and the frame
    /// within it and slot 3 is 19; returns its id and code.
    /// </summary>
    public Task<(int Id, string Code)> UploadClockCue(string name) =>
        UploadCue(name, 800, i => [(byte)(i / 40), (byte)(i % 40), 19]);

    /// <summary>Set before the start, the unit starts as a Satellite Unit of this address (its host config).</summary>
    public string MainUnitAddress { get; init; }

    /// <summary>Sends Art-Net timecode of the stream on loopback, from 01:00:00:00 at 25 frames a second, until cancelled.</summary>
    public static Task SendArtNetTimecode(byte stream, CancellationToken cancellation) => Task.Run(async () =>
    {
        using var udp = new UdpClient();
        for (var f = 0; !cancellation.IsCancellationRequested; f++)
        {
            byte[] packet = [.. "Art-Net\0"u8, 0x00, 0x97, 0, 14, 0, stream, (byte)(f % 25), (byte)(f / 25 % 60), (byte)(f / 1500), 1, 1];
            await udp.SendAsync(packet, packet.Length, new IPEndPoint(IPAddress.Loopback, 6454));
            await Task.Delay(40);
        }
    });

    /// <summary>Creates an API key of the type; returns the key.</summary>
    public async Task<string> CreateApiKey(string name, string type)
    {
        var created = await Post("/api/website/api-keys", new { name, type });
        Assert.True((bool)created["success"], created.ToJsonString());
        return (string)created["data"]["apiKey"];
    }

    /// <summary>Sets one switch of the host config through its own route.</summary>
    public async Task SetHostConfig(string name, bool on)
    {
        var config = (await Get("/api/config/hostconfig")).AsObject();
        config[name] = on;
        await Send(HttpMethod.Post, "/api/config/hostconfig", config);
    }

    /// <summary>1 s of silence as a WAV file, 8 kHz mono 16 bit.</summary>
    public static byte[] SilentWav()
    {
        var wav = new MemoryStream();
        var w = new BinaryWriter(wav);
        w.Write("RIFF"u8); w.Write(36 + 16000); w.Write("WAVEfmt "u8); w.Write(16); w.Write((short)1); w.Write((short)1);
        w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16); w.Write("data"u8); w.Write(16000); w.Write(new byte[16000]);
        return wav.ToArray();
    }

    /// <summary>Imports the sound file and gives the sound the list shows for it.</summary>
    public async Task<JsonNode> ImportSound(byte[] file, string name)
    {
        var form = new MultipartFormDataContent { { new ByteArrayContent(file), "file", name } };
        var imported = await Send(HttpMethod.Post, "/api/website/sound/import", form);
        Assert.True((bool)imported["success"], imported.ToJsonString());
        return (await Get("/api/website/sound/list"))["data"].AsArray().Single(s => (string)s["name"] == Path.GetFileNameWithoutExtension(name));
    }
}
