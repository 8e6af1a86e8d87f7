/*
 * Holds today's and tomorrow's sunrise and sunset as strings, with a flag telling whether sun
 * times are configured.
 */
namespace JalneTec.RalriTia.WebModel
{
    public class SunTimesModel
    {
        public bool Configured { get; set; }
        public string Sunrise { get; set; }
        public string Sunset { get; set; }
        public string SunriseTomorrow { get; set; }
        public string SunsetTomorrow { get; set; }
    }
}
