/*
 * Plain holder for an optional error message and error type.
 */
namespace JalneTec.RalriTia.BusinessObject
{
    public class ErrorResponse
    {
        public string? ErrorMessage { get; set; }
        public string? ErrorType { get; set; }
    }
}
