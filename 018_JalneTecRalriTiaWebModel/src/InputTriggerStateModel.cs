using System;

namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a model to represent the current state of an InputTrigger.
    /// </summary>
    public class InputTriggerStateModel
    {

        /// <summary>
        ///   Gets or sets the InputTriggerId of this instance.
        /// </summary>
        public int InputTriggerId { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether this trigger has been triggered.
        /// </summary>
        public bool IsTriggered { get; set; }

        /// <summary>
        ///   Gets or sets the string value received from the input trigger.
        /// </summary>
        public string ValueText { get; set; }

        /// <summary>
        ///   Gets or sets a UTC DateTime value indicating when the event was last triggered.
        /// </summary>
        public DateTime? LastUpdate { get; set; }

        /// <summary>
        ///   Gets or sets the number of times this input trigger has fired (based on LogInputEvents process).
        /// </summary>
        public long FireCount { get; set; }
    }
}
