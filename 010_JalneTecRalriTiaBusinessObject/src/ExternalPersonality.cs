/*
 * Converts a Personality to and from its exchange form by mapping each channel through
 * ExternalFixtureChannel. Channels must be non-null in both directions.
 */
using System.Collections.Generic;
using System.Linq;

namespace JalneTec.RalriTia.BusinessObject
{
    public class ExternalPersonality
    {
        public ExternalPersonality(){}

        public ExternalPersonality(Personality source)
        {
            Name = source.Name;
            Channels=source.Channels.Select(x=> new ExternalFixtureChannel(x)).ToList();
        }
        public string Name { get; set; }
        public IList<ExternalFixtureChannel> Channels { get; set; }

        /// <summary>
        /// The result has only Name and Channels assigned.
        /// </summary>
        public Personality GetPersonality()
        {
            return new Personality
            {
                Name = this.Name,
                Channels = this.Channels.Select(x => x.GetFixtureChannel()).ToList(),
            };
        }
    }
}
