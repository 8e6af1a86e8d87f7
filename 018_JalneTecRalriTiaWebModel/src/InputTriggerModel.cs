namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a model class to represent a single InputTrigger.
    /// </summary>
    public class InputTriggerModel : DataEntityModel
    {

        /// <summary>
        ///   Gets or sets the unique Id of the InputTrigger instance.
        /// </summary>
        public int InputTriggerId { get; set; }

        /// <summary>
        ///   Gets or sets the code of the InputTrigger.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        ///   Gets or sets the friendly name of the InputTrigger.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the InputTrigger is active and monitoring inputs.
        /// </summary>
        public bool Enabled { get; set; } = true;

        /// <summary>
        ///   Gets or sets the mode this trigger operates under.
        /// </summary>
        public string Mode { get; set; } = "EDGE";

        /// <summary>
        ///   Gets or sets the input type code (e.g., "ENTTEC_MK2", "E131", etc...) used to instantiate the InputHandler.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        ///   Gets or sets the address where the trigger signal will be received, interpreted by the input handler.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        ///   Gets or sets the payload or matching data expected to activate the trigger.
        /// </summary>
        public string StartPayload { get; set; }

        /// <summary>
        ///   Gets or sets the payload or matching data to use to deactivate the trigger.
        /// </summary>
        public string StopPayload { get; set; }

        /// <summary>
        ///   Gets or sets the TCP, UDP, or similar port (interpreted by the input handler) that the trigger signal will be received on.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        ///   Gets or sets the universeId to listen to for trigger signals.
        /// </summary>
        public int UniverseId { get; set; }

        /// <summary>
        ///   Gets or sets the channel number to listen to for trigger signals.
        /// </summary>
        public int Channel { get; set; }

        /// <summary>
        ///   Gets or sets the value of the channel&#160;(0–255) at or above which the trigger is active (only for DMX_THRESHOLD modes).
        /// </summary>
        public byte Threshold { get; set; }

        /// <summary>
        ///   Gets or sets the FK to the SatelliteUnitApi that defines where to get UI input events from.
        /// </summary>
        public int SatelliteUnitApiId { get; set; }

        /// <summary>
        ///   Gets or sets the DMX trigger mode.
        /// </summary>
        public string DmxTriggerMode { get; set; }

        /// <summary>
        ///   Gets or sets the continuous route action metadata for this trigger.
        /// </summary>
        public ContinuousActionModel ContinuousAction { get; set; }

        /// <summary>
        ///   Gets or sets or sets the TriggerAction that defines what should be done when triggered.
        /// </summary>
        public TriggerActionModel Action { get; set; } = new TriggerActionModel();

        /// <summary>
        ///   Gets or sets the minimum end of the input value's native Min..Max range
        ///   that maps to the output minimum in continuous routing.
        /// </summary>
        public double InputMin { get; set; }

        /// <summary>
        ///   Gets or sets the maximum end of the input value's native Min..Max range
        ///   that maps to the output maximum in continuous routing.
        /// </summary>
        public double InputMax { get; set; } = 1;

        /// <summary>
        ///   Gets or sets the JSON path for extracting a numeric value from structured JSON input payloads
        ///   before transforms and routing.
        /// </summary>
        public string InputJsonPath { get; set; }

        /// <summary>
        ///   Gets or sets the optional scripting code path used to transform the input value before routing.
        /// </summary>
        public string ValueTransformScriptCode { get; set; }
    }
}
