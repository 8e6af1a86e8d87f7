using System;
using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

public class SatelliteUnitModel
{
	public int ApiId { get; set; }
	public string Name { get; set; }

	/// <summary>
	/// Pairing approved but not yet reporting in - what used to be
	/// "pending" while pairing was manual. Now the resting state of
	/// every auto-paired, never-connected unit.
	/// </summary>
	public bool Approved { get; set; }
	/// <summary>
	/// LastConnect stays null for a unit that has never connected, which is the Approved resting
	/// state.
	/// </summary>
	public DateTimeOffset Created { get; set; }
	public DateTimeOffset? LastConnect { get; set; }
	public string Address { get; set; }
	/// <summary>
	/// Only the leading year part is compared with this controller's version, so differing minor
	/// numbers alone never flag a mismatch.
	/// </summary>
	public string Version { get; set; }

	/// <summary>
	/// True when the satellite's reported version has a different
	/// year (YYYY.x.x) than this show controller's.
	/// </summary>
	public bool VersionMismatch { get; set; }

	/// <summary>
	/// Whether the satellite currently has a live event stream. Live
	/// only - LastConnect is the last time it was seen at all.
	/// </summary>
	public bool Connected { get; set; }
	/// <summary>
	/// Nullable and without an offset, unlike LastConnect, so no zone is carried in this value.
	/// </summary>
	public DateTime? ConnectedSince { get; set; }
}

/// <summary>
/// GET /api/satellite/list. On a show controller Units is the
/// pairing list (possibly empty); on a satellite Units is empty and
/// the remaining fields are the link status for the satellite's own
/// Administration tab, which lists only this.
/// </summary>
public class SatelliteUnitListModel
{
	/// <summary>
	/// Starts empty, so a satellite sends [] rather than null.
	/// </summary>
	public List<SatelliteUnitModel> Units { get; set; } = new();
	/// <summary>
	/// When true, read ThisVersion and the link fields instead of Units.
	/// </summary>
	public bool IsSatellite { get; set; }
	public string ThisVersion { get; set; }
}

/// <summary>
/// Body of PUT: /api/satellite/{id}: a satellite renaming itself on
/// its Administration tab. The server applies the name locally and
/// forwards it over the gRPC link to the show controller.
/// </summary>
public class RenameSatelliteUnitRequest
{
	public string Name { get; set; }
}
