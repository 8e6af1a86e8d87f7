/*
 * Holds a device's product name, model name and model number. It builds a device model from an
 * ESTA manufacturer code and an OEM code by handing both codes to a lookup.
 */
namespace Haukcode.ArtNetIdentity
{
    public class DeviceModel
    {
        public string ProductName { get; set; }
        public string ModelName { get; set; }
        public string ModelNumber { get; set; }

        public DeviceModel() { }
        /// <summary>
        /// Sets only the two names, so ModelNumber stays null.
        /// </summary>
        internal DeviceModel(string productName, string modelName)
        {
            ProductName = productName;
            ModelName = modelName;
        }

        public static DeviceModel FromEstaAndOem(int estaCode, int oem)
        {
            return Lookup.ManufacturerModel.GetDeviceModel(estaCode, oem);
        }
    }
}
