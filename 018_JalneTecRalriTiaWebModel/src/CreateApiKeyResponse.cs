namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// ApiKey is the raw secret, returned exactly once.
/// </summary>
public class CreateApiKeyResponse
{
	/// <summary>
	/// ApiId names the key from now on, since the raw ApiKey is not returned again.
	/// </summary>
	public int ApiId { get; set; }
	public string ApiKey { get; set; }
	public ApiKeyListItemModel Item { get; set; }
}
