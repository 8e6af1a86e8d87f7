using System.Globalization;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;

namespace JalneTec.WelvaLio.Contract
{
    /// <summary>
    /// One armed input trigger. A source that sees the trigger fire calls <see cref="Action"/> and
    /// reports what it received through <see cref="InjectReceivedData"/>, which records the state
    /// and passes it on to <see cref="ReceivedData"/> for display.
    /// </summary>
    public class TriggerInstance : ITriggerInstance
    {
        private readonly Subject<(bool, object)> receivedData = new();

        public TriggerInstance()
        {
            InjectReceivedData = Observer.Create<(bool, object)>(value =>
            {
                IsTriggered = value.Item1;
                State = value.Item2;
                receivedData.OnNext(value);
            });
        }

        public int Id { get; set; }

        public Func<int, object, Task> Action { get; init; }

        public bool IsTriggered { get; set; }

        public object State { get; set; }

        public IObserver<(bool, object)> InjectReceivedData { get; }

        public IObservable<(bool, object)> ReceivedData => receivedData.AsObservable();

        /// <summary>The item (kind and code) the trigger's action plays, when it plays one.</summary>
        public (string Kind, string Code)? ActiveItem { get; set; }

        /// <summary>
        /// The bytes of a payload as written in a trigger or output event. Text is UTF-8 with the
        /// escapes \r, \n, \t, \0, \\ and \xHH; with <paramref name="hex"/> the payload is hex
        /// digits, spaces and separators ignored, e.g. "0D 0A".
        /// </summary>
        public static byte[] GetPayloadBytes(string payload, bool hex)
        {
            if (string.IsNullOrEmpty(payload))
                return [];

            if (hex)
            {
                var digits = new string(payload.Where(Uri.IsHexDigit).ToArray());
                return Convert.FromHexString(digits.Length % 2 == 0 ? digits : "0" + digits);
            }

            var bytes = new List<byte>();
            for (var i = 0; i < payload.Length; i++)
            {
                if (payload[i] != '\\' || i == payload.Length - 1)
                {
                    bytes.AddRange(Encoding.UTF8.GetBytes(payload[i].ToString()));
                    continue;
                }

                var next = payload[++i];
                switch (next)
                {
                    case 'r': bytes.Add(0x0D); break;
                    case 'n': bytes.Add(0x0A); break;
                    case 't': bytes.Add(0x09); break;
                    case '0': bytes.Add(0x00); break;
                    case '\\': bytes.Add((byte)'\\'); break;
                    case 'x' when i + 2 < payload.Length && byte.TryParse(payload.AsSpan(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value):
                        bytes.Add(value);
                        i += 2;
                        break;
                    default:
                        bytes.Add((byte)'\\');
                        bytes.AddRange(Encoding.UTF8.GetBytes(next.ToString()));
                        break;
                }
            }
            return bytes.ToArray();
        }
    }
}
