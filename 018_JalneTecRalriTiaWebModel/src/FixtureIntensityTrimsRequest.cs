/*
 * Request body carrying a list of intensity trim values.
 */
using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
   public class FixtureIntensityTrimsRequest
   {
      public List<double> Trims { get; set; }
   }
}
