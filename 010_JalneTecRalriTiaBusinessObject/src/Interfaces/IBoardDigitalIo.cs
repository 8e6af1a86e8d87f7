using System;

namespace JalneTec.RalriTia.BusinessObject.Interfaces
{
    /// <summary>
    /// Digital input/output pins available on the board (for boards that expose them,
    /// e.g. SE2). Used by DigitalInput triggers (input) and OutputToggle actions (output).
    /// </summary>
    public interface IBoardDigitalIo
    {
        /// <summary>Number of digital input pins.</summary>
        int DigitalInputCount { get; }

        /// <summary>Number of digital output pins.</summary>
        int DigitalOutputCount { get; }

        /// <summary>Current logical value of a digital input pin.</summary>
        bool GetDigitalInput(int port);

        /// <summary>Push changes of digital input pins (port, value).</summary>
        IObservable<(int Port, bool Value)> DigitalInputChanged { get; }

        /// <summary>Set a digital output pin.</summary>
        void SetDigitalOutput(int port, bool value);
    }
}
