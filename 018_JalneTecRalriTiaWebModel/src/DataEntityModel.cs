/*
 * Base class whose one text property is inherited by entity models such as EffectModel.
 */
namespace JalneTec.RalriTia.WebModel
{
   public class DataEntityModel
   {
      public string CreatedLastModifiedText { get; set; }
   }
}
