/*
 * Three parameterless control methods: Start, Abort and Stop.
 */
namespace JalneTec.WelvaLio.Contract;

public interface ICue
{
    void Start();
    void Abort();
    void Stop();
}
