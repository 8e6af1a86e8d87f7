/*
 * Pairs a trigger instance with a byte threshold. The parameterless constructor leaves Instance
 * null and Threshold zero.
 */
namespace JalneTec.WelvaLio.Contract;

public class DigitalInputTriggerData
{
    public ITriggerInstance Instance { get; set; }

    public byte Threshold { get; set; }

    public DigitalInputTriggerData()
    {
    }

    public DigitalInputTriggerData(ITriggerInstance instance, byte threshold)
    {
        Instance = instance;
        Threshold = threshold;
    }
}
