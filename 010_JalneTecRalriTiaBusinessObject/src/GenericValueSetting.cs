/*
 * Holds an id, a string value and its content hash; MissingContentHash is true only while
 * ContentHash is null, as the parameterless constructor leaves it.
 */
namespace JalneTec.RalriTia.BusinessObject;

public class GenericValueSetting
{
    public GenericValueSetting(int id, string value, string contentHash)
    {
        Id = id;
        Value = value;
        ContentHash = contentHash;
    }

    public GenericValueSetting()
    {
    }

    public int Id { get; set; }
    public string Value { get; set; } = null!;
    public string ContentHash { get; set; } = null!;
    public bool MissingContentHash => ContentHash == null;
}
