/*
 * Stores one audit entry; GetTarget builds a display label from the JSON Details of PlayCue
 * entries.
 */
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;


namespace JalneTec.RalriTia.BusinessObject
{
	public class Audit
	{
		public int AuditId { get; set; }
		public DateTimeOffset Created { get; set; }
		public AuditTypes Type { get; set; }
		public AuditSources Source { get; set; }
		public int? UserId { get; set; }
		public string UserName { get; set; }
		public string Details { get; set; }
		public string ClientIP { get; set; }

		/// <summary>
		/// Haalt het doelwit op als dat beschikbaar is.
		/// Op dit moment betreft dit alleen de cue bij het afvuren van cues.
		/// </summary>
		public string GetTarget()
		{
			if (this.Type == AuditTypes.PlayCue && !string.IsNullOrEmpty(this.Details))
			{
				try
				{
					var o = JsonConvert.DeserializeObject<JObject>(this.Details);
					// The capitalised key is tried before the lowercase one, and a missing key
					// gives an empty string.
					var code = o?["Code"]?.ToString() ?? o?["code"]?.ToString() ?? string.Empty;
					var name = o?["Name"]?.ToString() ?? o?["name"]?.ToString() ?? string.Empty;

					// Example: Code "A1" and Name "Intro" give "A1 - Intro"; if only one is
					// present, that one is returned.
					if (!string.IsNullOrEmpty(code) && !string.IsNullOrEmpty(name))
						return code + " - " + name;

					if (!string.IsNullOrEmpty(code))
						return code;

					if (!string.IsNullOrEmpty(name))
						return name;
				}
				catch (System.Exception e)
				{
					// Malformed JSON does not throw to the caller; the parser's message becomes
					// the target text.
					return e.Message;
				}
			}

			// Reached for other audit types, empty Details, or when both code and name are empty.
			return null;
		}
	}
}
