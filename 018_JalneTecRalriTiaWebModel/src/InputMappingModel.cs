namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a web-friendly model class for mapping input port-types to universe ids for recording.
    /// </summary>
    public class InputMappingModel
    {

        /// <summary>
        ///   Gets or sets the database identifier for this mapping.
        /// </summary>
        public int InputMappingId { get; set; }

        /// <summary>
        ///   Gets or sets the port-type key this mapping will receive input from.
        /// </summary>
        public string PortType { get; set; }

        /// <summary>
        ///   Gets or sets the first universeId that input should be mapped to.
        /// </summary>
        public int StartUniverseId { get; set; }

        /// <summary>
        ///   Gets or sets the number of sequential universes to map to, starting at StartUniverseId (which
        ///   allows for mapping different universes coming from a protocol such as Art-Net, to general universeId).
        /// </summary>
        public int UniverseCount { get; set; }

        /// <summary>
        ///   Gets or sets the first cosmosId to pull universes from, and map to the PortType stream.
        /// </summary>
        public int StartCosmosId { get; set; }

        /// <summary>
        ///   Gets or sets the description or friendly text for the input.
        /// </summary>
        public string InputText { get; set; }

        /// <summary>
        ///   Gets or sets the description or friendly text for the output.
        /// </summary>
        public string OutputText { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether this mapping is enabled.
        /// </summary>
        public bool Enabled { get; set; } = true;
    }
}
