namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a web-friendly model class for an output definition.
    /// </summary>
    public class OutputTypeModel
    {

        /// <summary>
        ///   Gets or sets the unique identifier used to reference transmission destinations (OutputInstanceId in OutputModel).
        /// </summary>
        public int OutputInstanceId { get; set; }

        /// <summary>
        ///   Gets or sets the output destination name.
        /// </summary>
        public string DescriptionText { get; set; }

        /// <summary>
        ///   Gets or sets the number of subports supported by this output destination
        ///   (if accepted, the OutputModel SubPort property allows for a value in the range [0..SubPortCount-1]).
        /// </summary>
        public int SubPortCount { get; set; }

        /// <summary>
        ///   Gets or sets the highest universeId for the output port that is addressable.
        /// </summary>
        public int MaxUniverseId { get; set; }

        /// <summary>
        ///   Gets or sets the maximum number of universes that can be sent to an output device (depending on bit-rate, or size allocated to destination addressing).
        /// </summary>
        public int MaxUniverseCount { get; set; }

        /// <summary>
        ///   Gets or sets the type of Output represented by this instance.
        /// </summary>
        public string OutputType { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the output type supports the concept of a universeId for addressing.
        /// </summary>
        public bool SupportsUniverseId { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether this is a virtual (plugin-supplied) rather than a real hardware output type.
        /// </summary>
        public bool IsVirtual { get; set; }
    }
}
