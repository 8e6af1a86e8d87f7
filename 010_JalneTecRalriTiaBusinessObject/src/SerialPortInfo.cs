namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A serial port the unit can open, with the device behind it when known.
    /// </summary>
    public class SerialPortInfo
    {
        public string PortName { get; set; }

        public string Manufacturer { get; set; }

        public string Product { get; set; }

        public string Description => string.IsNullOrEmpty(Product) ? PortName : $"{PortName} ({Manufacturer} {Product})".Replace("( ", "(");
    }
}
