/*
 * Web form of a named user token with an enabled flag and its token text. It extends
 * DataEntityModel, as UserModel does.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.WebModel
{
	public class UserTokenModel : DataEntityModel
	{
		public int UserTokenId { get; set; }
		public string Name { get; set; }
		public bool Enabled { get; set; }
		public string Token { get; set; }
	}
}
