/*
 * Sends a list of fixture control requests, which is null unless set; the response adds a preset
 * id and code to BaseResponse.
 */
using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
  public class CreatePresetRequest
  {
    public IList<FixtureControlRequest> Fixtures { get; set; }
  }

  public class CreatePresetResponse : BaseResponse
  {
    public int PresetId { get; set; }
    public string Code { get; set; }
  }
}
