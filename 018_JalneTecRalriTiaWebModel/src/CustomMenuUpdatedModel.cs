namespace JalneTec.RalriTia.WebModel;

/// <summary>The custom menus that changed or were removed, sent to every page.</summary>
public class CustomMenuUpdatedModel
{
    public List<int> ChangedIds { get; set; } = new();
    public List<int> RemovedIds { get; set; } = new();
}
