/*
 * Names a menu and an item path, which defaults to an empty array.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class CustomMenuExecuteRequest
  {
    public int MenuId { get; set; }

    public int[] ItemPath { get; set; } = Array.Empty<int>();
  }
}
