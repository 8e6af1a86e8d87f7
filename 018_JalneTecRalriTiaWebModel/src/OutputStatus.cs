namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a model class for managing transmission status per port/universe.
    /// </summary>
    public class OutputStatus
    {

        /// <summary>
        ///   Gets or sets a value indicating whether transmission to the DataSheet (output port/universe) is currently active.
        /// </summary>
        public bool Active { get; set; }
    }
}
