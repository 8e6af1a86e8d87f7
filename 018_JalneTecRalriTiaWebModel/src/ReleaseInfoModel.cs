using System;
using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Current version and the available tagged releases, newest
/// first.
/// </summary>
public class ReleaseInfoModel
{
	/// <summary>
	/// Ordered newest first. There is no initializer, so this is null unless the server fills it.
	/// </summary>
	public IList<ReleaseModel> Releases { get; set; }

	/// <summary>
	/// The version this site is running and whether it can be
	/// switched in place (it is a git checkout that is neither
	/// committed-over nor detached).
	/// </summary>
	public string CurrentVersion { get; set; }
	/// <summary>
	/// Reports only whether switching in place is possible, not whether a newer release exists.
	/// </summary>
	public bool SupportsUpgrade { get; set; }

	/// <summary>
	/// How the site is deployed and whether an account update
	/// works on it (the regular containers - the balena
	/// supervisor does). Managed-only features key off this.
	/// </summary>
	public string Deployment { get; set; }
	public bool Managed { get; set; }

	/// <summary>
	/// The channel this site switches on ("production" or
	/// "development") and whether it follows the account's
	/// target. Local releases always follow the releases file
	/// regardless.
	/// </summary>
	public string CurrentChannel { get; set; }
	public bool AutoUpgrade { get; set; }

	/// <summary>
	/// The account/portal description of this site, the managed
	/// versions endpoint's version object flattened: Source is
	/// "Local", "Portal" or "None"; TargetVersion names a
	/// released portal version, PortalFetchedAt when it was
	/// fetched (how fresh the displayed data is). Null when the
	/// account has nothing to say.
	/// </summary>
	public string Source { get; set; }
	public string TargetVersion { get; set; }
	/// <summary>
	/// DateTimeOffset keeps the offset the fetch time was recorded with, so the data's age can be
	/// worked out on any clock.
	/// </summary>
	public DateTimeOffset? PortalFetchedAt { get; set; }
}

/// <summary>
/// One tagged release from the bundled releases file, flattened
/// for display.
/// </summary>
public class ReleaseModel
{
	/// <summary>
	/// A long, not an int; keep it long end to end.
	/// </summary>
	public long Id { get; set; }
	public string Commit { get; set; }
	/// <summary>
	/// Nullable, so a release with no date keeps null here, while ReleaseDateText holds its display
	/// form.
	/// </summary>
	public DateTime? ReleaseDate { get; set; }
	public string Channel { get; set; }
	public string ReleaseDateText { get; set; }
	public string KnownIssues { get; set; }
	public string ReleaseNotes { get; set; }
	public string Version { get; set; }
	/// <summary>
	/// More than one release could be flagged true; nothing in this model prevents it.
	/// </summary>
	public bool IsCurrent { get; set; }

	/// <summary>
	/// Kept separate from Version. Compare on Version and show DisplayVersion.
	/// </summary>
	public string DisplayVersion { get; set; }
}
