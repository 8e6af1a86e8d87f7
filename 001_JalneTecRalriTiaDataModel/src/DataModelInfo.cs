/*
 * Exposes a constant hash string identifying this data model build.
 */
namespace JalneTec.RalriTia.DataModel;

public static class DataModelInfo
{
    public const string Hash = "403afdd5e34c8ba25ba3b8c01d4a2da7f72d91f0aaeeb9b4d694a226f3ae1b8f";
}
