/*
 * Request model holding only an optional input trigger id.
 */
namespace JalneTec.RalriTia.WebModel
{
	public class UpdateRecordConfigRequest
	{
		public int? InputTriggerId { get; set; }
	}
}
