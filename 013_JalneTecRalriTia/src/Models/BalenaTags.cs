/*
 * Binds a tag listing: a status string plus a list of nested Tag entries, each with a numeric id,
 * a name and a value.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Models
{
    public class BalenaTags
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("tags")]
        public List<Tag> Tags { get; set; }

        public class Tag
        {
            [JsonProperty("id")]
            public long Id { get; set; }

            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("value")]
            public string Value { get; set; }

        }

    }


}
