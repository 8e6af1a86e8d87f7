namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Custom Modifier - keeps an effective value per function.
    /// </summary>
    public class CustomModifier : BaseModifier
    {
        // Per-function effective value.
        public Dictionary<string, double> Values { get; set; } = new Dictionary<string, double>();

        public CustomModifier()
        {
        }

        /// <summary>Copy constructor — snapshot the per-function
        /// effective-value dictionary.</summary>
        public CustomModifier(CustomModifier source)
        {
            // Only the Values dictionary is copied into a new instance. Later changes to the
            // source do not show up here.
            foreach (var kv in source.Values)
            {
                Values[kv.Key] = kv.Value;
            }
        }

        /// <summary>
        /// The stored effective value for a function, or null when the
        /// function has no entry.
        /// </summary>
        public double? GetValue(string functionId)
        {
            return Values.TryGetValue(functionId, out var v) ? v : (double?)null;
        }

        /// <summary>
        /// Set a function's effective value (overwrites) and
        /// raise ValueChanged for that function.
        /// </summary>
        public void SetValue(string functionId, double value)
        {
            Values[functionId] = value;
            RaiseValueChanged(functionId);
        }

        public override void Reset()
        {
            // ValueChanged fires only when something was cleared. "*" signals that all functions
            // may have changed.
            if (Values.Count > 0)
            {
                Values.Clear();
                RaiseValueChanged("*");
            }
        }

        /// <summary>
        /// Overwrite each function the input carries with the input's stored
        /// effective value.
        /// </summary>
        /// <param name="input">The source modifier to pull from.</param>
        /// <returns>True if any function's value was actually changed.</returns>
        public bool SetFrom(CustomModifier input)
        {
            bool changed = false;
            // Only functions in the input are written. Entries the input lacks keep their current
            // values. One "*" event is raised for the whole batch.
            foreach (var kv in input.Values)
            {
                if (!Values.TryGetValue(kv.Key, out var current) || current != kv.Value)
                {
                    Values[kv.Key] = kv.Value;
                    changed = true;
                }
            }

            if (changed)
            {
                RaiseValueChanged("*");
            }

            return changed;
        }

        /// <summary>
        /// Fader data: the (from, to, setter) triples for every function whose
        /// value differs between this modifier and the destination. The setter
        /// writes into this modifier.
        /// </summary>
        public IList<(double From, double To, Action<double> Setter)> GetFaderData(CustomModifier destination, HashSet<string> functionIds)
        {
            var faderData = new List<(double From, double To, Action<double> Setter)>();
            foreach (var functionId in functionIds)
            {
                // A missing entry reads as 0.
                var fromValue = this.GetValue(functionId).GetValueOrDefault();
                var toValue = destination.GetValue(functionId).GetValueOrDefault();

                if (fromValue != toValue)
                {
                    // The setter captures this iteration's functionId and writes through SetValue,
                    // so each fade step raises ValueChanged.
                    faderData.Add((fromValue, toValue, (v) => this.SetValue(functionId, v)));
                }
            }
            return faderData;
        }
    }
}
