/*
 * Lets an output receive the set of universe ids it carries.
 */
namespace JalneTec.WelvaLio.Contract;

public interface IOutputUniverseAware
{
    void SetOutputUniverseIds(IEnumerable<int> universeIds);
}
