/*
 * Web form of a user. It extends DataEntityModel and carries login settings, a sort order and the
 * user's tokens.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.WebModel
{
	public class UserModel : DataEntityModel
	{
		public int UserId { get; set; }
		public string Name { get; set; }
		public bool Enabled { get; set; }
		public int? RoleId { get; set; }
		public string Pin { get; set; }
		public string AuthMethod { get; set; }
		/// <summary>
		/// Starts empty, so a new model serializes an empty list, not null.
		/// </summary>
		public List<UserTokenModel> Tokens { get; set; } = new List<UserTokenModel>();
		public string NewPassword { get; set; }
		/// <summary>
		/// A flag that is separate from NewPassword, so the model can show that a password exists
		/// without holding it.
		/// </summary>
		public bool HasPassword { get; set; }
		public int AutoLogOffMinutes { get; set; }
		public int SortOrder { get; set; }
	}
}
