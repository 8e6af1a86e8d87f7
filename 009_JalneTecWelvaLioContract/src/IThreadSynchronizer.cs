/*
 * Waits on one handle with a timeout, or until any of several handles signals.
 */
namespace JalneTec.WelvaLio.Contract
{
    public interface IThreadSynchronizer : IDisposable
    {
        bool WaitOne(WaitHandle waitHandle, int timeoutMS);

        void WaitUntilAnyEvent(params WaitHandle[] waitHandles);
    }
}
