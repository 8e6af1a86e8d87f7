namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a web-friendly response-model of a linked-unit candidate (a Spark-Satellite&#160;I/O unit
    ///   discovered advertised on this unit's LAN) for a UI picker.
    /// </summary>
    public class LinkedUnitCandidateModel
    {

        /// <summary>
        ///   Gets or sets the advertised instance name, usually "{unit-name}:{unitId}".
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///   Gets or sets the advertised ':'-separated unit identity (the "ui" property); the per-LAN id an Output uses.
        /// </summary>
        public string UnitId { get; set; }

        /// <summary>
        ///   Gets or sets the advertised MDNS host name.
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        ///   Gets or sets the discovered address for it (the advertised hostname, if it resolved, otherwise its IP address).
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        ///   Gets or sets the advertised DataSheet API port.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        ///   Gets or sets the URL the unit serves itself from.
        /// </summary>
        public string Entry { get; set; }

        /// <summary>
        ///   Gets or sets the reported software version, if any.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        ///   Gets or sets the reported hardware model, if any.
        /// </summary>
        public string Model { get; set; }
    }
}
