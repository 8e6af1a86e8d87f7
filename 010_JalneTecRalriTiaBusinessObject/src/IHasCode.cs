namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// An item that is addressed by its short code as well as by its id.
    /// </summary>
    public interface IHasCode
    {
        string Code { get; set; }
    }
}
