using System;
using System.Collections.Generic;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Metadata for one effect parameter, shown as either a slider or a dropdown.
    /// </summary>
    public class EffectParameterInfo
    {
        /// <summary>
        /// Gets or sets the unique identifier of the parameter.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the control type: "range" or "select". Defaults to "range".
        /// </summary>
        public string Type { get; set; } = "range";

        /// <summary>
        /// Gets or sets the user-facing label.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        public double DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets the minimum range value. Ignored when Type == "select".
        /// </summary>
        public double Min { get; set; }

        /// <summary>
        /// Gets or sets the maximum range value. Ignored when Type == "select".
        /// </summary>
        public double Max { get; set; }

        /// <summary>
        /// Gets or sets the slider step. Ignored when Type == "select".
        /// </summary>
        public double Step { get; set; }

        /// <summary>
        /// Gets or sets the dropdown options. Ignored when Type == "range".
        /// </summary>
        public List<EffectParameterOption> Options { get; set; }

        /// <summary>
        /// Gets or sets an optional UI grouping label.
        /// </summary>
        public string Group { get; set; }
    }

    /// <summary>
    /// One dropdown entry for a "select" parameter, pairing a stored numeric value with its label.
    /// </summary>
    public class EffectParameterOption
    {
        /// <summary>
        /// Gets or sets the stored value.
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Gets or sets the user-facing option label.
        /// </summary>
        public string Label { get; set; }
    }
}
