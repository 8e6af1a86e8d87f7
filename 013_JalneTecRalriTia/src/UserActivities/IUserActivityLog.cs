namespace JalneTec.RalriTia.UserActivities;

/// <summary>
/// Where recorded user activities are written.
/// </summary>
public interface IUserActivityLog
{
	void Write(UserActivityEvent activity);
}
