using System;
using System.Buffers.Binary;

namespace JalneTec.RalriTia.Common
{
    /// <summary>
    /// Encodes normalised <see langword="float"/> PCM audio as 44-byte-header RIFF/WAVE byte
    /// arrays (PCM format, 16 bits per sample, mono).
    /// </summary>
    public static class WavWriter
    {
        /// <summary>Standard 44-byte RIFF/WAVE header size.</summary>
        public const int HeaderSize = 44;

        /// <summary>
        /// Builds a complete RIFF/WAVE byte array (PCM, 16-bit, mono) from normalised float
        /// audio samples. Each sample is clamped to [-1, 1], scaled by
        /// <see cref="short.MaxValue"/>, rounded to the nearest integer and written little-endian.
        /// NaN samples are written as silence.
        /// </summary>
        /// <param name="samples">Normalised mono audio samples, each nominally within [-1, 1].</param>
        /// <param name="sampleRate">Sample rate in Hz.</param>
        /// <returns>The complete WAV file as a byte array.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="sampleRate"/> is not positive.
        /// </exception>
        public static byte[] Mono16(ReadOnlySpan<float> samples, int sampleRate)
        {
            if (sampleRate <= 0)
                throw new ArgumentOutOfRangeException(nameof(sampleRate), sampleRate,
                    "The sample rate must be positive");

            // Two bytes per mono 16-bit sample; 1000 samples give 2000 data bytes and a 2044-byte
            // file.
            var dataSize = samples.Length * sizeof(short);
            var buffer = new byte[HeaderSize + dataSize];
            var span = buffer.AsSpan();

            "RIFF"u8.CopyTo(span);
            // RIFF size excludes the 8-byte "RIFF" tag and size field: 44 - 8 = 36 header bytes
            // plus the data.
            BinaryPrimitives.WriteInt32LittleEndian(span[4..], 36 + dataSize); // RIFF chunk size
            "WAVE"u8.CopyTo(span[8..]);
            "fmt "u8.CopyTo(span[12..]);
            BinaryPrimitives.WriteInt32LittleEndian(span[16..], 16); // fmt chunk size (PCM)
            BinaryPrimitives.WriteInt16LittleEndian(span[20..], 1); // audio format: PCM
            BinaryPrimitives.WriteInt16LittleEndian(span[22..], 1); // channels: mono
            BinaryPrimitives.WriteInt32LittleEndian(span[24..], sampleRate);
            // Byte rate is rate × channels × bytes per sample; 48000 Hz mono gives 96000 bytes per
            // second.
            BinaryPrimitives.WriteInt32LittleEndian(span[28..], sampleRate * 2); // byte rate
            // Block align is channels × bytes per sample, one 2-byte frame for mono.
            BinaryPrimitives.WriteInt16LittleEndian(span[32..], 2); // block align
            BinaryPrimitives.WriteInt16LittleEndian(span[34..], 16); // bits per sample
            "data"u8.CopyTo(span[36..]);
            BinaryPrimitives.WriteInt32LittleEndian(span[40..], dataSize);

            var pcm = span[HeaderSize..];
            for (var i = 0; i < samples.Length; i++)
            {
                var sample = samples[i];
                // NaN would survive Clamp and cast to an undefined int, so it is forced to silence
                // first.
                if (float.IsNaN(sample)) sample = 0f;
                // Scaling by 32767 keeps -1 at -32767 rather than -32768, so the range is
                // symmetric; 0.5 gives 16384.
                var scaled = (int)MathF.Round(Math.Clamp(sample, -1f, 1f) * short.MaxValue);
                BinaryPrimitives.WriteInt16LittleEndian(pcm[(i * 2)..], (short)scaled);
            }

            return buffer;
        }
    }
}
