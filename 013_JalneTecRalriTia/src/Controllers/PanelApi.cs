/*
 * Holds plain data shapes for panel calls: settings updates, show requests that target units by
 * API id, and per-unit show outcomes.
 */
namespace JalneTec.RalriTia.Controllers;

public sealed class PanelSettingsRequest
{
	public int Id { get; set; }
	public string Name { get; set; } = null!;
	/// <summary>
	/// Defaults to true when the caller leaves it unset.
	/// </summary>
	public bool Enabled { get; set; } = true;
	public bool OnlyAdmin { get; set; }
	public bool AvailableToGuests { get; set; }
	public List<int>? SatelliteUnitApiIds { get; set; }
}

public sealed class PanelShowRequest
{
	public int Id { get; set; }
	public List<int> ApiIds { get; set; } = null!;
	public string? PageId { get; set; }
}

public sealed class PanelShowResult
{
	public int ApiId { get; set; }
	public string Name { get; set; } = "";
	public string Status { get; set; } = "";
}
