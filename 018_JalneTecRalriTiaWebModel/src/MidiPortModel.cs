namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a web-friendly model class for a detected MIDI port that can be bound to.
    /// </summary>
    public class MidiPortModel
    {

        /// <summary>
        ///   Gets or sets the unique id of the MIDI port.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        ///   Gets or sets the device name of the MIDI port.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///   Gets or sets the device manufacturer details of the MIDI port.
        /// </summary>
        public string Manufacturer { get; set; }

        /// <summary>
        ///   Gets or sets the version number of the MIDI port.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        ///   Gets or sets the id of the bound control surface, if any.
        /// </summary>
        public System.Nullable<int> BoundControlSurfaceId { get; set; }

        /// <summary>
        ///   Gets or sets the name of the bound control surface, if any.
        /// </summary>
        public string BoundControlSurfaceName { get; set; }
    }
}
