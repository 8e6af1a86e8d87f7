using System.Runtime.CompilerServices;

namespace JalneTec.WelvaLio.Contract
{
    /// <summary>
    /// Trigger shared between a trigger source and its consumer.
    /// </summary>
    public interface ITriggerInstance
    {
        int Id { get; set; } // The consumer (usually a timelin event) can set this

        /// <summary>
        /// Called with the trigger id and the state.
        /// </summary>
        Func<int, object, Task> Action { get; }

        /// <summary>
        /// IsTriggered and State are set when the trigger fires.
        /// </summary>
        bool IsTriggered { get; set; }

        object State { get; set; }

        // Used to manually trigger an event (using Mqtt and other manual triggering). On trigger, IsTriggered is set to true and State is set to the value
        IObserver<(bool, object)> InjectReceivedData { get; }
    }
}
