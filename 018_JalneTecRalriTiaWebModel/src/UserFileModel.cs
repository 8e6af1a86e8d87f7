/*
 * Describes one user file by name, size in bytes, optional description and a map of actions keyed
 * by text.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.WebModel
{
	public class UserFileModel
	{
		public string Filename { get; set; }
		/// <summary>
		/// Left out of the JSON output when null.
		/// </summary>
		[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
		public string Description { get; set; }
		public long Size { get; set; }
		public IDictionary<string, string> Actions { get; set; }
	}
}
