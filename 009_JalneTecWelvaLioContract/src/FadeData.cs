/*
 * Holds an integer Id and a string Key, both settable.
 */
namespace JalneTec.WelvaLio.Contract;

public class FadeData
{
    public int Id { get; set; }

    public string Key { get; set; }
}
