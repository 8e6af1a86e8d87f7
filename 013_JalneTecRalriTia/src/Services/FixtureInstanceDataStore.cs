using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// The patched fixture instances by id, as last loaded from storage. Loading runs in the
    /// background and replaces the whole set once it is read.
    /// </summary>
    public sealed class FixtureInstanceDataStore
    {
        public static FixtureInstanceDataStore Instance { get; } = new();

        private volatile IReadOnlyDictionary<int, FixtureInstance> fixtures = new Dictionary<int, FixtureInstance>();

        private FixtureInstanceDataStore()
        {
        }

        public IReadOnlyDictionary<int, FixtureInstance> Fixtures => fixtures;

        public void LoadInstancedFixtures(IStorageManager storageManager)
        {
            _ = Task.Run(async () =>
            {
                var list = await storageManager.ListFixtureInstances();
                fixtures = list.ToDictionary(x => x.FixtureInstanceId);
            });
        }
    }
}
