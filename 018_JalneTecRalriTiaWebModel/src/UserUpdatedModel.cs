/*
 * Smaller user model with id, name, enabled flag and log-off minutes.
 */
namespace JalneTec.RalriTia.WebModel
{
	public class UserUpdatedModel
	{
		public int UserId { get; set; }
		public string Name { get; set; }
		public bool Enabled { get; set; }
		public int AutoLogOffMinutes { get; set; }
	}
}
