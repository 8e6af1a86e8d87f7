namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a response model to return info data along with the operational status of the server.
    /// </summary>
    public class GetInfoResponse : ListResponse
    {

        /// <summary>
        ///   Gets or sets the operational status of the server.
        /// </summary>
        public object Status { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating if a user is currently logged in.
        /// </summary>
        public bool UserLoggedIn { get; set; }

        /// <summary>
        ///   Initializes a new instance of the <see cref="T:GetInfoResponse"/> class.
        /// </summary>
        public GetInfoResponse()
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="T:GetInfoResponse"/> class.
        /// </summary>
        /// <param name="data">The requested data.</param>
        /// <param name="total">The total number of records available.</param>
        /// <param name="status">The operational status of the server.</param>
        public GetInfoResponse(object data, int total, object status) : base(data, total)
        {
            // Only Status is set here; data and total go to the base constructor, and UserLoggedIn
            // keeps its default of false, so callers that need it set must assign it after
            // construction.
            Status = status;
        }

    }
}
