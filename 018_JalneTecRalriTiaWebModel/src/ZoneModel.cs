/*
 * Plain data holder for a zone's numeric id, name and code.
 */
namespace JalneTec.RalriTia.WebModel
{
    public class ZoneModel
    {
        public int ZoneId { get; set; }
        public string? Name { get; set; }
        public string? Code { get; set; }
    }
}
