/*
 * Status colours numbered from Unknown = 0, with Null last at 4.
 */
namespace JalneTec.WelvaLio.Contract
{
    public enum TrafficLights
    {
        Unknown,

        Red,

        Yellow,
       
        Green,
        Null
    }
}
