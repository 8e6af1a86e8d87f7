namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// An access token a user hands to another program.
    /// </summary>
    public class UserToken : DataEntity
    {
        public int UserTokenId { get; set; }

        public string Name { get; set; }

        public string Token { get; set; }

        public bool Enabled { get; set; }
    }
}
