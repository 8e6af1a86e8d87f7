/*
 * Declares the contract for process lifetime: shutdown and exit requests, callbacks registered for
 * shutdown, and a running state offered both as a stream and as its current value.
 */
using System;

namespace JalneTec.RalriTia.BusinessObject.Interfaces
{
    public interface ILifetimeControl
    {
        void Shutdown();
        void Shutdown(string reason);
        public enum RunningStates
        {
            Unknown,
            Starting,
            Running,
            Ready,
            Shutdown
        }
        IObservable<RunningStates> RunningState { get; }
        RunningStates CurrentRunningState { get; }

        void RegisterShutdownEvent(Action shutdownEvent);
        void SetSystemShuttingDown();
        void SetSystemShutdownEvent();
        void Exit();
        void SetReadyState();
    }
}
