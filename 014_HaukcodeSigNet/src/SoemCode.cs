namespace Haukcode.SigNet
{
    /// <summary>
    /// A SOEM code: the top 16 bits are the manufacturer ID, the bottom 16 are a product variant
    /// for that device model.
    /// </summary>
    public static class SoemCode
    {
        public static uint Create(ushort manufacturerId, ushort productVariant)
        {
            // Example: manufacturer 0x1234, variant 0x0001 gives 0x12340001. Zero is only produced
            // when both parts are zero.
            var code = ((uint)manufacturerId << 16) | productVariant;
            if (code == 0)
                throw new ArgumentException("SoemCode 0x00000000 is reserved");
            return code;
        }

        public static ushort GetManufacturerId(uint soemCode) => (ushort)(soemCode >> 16);

        public static ushort GetProductVariant(uint soemCode) => (ushort)soemCode;
    }
}
