/*
 * Base request with a menu id and an item path that defaults to an empty array; the fader modifier
 * and release requests extend it.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class CustomMenuFadersRequest
  {
    public int MenuId { get; set; }

    public int[] ItemPath { get; set; } = Array.Empty<int>();
  }
}
