namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a selectable option with a value and a friendly label.
    /// </summary>
    /// <typeparam name="T">The type of the option's value.</typeparam>
    public class InputOptionModel<T>
    {

        /// <summary>
        ///   Gets or sets the option's value.
        /// </summary>
        public T Value { get; set; }

        /// <summary>
        ///   Gets or sets the option's friendly label.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        ///   Initializes a new instance of the <see cref="T:InputOptionModel`1"/> class.
        /// </summary>
        public InputOptionModel()
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="T:InputOptionModel`1"/> class.
        /// </summary>
        /// <param name="value">The option's value.</param>
        /// <param name="label">The option's friendly label.</param>
        public InputOptionModel(T value, string label)
        {
            // Value is stored as given, so with T as int? a null value is a valid option, as in
            // the InputTriggers list of nullable ids. The parameterless constructor leaves Label
            // null.
            Value = value;
            Label = label;
        }
    }
}
