/*
 * Kinds of peripheral device; Unknown is 0, the default, and the other eleven count up from 1.
 */
namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The kind of a peripheral device.</summary>
    public enum PeripheralDeviceTypes
    {
        Unknown,
        Advatek,
        AdvatekSP,
        ArtNet,
        DMXking,
        JalneTecExtension,
        Monitor,
        Phone,
        Printer,
        sACN,
        StreamDeck,
        UsbAudio
    }
}
