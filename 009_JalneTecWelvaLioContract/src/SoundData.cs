/*
 * Plain description of a sound file: duration, encoding flag, bit depth, sample rate, channels and
 * format.
 */
namespace JalneTec.WelvaLio.Contract;

public class SoundData
{
    public Milliseconds Duration { get; set; }
    public bool Encoded { get; set; }
    public int Bits { get; set; } 
    public int SampleRate { get; set; } 
    public int Channels { get; set; }
    public SoundFileFormats FileFormat { get; set; }
}
