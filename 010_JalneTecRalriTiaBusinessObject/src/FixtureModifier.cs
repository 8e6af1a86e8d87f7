/*
 * Holds one fixture's levels: nine fixed fields (intensity plus colour emitters) and a dictionary
 * of dynamic function values keyed by function id. Setters that change a value, and SetOther,
 * publish a property name through one shared subject, but only once ValueChanged has been read.
 * CopyValuesFrom and SetFrom write the backing fields directly and publish nothing. SetFrom also
 * reports whether anything differed. GetFaderData pairs this instance with a destination to
 * produce start/end/setter tuples for fades. GetValue and SetValue map a fixture function onto
 * these fields, treating cyan, magenta and yellow as complements of red, green and blue.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace JalneTec.RalriTia.BusinessObject
{
    public class FixtureModifier
    {
        /// <summary>
        /// Stays null until ValueChanged is first read, so every earlier `?.OnNext` does nothing
        /// and those changes are never replayed to later subscribers.
        /// </summary>
        private Subject<string>? valueChangedSubject;
        private double intensity = 0.0;
        private double red = 0.0;
        private double green = 0.0;
        private double blue = 0.0;
        private double amber = 0.0;
        private double white = 0.0;
        private double coolWhite = 0.0;
        private double warmWhite = 0.0;
        private double ultraViolet = 0.0;
        public double Intensity
        {
            get => intensity;
            set
            {
                // Exact double comparison: assigning the value already held emits nothing, so
                // Reset on an all-zero modifier publishes no field names.
                if (intensity != value)
                {
                    intensity = value;
                    valueChangedSubject?.OnNext(nameof(Intensity));
                }
            }
        }
        public double Red
        {
            get => red;
            set
            {
                if (red != value)
                {
                    red = value;
                    valueChangedSubject?.OnNext(nameof(Red));
                }
            }
        }
        public double Green
        {
            get => green;
            set
            {
                if (green != value)
                {
                    green = value;
                    valueChangedSubject?.OnNext(nameof(Green));
                }
            }
        }
        public double Blue
        {
            get => blue;
            set
            {
                if (blue != value)
                {
                    blue = value;
                    valueChangedSubject?.OnNext(nameof(Blue));
                }
            }
        }
        public double Amber
        {
            get => amber;
            set
            {
                if (amber != value)
                {
                    amber = value;
                    valueChangedSubject?.OnNext(nameof(Amber));
                }
            }
        }
        public double White
        {
            get => white;
            set
            {
                if (white != value)
                {
                    white = value;
                    valueChangedSubject?.OnNext(nameof(White));
                }
            }
        }
        public double CoolWhite
        {
            get => coolWhite;
            set
            {
                if (coolWhite != value)
                {
                    coolWhite = value;
                    valueChangedSubject?.OnNext(nameof(CoolWhite));
                }
            }
        }
        public double WarmWhite
        {
            get => warmWhite;
            set
            {
                if (warmWhite != value)
                {
                    warmWhite = value;
                    valueChangedSubject?.OnNext(nameof(WarmWhite));
                }
            }
        }
        public double UltraViolet
        {
            get => ultraViolet;
            set
            {
                if (ultraViolet != value)
                {
                    ultraViolet = value;
                    valueChangedSubject?.OnNext(nameof(UltraViolet));
                }
            }
        }
        /// <summary>
        /// A plain auto-property: changing it never goes through ValueChanged, and SetFrom leaves
        /// it as it is.
        /// </summary>
        public bool IsEmpty { get; set; } = false;

        /// <summary>
        /// Dynamic function values keyed by function id.
        /// Public typed properties and <see cref="Others"/> share <see cref="ValueChanged"/>: setters emit the
        /// property name, <see cref="SetOther"/> emits the name of <see cref="Others"/>.
        /// </summary>
        public Dictionary<string, double> Others { get; set; } = [];

        /// <summary>
        /// Returns null rather than 0.0 for an id never stored, so callers can tell "unset" from
        /// "zero"; FixtureProfile.PopulateDmxData relies on this to choose a function's
        /// FallbackValue.
        /// </summary>
        public double? GetOther(string functionId)
            => Others.TryGetValue(functionId, out var value) ? value : (double?)null;

        /// <summary>
        /// Unlike the typed setters this emits even when the stored value is unchanged, and it
        /// emits "Others", not the function id.
        /// </summary>
        public void SetOther(string functionId, double value)
        {
            Others[functionId] = value;
            valueChangedSubject?.OnNext(nameof(Others));
        }
        public IObservable<string> ValueChanged
        {
            get
            {
                // Creating the subject here is what switches notifications on; AsObservable
                // returns a wrapper, so subscribers cannot push names into the subject themselves.
                valueChangedSubject ??= new Subject<string>();
                return valueChangedSubject.AsObservable();
            }
        }

        /// <summary>
        /// Goes through the setters, so each field that was nonzero emits its own name. Others
        /// emits once, and only if it held entries.
        /// </summary>
        public void Reset()
        {
            Intensity = 0.0;
            Red = 0.0;
            Green = 0.0;
            Blue = 0.0;
            Amber = 0.0;
            White = 0.0;
            CoolWhite = 0.0;
            WarmWhite = 0.0;
            UltraViolet = 0.0;
            IsEmpty = false;
            if (Others.Count > 0)
            {
                Others.Clear();
                valueChangedSubject?.OnNext(nameof(Others));
            }
        }

        public void ClearOthers()
        {
            if (Others.Count > 0)
            {
                Others.Clear();
                valueChangedSubject?.OnNext(nameof(Others));
            }
        }

        public FixtureModifier()
        {
        }

        /// <summary>
        /// The setters run here, but a new instance has no subject yet, so nothing is emitted.
        /// Others entries are copied key by key into this instance's own dictionary rather than
        /// sharing the source's.
        /// </summary>
        public FixtureModifier(FixtureModifier source)
        {
            IsEmpty = source.IsEmpty;
            Intensity = source.Intensity;
            Red = source.Red;
            Green = source.Green;
            Blue = source.Blue;
            Amber = source.Amber;
            White = source.White;
            CoolWhite = source.CoolWhite;
            WarmWhite = source.WarmWhite;
            UltraViolet = source.UltraViolet;
            // Others has a public setter, so a source can hold null; this copy then keeps an empty
            // dictionary.
            if (source.Others != null)
            {
                foreach (var kv in source.Others)
                    Others[kv.Key] = kv.Value;
            }
        }

        /// <summary>
        /// Same result as the copy constructor, but onto an existing instance and without events:
        /// subscribers are not told about any value that changed.
        /// </summary>
        public void CopyValuesFrom(FixtureModifier source)
        {
            intensity = source.intensity;
            red = source.red;
            green = source.green;
            blue = source.blue;
            amber = source.amber;
            white = source.white;
            coolWhite = source.coolWhite;
            warmWhite = source.warmWhite;
            ultraViolet = source.ultraViolet;
            IsEmpty = source.IsEmpty;
            // Clearing first drops keys the source lacks; a null source dictionary leaves this one
            // empty.
            Others.Clear();
            if (source.Others != null)
            {
                foreach (var kv in source.Others)
                    Others[kv.Key] = kv.Value;
            }
        }

        /// <summary>
        /// Returns true if any of the nine levels or any Others entry differed. IsEmpty is not
        /// copied, and no events are emitted.
        /// </summary>
        public bool SetFrom(FixtureModifier input)
        {
            bool changed = false;
            if (intensity != input.Intensity)
            {
                intensity = input.Intensity;
                changed = true;
            }
            if (red != input.Red)
            {
                red = input.Red;
                changed = true;
            }
            if (green != input.Green)
            {
                green = input.Green;
                changed = true;
            }
            if (blue != input.Blue)
            {
                blue = input.Blue;
                changed = true;
            }
            if (amber != input.Amber)
            {
                amber = input.Amber;
                changed = true;
            }
            if (white != input.White)
            {
                white = input.White;
                changed = true;
            }
            if (coolWhite != input.CoolWhite)
            {
                coolWhite = input.CoolWhite;
                changed = true;
            }
            if (warmWhite != input.WarmWhite)
            {
                warmWhite = input.WarmWhite;
                changed = true;
            }
            if (ultraViolet != input.UltraViolet)
            {
                ultraViolet = input.UltraViolet;
                changed = true;
            }

            // Example: this {A:1, B:2}, input {A:1, C:3}: A is untouched, C is added, B is
            // removed, and the result is true.
            var sourceOthers = input.Others;
            if (sourceOthers is { Count: > 0 })
            {
                foreach (var kv in sourceOthers)
                {
                    if (!Others.TryGetValue(kv.Key, out var existing) || existing != kv.Value)
                    {
                        Others[kv.Key] = kv.Value;
                        changed = true;
                    }
                }
                // ToList takes a snapshot of the keys, because removing from the dictionary while
                // enumerating its live Keys would throw.
                foreach (var key in Others.Keys.ToList())
                {
                    if (!sourceOthers.ContainsKey(key))
                    {
                        Others.Remove(key);
                        changed = true;
                    }
                }
            }
            else if (Others.Count > 0)
            {
                // A null or empty input dictionary clears all dynamic values.
                Others.Clear();
                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// Built once per instance; the lambdas capture this instance, so a Set taken from here
        /// writes through the setters and fires this instance's events.
        /// </summary>
        private Dictionary<string, (Func<double> Get, Action<double> Set)>? primaryFunctionAccessors;

        private Dictionary<string, (Func<double> Get, Action<double> Set)> GetPrimaryFunctionAccessors()
        {
            // Keys are upper-cased enum names such as "COOLWHITE". The default comparer is
            // case-sensitive, so a mixed-case id does not match here and is treated as an Others
            // key instead.
            return primaryFunctionAccessors ??= new()
            {
                [FixtureFunctions.Intensity.ToString().ToUpper()] = (() => Intensity, v => Intensity = v),
                [FixtureFunctions.Red.ToString().ToUpper()] = (() => Red, v => Red = v),
                [FixtureFunctions.Green.ToString().ToUpper()] = (() => Green, v => Green = v),
                [FixtureFunctions.Blue.ToString().ToUpper()] = (() => Blue, v => Blue = v),
                [FixtureFunctions.White.ToString().ToUpper()] = (() => White, v => White = v),
                [FixtureFunctions.CoolWhite.ToString().ToUpper()] = (() => CoolWhite, v => CoolWhite = v),
                [FixtureFunctions.WarmWhite.ToString().ToUpper()] = (() => WarmWhite, v => WarmWhite = v),
                [FixtureFunctions.Amber.ToString().ToUpper()] = (() => Amber, v => Amber = v),
                [FixtureFunctions.UltraViolet.ToString().ToUpper()] = (() => UltraViolet, v => UltraViolet = v),
            };
        }

        /// <summary>
        /// For each function id in <paramref name="functionIds"/>, reads the current value from both 'this' and
        /// the destination modifier and returns the (Start, End, Setter-on-this) tuples if they differ.
        /// Functions without a primary field fall back to <see cref="Others"/>, so dynamic functions animate too.
        /// </summary>
        public IList<(double Start, double End, Action<double> Setter)> GetFaderData(
            FixtureModifier destination,
            HashSet<string> functionIds)
        {
            // Each tuple's Setter writes to this instance, not to the destination, so applying
            // interpolated values moves this modifier toward the destination.
            var datas = new List<(double Start, double End, Action<double> Setter)>();
            var sourceAccessors = GetPrimaryFunctionAccessors();
            var destinationAccessors = destination.GetPrimaryFunctionAccessors();

            foreach (var functionId in functionIds)
            {
                // Both lookups use the same fixed key set, so either both succeed or the id goes
                // to Others.
                if (sourceAccessors.TryGetValue(functionId, out var sourceAccessor)
                    && destinationAccessors.TryGetValue(functionId, out var destAccessor))
                {
                    var startValue = sourceAccessor.Get();
                    var endValue = destAccessor.Get();
                    // Only differing pairs are added; an empty result means this instance already
                    // matches the destination for every requested id.
                    if (startValue != endValue)
                        datas.Add((startValue, endValue, sourceAccessor.Set));
                    continue;
                }

                // A missing Others value counts as 0.0 at either end. For example, if this lacks
                // "GOBO" and the destination holds 0.4, the tuple is (0, 0.4, setter), and the
                // setter creates the key through SetOther.
                var startOther = GetOther(functionId) ?? 0.0;
                var endOther = destination.GetOther(functionId) ?? 0.0;
                if (startOther != endOther)
                    datas.Add((startOther, endOther, v => SetOther(functionId, v)));
            }

            return datas;
        }

        /// <summary>
        /// One channel with a single range for the function. A default FixtureRange spans 0 to 255.
        /// </summary>
        private FixtureChannel GetFixtureChannel(int channelId, FixtureFunctions function)
        {
            return new FixtureChannel
            {
                Channel = channelId,
                Ranges = [
                    new FixtureChannelRangeInt(function, new FixtureRange(),false)
                ],
            };
        }

        /// <summary>
        /// Channels are numbered 1 to 9 in this fixed order, because each is given the list's count
        /// plus one at the time it is added.
        /// </summary>
        public Personality GetPersonality()
        {
            var channels = new List<FixtureChannel>();
            channels.Add(GetFixtureChannel(channels.Count + 1, FixtureFunctions.Intensity));
            channels.Add(GetFixtureChannel(channels.Count + 1, FixtureFunctions.Red));
            channels.Add(GetFixtureChannel(channels.Count + 1, FixtureFunctions.Green));
            channels.Add(GetFixtureChannel(channels.Count + 1, FixtureFunctions.Blue));
            channels.Add(GetFixtureChannel(channels.Count + 1, FixtureFunctions.Amber));
            channels.Add(GetFixtureChannel(channels.Count + 1, FixtureFunctions.White));
            channels.Add(GetFixtureChannel(channels.Count + 1, FixtureFunctions.CoolWhite));
            channels.Add(GetFixtureChannel(channels.Count + 1, FixtureFunctions.WarmWhite));
            channels.Add(GetFixtureChannel(channels.Count + 1, FixtureFunctions.UltraViolet));

            return new Personality()
            {
                Name = "Generated from Modifier",
                Channels = channels,
            };
        }
        /// <summary>
        /// Cyan, magenta and yellow are read as complements: Red 0.25 gives Cyan 0.75. Any other
        /// function is looked up in Others by input.Id, giving null when never set.
        /// </summary>
        public double? GetValue(SingleFixtureFunction input)
        {
            return input.Function switch
            {
                FixtureFunctions.Intensity => Intensity,
                FixtureFunctions.Red => Red,
                FixtureFunctions.Green => Green,
                FixtureFunctions.Blue => Blue,
                FixtureFunctions.White => White,
                FixtureFunctions.CoolWhite => CoolWhite,
                FixtureFunctions.WarmWhite => WarmWhite,
                FixtureFunctions.Amber => Amber,
                FixtureFunctions.UltraViolet => UltraViolet,
                FixtureFunctions.Cyan => 1.0 - Red,
                FixtureFunctions.Magenta => 1.0 - Green,
                FixtureFunctions.Yellow => 1.0 - Blue,
                _ => GetOther(input.Id),
            };
        }

        /// <summary>
        /// Setting a subtractive colour stores its complement: Cyan 0.75 sets Red to 0.25 and emits
        /// "Red".
        /// </summary>
        public void SetValue(SingleFixtureFunction input, double value)
        {
            switch (input.Function)
            {
                case FixtureFunctions.Intensity:
                    Intensity = value;
                    break;
                case FixtureFunctions.Red:
                    Red = value;
                    break;
                case FixtureFunctions.Green:
                    Green = value;
                    break;
                case FixtureFunctions.Blue:
                    Blue = value;
                    break;
                case FixtureFunctions.White:
                    White = value;
                    break;
                case FixtureFunctions.CoolWhite:
                    CoolWhite = value;
                    break;
                case FixtureFunctions.WarmWhite:
                    WarmWhite = value;
                    break;
                case FixtureFunctions.Amber:
                    Amber = value;
                    break;
                case FixtureFunctions.UltraViolet:
                    UltraViolet = value;
                    break;
                case FixtureFunctions.Cyan:
                    Red = 1.0 - value;
                    break;
                case FixtureFunctions.Magenta:
                    Green = 1.0 - value;
                    break;
                case FixtureFunctions.Yellow:
                    Blue = 1.0 - value;
                    break;
                default:
                    SetOther(input.Id, value);
                    break;
            }
        }


    }
}
