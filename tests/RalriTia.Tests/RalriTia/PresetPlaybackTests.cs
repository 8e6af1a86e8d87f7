/*
 * Drives a fixture manager through fakes. Storage and config are dispatch proxies that answer only
 * the members a test names, one four-channel fixture F1 starts at channel 1, and a port operation
 * manager ticks on two 25 ms timers. The first test sends output as sACN to a loopback socket and
 * reads the slots back. The second reads the manager's control data directly to watch a preset
 * give way to the ambient look. Each test disposes the port operation manager in a finally block,
 * before its using timers are disposed at method exit.
 */
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.StreamIO;
using Microsoft.Extensions.Logging.Abstractions;

namespace RalriTia.Tests.RalriTia;

public class PresetPlaybackTests
{
    private const int AcnPort = 27568;

    /// <summary>Answers the interface members a test names, and the empty default for the rest.</summary>
    public class Fake<T> : DispatchProxy where T : class
    {
        /// <summary>
        /// Receives the called member's name and arguments; property getters arrive under their
        /// "get_" names. Returning null falls through to the defaults in Invoke, which for a
        /// reference type is null anyway.
        /// </summary>
        public Func<string, object?[]?, object?> Answer { get; set; } = (_, _) => null;

        public static T Create(Func<string, object?[]?, object?> answer)
        {
            // DispatchProxy.Create builds a T whose every call is routed to Invoke; the cast back
            // to Fake<T> is how the answer is attached to that one instance.
            var proxy = DispatchProxy.Create<T, Fake<T>>();
            ((Fake<T>)(object)proxy).Answer = answer;
            return proxy;
        }

        protected override object? Invoke(MethodInfo? method, object?[]? args)
        {
            var answer = Answer(method!.Name, args);
            // A non-null answer is returned as it is, so it must already fit the return type, e.g.
            // a Task<IList<FixtureInstance>> for ListFixtureInstances rather than the bare list.
            if (answer != null)
                return answer;
            var type = method.ReturnType;
            if (type == typeof(Task))
                return Task.CompletedTask;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                // For Task<X>, Task.FromResult<X> is built by reflection because X is known only
                // at run time: Task<int> gives a completed task holding 0, and
                // Task<FixtureProfile> gives one holding null.
                var result = type.GetGenericArguments()[0];
                return typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(result)
                    .Invoke(null, [result.IsValueType ? Activator.CreateInstance(result) : null]);
            }
            // Plain value types get their default instance; void and reference types get null.
            return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }

    private static readonly FixtureProfile Profile = new()
    {
        FixtureProfileId = 1,
        Name = "Par",
        Personalities =
        [
            new Personality
            {
                Name = "4ch",
                Channels =
                [
                    new FixtureChannel { Channel = 0, Ranges = [new FixtureChannelRangeInt(FixtureFunctions.Intensity, new FixtureRange())] },
                    new FixtureChannel { Channel = 1, Ranges = [new FixtureChannelRangeInt(FixtureFunctions.Red, new FixtureRange())] },
                    new FixtureChannel { Channel = 2, Ranges = [new FixtureChannelRangeInt(FixtureFunctions.Green, new FixtureRange())] },
                    new FixtureChannel { Channel = 3, Ranges = [new FixtureChannelRangeInt(FixtureFunctions.Blue, new FixtureRange())] },
                ],
            },
        ],
    };

    /// <summary>A fixture manager with one enabled four-channel fixture F1 at cosmos 1, channel 1.</summary>
    private static FixtureManager CreateFixtureManager(PortOperationManager portOperationManager)
    {
        // One enabled copy on cosmos 1 from channel 1, using the "4ch" personality that Profile
        // defines, whose channels 0 to 3 carry intensity, red, green and blue.
        var fixture = new FixtureInstance { FixtureInstanceId = 1, FixtureProfileId = 1, Code = "F1", CosmosId = 1, StartChannel = 1, Personality = "4ch", Copies = 1, Enabled = true };
        var serverState = new CurrentServerState(() => { });
        // Only these four members answer; every other storage call gets the proxy's default.
        // GetFixtureInstanceFromCode knows only "F1" and gives null for any other code.
        var storage = Fake<IStorageManager>.Create((name, args) => name switch
        {
            "get_CurrentServerState" => serverState,
            "ListFixtureInstances" => Task.FromResult<IList<FixtureInstance>>([fixture]),
            "GetFixtureProfile" => Task.FromResult(Profile),
            "GetFixtureInstanceFromCode" => (string?)args![0] == "F1" ? fixture : null,
            _ => null,
        });
        // Config is a proxy that answers nothing; storage is set through the property after
        // construction.
        return new FixtureManager(NullLogger<FixtureManager>.Instance, portOperationManager, Fake<IConfigManager>.Create((_, _) => null))
        {
            StorageManager = storage,
        };
    }

    private static PortOperationManager CreatePortOperationManager(OutputManager outputManager, params IHighAccuracyTimer[] timers) =>
        new(NullLoggerFactory.Instance, outputManager, new NullAudioManager(NullLoggerFactory.Instance), timers, new MasterClock());

    /// <summary>
    /// Sets intensity and colour for F1 only. Values are fractions: the first test expects 1 to
    /// arrive as 255 and 0.5 as 127.
    /// </summary>
    private static FixtureState Look(double intensity, double red, double green, double blue) => new()
    {
        IntensityModifiers = new() { ["F1"] = new LightIntensityModifier { Intensity = intensity } },
        ColorModifiers = new() { ["F1"] = new ColorModifier { Red = red, Green = green, Blue = blue } },
    };

    private static async Task ReceiveSlots(UdpClient client, byte[] expected)
    {
        using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(10));
        byte[]? last = null;
        while (!cts.IsCancellationRequested)
        {
            try
            {
                // At the 10 s deadline the pending receive is cancelled; the exception is
                // swallowed and the loop condition then ends the wait.
                var p = (await client.ReceiveAsync(cts.Token)).Buffer;
                // Keeps only packets longer than 126 bytes whose big-endian 32-bit word at offset
                // 18 is 4, and takes the bytes from offset 126 onward as the slots. last survives
                // across packets so that the failure message can show what came last.
                if (p.Length > 126 && BinaryPrimitives.ReadUInt32BigEndian(p.AsSpan(18)) == 4)
                    last = p[126..];
                // Returns on the first packet whose leading slots equal expected, so values passed
                // mid-fade do not fail the test; the fade only has to end on the look within the
                // deadline.
                if (last != null && last.AsSpan(0, expected.Length).SequenceEqual(expected))
                    return;
            }
            catch (OperationCanceledException)
            {
            }
        }
        Assert.Fail($"Expected slots {string.Join(",", expected)}, last received {(last == null ? "nothing" : string.Join(",", last.Take(expected.Length)))}");
    }

    [Fact]
    public async Task APresetFadesItsFixtureToItsLookOnTheDmxChannelsAndStopsToBlack()
    {
        var loggerFactory = NullLoggerFactory.Instance;
        var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        // ReuseAddress has to be set before Bind, which is why the raw socket is bound first and
        // only then handed to the UdpClient.
        socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        socket.Bind(new IPEndPoint(IPAddress.Loopback, AcnPort));
        using var listener = new UdpClient { Client = socket };

        var outputManager = new OutputManager(NullLogger<OutputManager>.Instance);
        var acn = new AcnStream(loggerFactory, Guid.NewGuid(), "preset test", IPAddress.Loopback, 100, new byte[6], 1, AcnPort);
        outputManager.SetOutput(acn);
        // If AddMapping failed, no sACN would reach the listener and ReceiveSlots would time out.
        Assert.True(outputManager.AddMapping(1, StreamPortTypes.sACN, acn.PortId, acn.DeviceId, IPAddress.Loopback, 9, 0, null, 0, "127.0.0.1"));
        using var outputTimer = new HighAccuracyTimer("OUTPUT", Milliseconds.FromMS(25));
        using var scheduleTimer = new HighAccuracyTimer("SCHEDULE", Milliseconds.FromMS(25));
        var portOperationManager = CreatePortOperationManager(outputManager, outputTimer, scheduleTimer);

        var fixtureManager = CreateFixtureManager(portOperationManager);
        try
        {
            // UpdateFixtures and then InitializeFixtures run before any fade is requested.
            await fixtureManager.UpdateFixtures();
            await fixtureManager.InitializeFixtures(null);

            await fixtureManager.FadeToStateAsync(Milliseconds.FromMS(200), Look(1, 1, 0.5, 0), new Preset { PresetId = 1, Code = "P1" });
            // From Look(1, 1, 0.5, 0): intensity and red at full, green at half, blue off.
            await ReceiveSlots(listener, [255, 255, 127, 0]);
            Assert.True(fixtureManager.IsPresetActive("P1"));

            // A zero-length stop takes all four slots to 0 and clears the preset's active flag.
            fixtureManager.StopPreset("P1", Milliseconds.FromMS(0));
            await ReceiveSlots(listener, [0, 0, 0, 0]);
            Assert.False(fixtureManager.IsPresetActive("P1"));
        }
        finally
        {
            // The finally block runs before the using timers are disposed, so the port operation
            // manager is released while its timers still exist.
            portOperationManager.Dispose();
            outputManager.DisposeAllOutputs();
        }
    }

    [Fact]
    public async Task StoppingAPresetReturnsItsFixturesToTheAmbientLook()
    {
        var outputManager = new OutputManager(NullLogger<OutputManager>.Instance);
        using var outputTimer = new HighAccuracyTimer("OUTPUT", Milliseconds.FromMS(25));
        using var scheduleTimer = new HighAccuracyTimer("SCHEDULE", Milliseconds.FromMS(25));
        var portOperationManager = CreatePortOperationManager(outputManager, outputTimer, scheduleTimer);
        var fixtureManager = CreateFixtureManager(portOperationManager);
        try
        {
            await fixtureManager.UpdateFixtures();
            // The ambient look is applied with null timing: intensity 0.4, with blue as the only
            // colour.
            await fixtureManager.ApplyAmbientAsync(null, Look(0.4, 0, 0, 1), new Preset { PresetId = 2, Code = "AMB", IsAmbient = true });
            Assert.Equal(["AMB"], fixtureManager.GetActiveAmbientPresetCodes());

            // With a zero-millisecond fade, the look is already in the control data read on the
            // next line.
            await fixtureManager.FadeToStateAsync(Milliseconds.FromMS(0), Look(1, 1, 0, 0), new Preset { PresetId = 1, Code = "P1" });
            var control = fixtureManager.GetFixtureControlData(1);
            // Fixture instance 1 is F1; the preset has control and carries its own values.
            Assert.Equal((ControlledBy.Preset, 1.0, 1.0, 0.0), (control.ModifierControlledBy, control.Modifier.Intensity, control.Modifier.Red, control.Modifier.Blue));

            fixtureManager.StopPreset("P1", Milliseconds.FromMS(0));
            control = fixtureManager.GetFixtureControlData(1);
            // After the stop, control returns to the ambient preset with intensity 0.4 and blue,
            // rather than dropping to 0 as in the first test, where no ambient look was set.
            Assert.Equal((ControlledBy.Ambient, 0.4, 0.0, 1.0), (control.ModifierControlledBy, control.Modifier.Intensity, control.Modifier.Red, control.Modifier.Blue));
            Assert.False(fixtureManager.IsPresetActive("P1"));
        }
        finally
        {
            portOperationManager.Dispose();
        }
    }
}
