namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Serial passthru function
/// </summary>
public enum SerialPassthruFunctions
{
    /// <summary>
    /// Not active
    /// </summary>
    None = 0,

    /// <summary>
    /// Pass through from A (serial port1) to B (serial port2)
    /// </summary>
    FromAToB = 1,

    /// <summary>
    /// Pass through from B (serial port2) to A (serial port1)
    /// </summary>
    FromBToA = 2,
    Send1ToSerial = FromAToB,
    Send1730ToSerial = FromBToA,
    UartToUsb = FromBToA,
    UsbToUart = FromAToB
}
