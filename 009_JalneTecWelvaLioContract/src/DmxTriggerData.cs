/*
 * Holds trigger settings: instance, channel number, byte threshold and trigger mode. The
 * parameterless constructor leaves all of them at their defaults.
 */
namespace JalneTec.WelvaLio.Contract;

public class DmxTriggerData
{
    public ITriggerInstance Instance { get; set; }

    public int Channel { get; set; }

    public byte Threshold { get; set; }

    public DmxTriggerModes Mode { get; set; }

    public DmxTriggerData()
    {
    }

    public DmxTriggerData(ITriggerInstance instance, int channel, byte threshold, DmxTriggerModes mode)
    {
        Instance = instance;
        Channel = channel;
        Threshold = threshold;
        Mode = mode;
    }
}
