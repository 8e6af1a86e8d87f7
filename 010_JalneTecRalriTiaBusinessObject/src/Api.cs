/*
 * Holds the stored record of an API client: name, key, approval, deletion and connection
 * timestamps, and type; the key is marked so Destructurama's attributed logging leaves it out.
 */
using System;

namespace JalneTec.RalriTia.BusinessObject
{
	public class Api
	{
		public int ApiId { get; set; }
		public string Name { get; set; }
        public DateTimeOffset Created { get; set; }

        public bool IsSatelliteUnit { get; set; }

		[Destructurama.Attributed.NotLoggedAttribute]
		public string ApiKey { get; set; }
        public bool Approved { get; set; }
        public DateTimeOffset? Deleted { get; set; }
        public DateTimeOffset? LastConnect { get; set; }
		public DateTimeOffset? FirstUsed { get; set; }

		public ApiTypes Type { get; set; }
	}
}
