using System.Text;

namespace JalneTec.RalriTia.BusinessLogic;

/// <summary>
/// The stream cipher of the Daslight and Sunlite profile files: a key-seeded shift register gives one
/// keystream byte per data byte, which is XOR-ed in, so the same key and calls both encode and decode.
/// </summary>
public class ARACrypt
{
    private uint registerA;
    private uint registerB;

    /// <summary>Seeds both registers from the key and restarts the keystream.</summary>
    public void SetKey(string key)
    {
        registerA = 0x13579BDF;
        registerB = 0x2468ACE0;
        foreach (var b in Encoding.ASCII.GetBytes(key ?? string.Empty))
        {
            registerA = (registerA << 8 | registerA >> 24) ^ b;
            registerB = registerB * 31 + b;
        }
        if (registerA == 0)
            registerA = 1;
    }

    /// <summary>Encodes or decodes the next byte of the data.</summary>
    public byte TransformChar(byte value)
    {
        byte mask = 0;
        for (var bit = 0; bit < 8; bit++)
        {
            // Galois shift register with taps 32, 31, 29, 1; the second register only varies the output.
            var lsb = registerA & 1;
            registerA >>= 1;
            if (lsb != 0)
                registerA ^= 0xD0000001;
            registerB = registerB * 1103515245 + 12345;
            mask = (byte)(mask << 1 | (int)(lsb ^ (registerB >> 31)));
        }
        return (byte)(value ^ mask);
    }
}
