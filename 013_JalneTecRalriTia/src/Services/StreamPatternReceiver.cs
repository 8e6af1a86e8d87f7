using JalneTec.RalriTia.Extensions;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;

namespace JalneTec.RalriTia.Services
{
    public abstract class StreamPatternReceiver
    {
        public enum States
        {
            Disconnected = 0,
            Connected = 1,
            ReceivingData = 2,
            CommandSent = 3,
            ResponseReceived = 4,  //after a complete frame matched
        }

        private readonly ILogger log;
        private readonly int receiveTimeoutSeconds;
        private DateTime lastReceivedUtc;

        private readonly Func<byte, bool> delimiterPredicate;

        protected States currentSendState;

        // Optional raw-payload logger injected by the adapter
        private readonly Action<byte[]>? payloadDebugLogger;

        protected abstract Task CommandReceived(byte[] command);

        // trigger patterns
        private readonly ConcurrentDictionary<byte[], List<(ITriggerInstance Instance, object Value)>> triggers = new(); //Stores reference to any class listening to the pattern
        /// <summary>
        /// This holds up to 256 bytes of the command in progress. It is cleared on a delimiter, a
        /// trigger match or a timeout.
        /// </summary>
        private readonly CircularBuffer<byte> currentCommand = new CircularBuffer<byte>(256);
        protected readonly Stopwatch responseDuration = new();

        public StreamPatternReceiver(ILogger logger, int receiveTimeoutSeconds,
            Action<byte[]>? payloadDebugLogger,
            Func<byte, bool>? delimiterPredicate = null)
        {
            log = logger ?? throw new ArgumentNullException(nameof(logger));
            this.receiveTimeoutSeconds = receiveTimeoutSeconds;
            this.payloadDebugLogger = payloadDebugLogger;
            this.lastReceivedUtc = DateTime.UtcNow;
            this.delimiterPredicate = delimiterPredicate;    // may be null
        }

        /// <summary>
        /// The from argument is accepted but not used here.
        /// </summary>
        protected void SetNewState(States newState, string from)
        {
            // Repeating the current state is ignored, so responseDuration keeps timing from the
            // first entry into that state.
            if (newState == currentSendState)
            {
                return;
            }

            currentSendState = newState;
            responseDuration.Restart();
        }

        public async Task ProcessData(CircularBuffer<byte> circularBuffer, byte[] receivedBuffer, int bytesRead)
        {
            // The payload is copied to exactly bytesRead bytes, so the logger never sees stale
            // tail bytes of the reusable receive buffer.
            payloadDebugLogger?.Invoke(receivedBuffer.AsSpan(0, bytesRead).ToArray());

            for (int i = 0; i < bytesRead; i++)// By taking it one by one, we can create logic that allows us to dequeue on delimited values. 
            {
                // A timeout of zero or less disables the stale-data reset.
                if (receiveTimeoutSeconds > 0)
                {
                    // The gap is measured before lastReceivedUtc is refreshed below, so it is the
                    // pause since the previous byte, even within one read.
                    if ((DateTime.UtcNow - lastReceivedUtc).TotalSeconds > receiveTimeoutSeconds)
                    {
                        // Only the command in progress is reset, and no state change happens, when
                        // the buffer is already empty.
                        currentCommand.Clear();
                        if (circularBuffer.Count > 0)
                        {
                            circularBuffer.Clear();
                            log.LogTrace("Receive timeout, circular buffer cleared");
                            SetNewState(States.Connected, "ProcessData");
                        }
                    }
                }
                lastReceivedUtc = DateTime.UtcNow;

                byte currentByte = receivedBuffer[i];
                circularBuffer.Add(currentByte);
                currentCommand.Add(currentByte);

                //This part is optional, so we can send data without the delimiter. Once the timeout is reached, our buffer will empty anyway and the triggers will still be called, so we wont get double responses
                if (currentSendState == States.CommandSent)
                {
                    SetNewState(States.ReceivingData, "ProcessData");
                }

                // Without a predicate no byte counts as a delimiter, so CommandReceived is never
                // called and only trigger matching applies.
                bool isDelimiter = delimiterPredicate?.Invoke(currentByte) ?? false;

                if (isDelimiter)
                {
                    // The snapshot is taken before the await, because currentCommand is cleared
                    // afterwards and the handler must not see it change.
                    var cmdBytes = currentCommand.Items.ToArray();
                    SetNewState(States.ResponseReceived, "ProcessData");
                    await CommandReceived(cmdBytes);
                    currentCommand.Clear();
                }

 
                while (circularBuffer.Count > 0)
                {
                    int longestMatch = 0;

                    foreach (var kvp in triggers)
                    {
                        var match = circularBuffer.DequeueIfMatch(kvp.Key);

                        if (match > longestMatch)
                        {
                            longestMatch = match;
                        }
                       
                        if (match == kvp.Key.Length)  //A - Serial command matches this trigger
                        {
                            currentCommand.Clear(); //we found the start of a new message, so to prevent a buildup of command memory, we just clear this here.
                            SetNewState(States.ResponseReceived, "ProcessData");
                            foreach (var t in kvp.Value)  // each (ITriggerInstance, object) pair
                            {
                                var instance = t.Instance;
                                var value = t.Value;

                                await instance.Action(instance.Id, value);

                                // Only boolean values are published as on/off states. Other values
                                // just run the action.
                                if (value is bool valueState)
                                {
                                    instance.InjectReceivedData.OnNext((valueState,kvp.Key)); // notify observers
                                }
                            }
                            // Only the first fully matching trigger fires per pass. The while loop
                            // then rescans whatever is left in the buffer.
                            break;

                        }                        
                    }

                    // If the longest prefix any trigger matched covers every buffered byte, the
                    // data may still grow into a full pattern, so it is kept and the loop waits
                    // for more bytes. Otherwise the head byte cannot start a match and is dropped
                    // to resync.
                    if (longestMatch < circularBuffer.Count)
                    {
                        // no match -> drop head & resync
                        circularBuffer.Dequeue();
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        internal void ClearTriggers()
        {
            triggers.Clear();
        }

        internal void AddTrigger(string pattern, ITriggerInstance instance, object value)
        {
            var patternBytes = TriggerInstance.GetPayloadBytes(pattern, false);
            var key = triggers.Keys.FirstOrDefault(k => k.SequenceEqual(patternBytes)) ?? patternBytes;

            // An empty pattern is never stored, since it would match at every position.
            if (key.Length == 0)
                return;

            if (!triggers.TryGetValue(key, out var list))
            {
                list = new List<(ITriggerInstance, object)>();
                triggers.TryAdd(key, list);
            }

            list.Add((instance, value));
        }
    }
}
