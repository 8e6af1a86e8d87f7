/*
 * Holds an operation outcome: a success flag, error text, type and stack trace, plus a result
 * object with a separate type string.
 */
namespace JalneTec.RalriTia.Models
{
	internal class InternalResponse
	{
		public bool Success { get; set; }
		public string ErrorText { get; set; }
		public string ErrorType { get; set; }
		public string StackTrace { get; set; }

		public object Data { get; set; }
		public string DataType { get; set; }
	}
}
