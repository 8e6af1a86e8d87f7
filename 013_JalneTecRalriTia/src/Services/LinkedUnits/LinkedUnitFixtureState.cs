/*
 * Carries each Main Unit fixture's control state as plain settable values and copies it into local
 * FixtureControlData. It also computes a signature over the fixture instances that tells both
 * sides whether they hold the same fixture set. LinkedUnitFixtureControlStatus.From bundles every
 * fixture's status with that signature. A receiver compares the signature with its own before
 * applying the per-fixture values.
 */
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Services.LinkedUnits
{
    /// <summary>
    /// The control state of one fixture instance, as the Main Unit holds it.
    /// </summary>
    public sealed class LinkedUnitFixtureStatus
    {
        public int FixtureInstanceId { get; set; }

        public FixtureModifier Modifier { get; set; } = new();
        public ControlledBy ModifierControlledBy { get; set; }
        public string? ModifierPresetCode { get; set; }

        public ControlledBy IntensityControlledBy { get; set; }
        public string? IntensityPresetCode { get; set; }

        public ControlledBy ColorControlledBy { get; set; }
        public string? ColorPresetCode { get; set; }

        public ControlledBy CustomControlledBy { get; set; }
        public string? CustomPresetCode { get; set; }

        public ControlledBy EffectControlledBy { get; set; }
        public string? EffectPresetCode { get; set; }

        /// <summary>
        /// Running effect data is not carried, only the effect's id.
        /// </summary>
        public int? EffectId { get; set; }

        public double EffectDimmer { get; set; } = 1.0;

        /// <summary>
        /// The modifier is copied so the status does not share the modifier object with the source
        /// data.
        /// </summary>
        public static LinkedUnitFixtureStatus From(int fixtureInstanceId, FixtureControlData data) => new()
        {
            FixtureInstanceId = fixtureInstanceId,
            Modifier = new FixtureModifier(data.Modifier),
            ModifierControlledBy = data.ModifierControlledBy,
            ModifierPresetCode = data.ModifierPresetCode,
            IntensityControlledBy = data.IntensityControlledBy,
            IntensityPresetCode = data.IntensityPresetCode,
            ColorControlledBy = data.ColorControlledBy,
            ColorPresetCode = data.ColorPresetCode,
            CustomControlledBy = data.CustomControlledBy,
            CustomPresetCode = data.CustomPresetCode,
            EffectControlledBy = data.EffectControlledBy,
            EffectPresetCode = data.EffectPresetCode,
            EffectId = data.EffectId,
            EffectDimmer = data.EffectDimmer
        };

        /// <summary>
        /// Applies this status to a locally held <see cref="FixtureControlData"/>, leaving the profile and
        /// personality untouched.
        /// </summary>
        public void ApplyTo(FixtureControlData data)
        {
            // Copied again, so the status can be applied to several targets without them sharing
            // one modifier.
            data.Modifier = new FixtureModifier(Modifier);
            data.ModifierControlledBy = ModifierControlledBy;
            data.ModifierPresetCode = ModifierPresetCode;
            data.IntensityControlledBy = IntensityControlledBy;
            data.IntensityPresetCode = IntensityPresetCode;
            data.ColorControlledBy = ColorControlledBy;
            data.ColorPresetCode = ColorPresetCode;
            data.CustomControlledBy = CustomControlledBy;
            data.CustomPresetCode = CustomPresetCode;
            data.EffectControlledBy = EffectControlledBy;
            data.EffectPresetCode = EffectPresetCode;
            data.EffectId = EffectId;
            data.EffectDimmer = EffectDimmer;
        }

        /// <summary>
        /// A state copy without the profile, so comparisons between the Main Unit's and a
        /// secondary's holding of a fixture are meaningful.
        /// </summary>
        public static FixtureControlData WithoutProfile(FixtureControlData data)
        {
            // Keeps the same Personality reference and sets Profile to null.
            FixtureControlData stripped = new()
            {
                Profile = null,
                Personality = data.Personality
            };
            // The id passed to From is never read by ApplyTo, so 0 is just a placeholder.
            From(0, data).ApplyTo(stripped);
            return stripped;
        }

        public static long Signature(IEnumerable<FixtureInstance> instances)
        {
            // Fixed starting value for an XOR-then-multiply hash. The result depends only on the
            // fields mixed below, not on object identity.
            long hash = unchecked((long)14695981039346656037);
            // Sorting by id makes the result independent of the order instances arrive in, so both
            // units agree on it.
            foreach (FixtureInstance instance in instances.OrderBy(x => x.FixtureInstanceId))
            {
                hash = Mix(hash, instance.FixtureInstanceId);
                hash = Mix(hash, instance.Code);
                hash = Mix(hash, instance.Name);
                // A null Enabled counts as enabled: null and true both mix 1, and only false mixes
                // 0.
                hash = Mix(hash, instance.Enabled != false ? 1 : 0);
                hash = Mix(hash, instance.FixtureProfileId);
                hash = Mix(hash, instance.PluginProfileCode);
                hash = Mix(hash, instance.Personality);
                // A null list and an empty list both join to an empty string and hash the same.
                hash = Mix(hash, string.Join(",", instance.HiddenFunctions ?? new List<string>()));
            }
            return hash;
        }

        /// <summary>
        /// unchecked lets the multiply wrap on overflow instead of throwing.
        /// </summary>
        private static long Mix(long hash, long value) =>
            unchecked((hash ^ value) * 1099511628211L);

        private static long Mix(long hash, string? value)
        {
            // Mixing the length first keeps neighbouring fields apart. For example, Code "ab" with
            // Name "c" mixes 2,a,b,1,c, while "a" with "bc" mixes 1,a,2,b,c. Null mixes -1 and so
            // differs from the empty string, which mixes 0.
            hash = Mix(hash, value?.Length ?? -1);
            foreach (char c in value ?? string.Empty)
            {
                hash = Mix(hash, c);
            }
            return hash;
        }
    }

    /// <summary>
    /// Every fixture of the Main Unit in one status, with <see cref="Signature"/> identifying the
    /// fixture set - the client reloads the fixtures from the Main Unit when the set changes.
    /// </summary>
    public sealed class LinkedUnitFixtureControlStatus
    {
        public long Signature { get; set; }

        public List<LinkedUnitFixtureStatus> Fixtures { get; set; } = new();

        /// <summary>
        /// Fixtures keep the input order, while the signature is computed over instances sorted by
        /// id.
        /// </summary>
        public static LinkedUnitFixtureControlStatus From(
            IList<(FixtureInstance instance, FixtureControlData data)> all) => new()
            {
                Signature = LinkedUnitFixtureStatus.Signature(all.Select(x => x.instance)),
                Fixtures = all.Select(x => LinkedUnitFixtureStatus.From(x.instance.FixtureInstanceId, x.data)).ToList()
            };
    }
}
