/*
 * Converts sound metadata between the runtime Sound and its version-1 storage form. The duration
 * is stored as the plain number held in FileDurationMS and rebuilt with its constructor when read
 * back. The file format is stored as the upper-case enum name and parsed again without regard to
 * case.
 */
using JalneTec.WelvaLio.Contract;
using SoundFileFormats = JalneTec.WelvaLio.Contract.SoundFileFormats;

namespace JalneTec.RalriTia.BusinessObject.Storage;

public class SoundVersion1
{
    public int SoundId { get; set; }

    public string Name { get; set; }

    public string Code { get; set; }

    public string Description { get; set; }

    public bool OnlyAdmin { get; set; }

    public double Volume { get; set; }

    public int Bits { get; set; }

    public int SampleRate { get; set; }

    public long Bytes { get; set; }

    public int Channels { get; set; }

    public double DurationMS { get; set; }

    public string ContentHash { get; set; }

    public string FileFormat { get; set; }

    public int? InPointMS { get; set; }

    public int? OutPointMS { get; set; }

    public string AudioRouting { get; set; }


    /// <summary>
    /// Used when deserializing; every property starts at its type default.
    /// </summary>
    public SoundVersion1()
    {
        // Dewrialize Constructor
    }

    public SoundVersion1(Sound input)
    {
        SoundId = input.SoundId;
        Name = input.Name;
        Description = input.Description;
        Code = input.Code;
        OnlyAdmin = input.OnlyAdmin;
        Volume = input.Volume;
        Bytes = input.Bytes;
        // Only the raw number is stored, and GetSound wraps it again with new(DurationMS).
        DurationMS = input.FileDurationMS.InternalValue;
        ContentHash = input.ContentHash;
        Bits = input.Bits;
        Channels = input.Channels;
        SampleRate = input.SampleRate;
        // GetSound parses this name ignoring case, so the round trip returns the same member. A
        // null or unknown string makes Enum.Parse throw there.
        FileFormat = input.FileFormat.ToString().ToUpper();
        InPointMS = input.InPointMS;
        OutPointMS = input.OutPointMS;
        AudioRouting = input.AudioRouting;
    }

    public Sound GetSound()
    {
        return new Sound()
        {
            Name = Name,
            Description = Description,
            Code = Code,
            OnlyAdmin = OnlyAdmin,
            Volume = Volume,
            Bytes = Bytes,
            FileDurationMS = new(DurationMS),
            ContentHash = ContentHash,
            Bits = Bits,
            Channels = Channels,
            SampleRate = SampleRate,
            FileFormat = Enum.Parse<SoundFileFormats>(FileFormat, ignoreCase: true),
            InPointMS = InPointMS,
            OutPointMS = OutPointMS,
            AudioRouting = AudioRouting
        };
    }
}
