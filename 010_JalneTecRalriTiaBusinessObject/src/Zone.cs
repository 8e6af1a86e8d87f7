namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A named group of fixtures.
    /// </summary>
    public class Zone : DataEntity
    {
        public int ZoneId { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }
}
