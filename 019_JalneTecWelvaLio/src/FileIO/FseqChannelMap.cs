using System.Net;
using System.Xml.Linq;
using Haukcode.Network;

namespace JalneTec.WelvaLio.FileIO;

/// <summary>
/// A block of channels an xLights Networks file describes, tagged with the controller it belongs to.
/// </summary>
public sealed record FseqMapBlock( string Controller, string NetworkType, int StartChannel, int ChannelCount,
                                    bool Active, int? UniverseId );

/// <summary>
/// Where the channels of an FSEQ file live: which universes, at which channels within them, and where
/// on the network.
///
/// Two things need this. An FSEQ file can hold more channels than fit in one DMX universe (up to 512) and is
/// played universe by universe. And a file can have sparse ranges: the blocks of channels it actually holds.
/// </summary>
public sealed class FseqChannelMap
{
    /// <summary>The highest universe ID Art-Net and E1.31 allow.</summary>
    public const int MaxUniverseId = 63999;

    /// <summary>Slots in a DMX universe.</summary>
    public const int MaxUniverseSize = 512;

    private readonly List<FseqMapSegment> segments = [];
    private readonly List<FseqMapBlock>   blocks   = [];

    private static readonly HashSet<string> KnownNetworkTypes = new( StringComparer.Ordinal )
    {
        "E131", "KINET", "ZCPP", "ArtNet", "DDP", "DMX", "NULL", "Pixelnet", "Pixelnet-Open", "LOR",
        "LOR Optimised", "D-Light", "Renard", "OpenDMX", "xxx Serial", "xxx Ethernet", "OPC", "Generic Serial",
        "Twinkly"
    };

    /// <summary>Where each span of channels ends up. A file can hold extra channels that no universe uses.</summary>
    public IReadOnlyList<FseqMapSegment> Segments => segments;

    /// <summary>The controllers' listing the segments were taken from. None when the map was made by hand.</summary>
    public IReadOnlyList<FseqMapBlock> Blocks => blocks;

    /// <summary>How many channels the map describes: past its last channel, if so.</summary>
    public int TotalChannels =>
        Math.Max( blocks.Count == 0 ? 0 : blocks.Max( x => x.StartChannel + x.ChannelCount ),
                  segments.Count == 0 ? 0 : segments.Max( x => x.StartChannel + x.ChannelCount ) );

    /// <summary>
    /// A map that spreads a run of channels over consecutive universes, starting at <paramref name="startUniverse"/>.
    /// </summary>
    public static FseqChannelMap Manual( int channelCount, int startUniverse = 1,
                                         int channelsPerUniverse = FseqChannelMap.MaxUniverseSize - 2, int startChannel = 0 ) =>
        new FseqChannelMap().AddSplit( startChannel, channelCount, startUniverse, channelsPerUniverse );

    /// <summary>
    /// Spreads a run of channels over consecutive universes in blocks of <paramref name="channelsPerUniverse"/>,
    /// the way xLights and the playing equipment think of them.
    /// </summary>
    public FseqChannelMap AddSplit( int startChannel, int channelCount, int startUniverse,
                                    int channelsPerUniverse = FseqChannelMap.MaxUniverseSize - 2,
                                    IPAddress? destination = null )
    {
        ArgumentOutOfRangeException.ThrowIfNegative( startChannel );
        ArgumentOutOfRangeException.ThrowIfLessThan( channelCount, 1 );

        if ( channelsPerUniverse < 1 || channelsPerUniverse > FseqChannelMap.MaxUniverseSize )
            throw new ArgumentOutOfRangeException( nameof( channelsPerUniverse ),
                                                   $"Channels per universe must be 1 to {FseqChannelMap.MaxUniverseSize}" );

        // This is a ceiling division. For example, 1000 channels at 510 per universe take 2
        // universes, holding 510 and 490.
        var universes = ( channelCount + channelsPerUniverse - 1 ) / channelsPerUniverse;

        // The check covers the last universe the split reaches, not just the first, so the whole
        // run has to fit below MaxUniverseId.
        if ( startUniverse < 1 || startUniverse + universes - 1 > FseqChannelMap.MaxUniverseId )
            throw new ArgumentOutOfRangeException( nameof( startUniverse ),
                                                   $"{channelCount:N0} channels from universe {startUniverse} do not fit in universes 1 to {FseqChannelMap.MaxUniverseId}" );

        var universe = 0;

        for ( var offset = 0; offset < channelCount; offset += channelsPerUniverse )
        {
            segments.Add( new FseqMapSegment( startChannel + offset,
                                              Math.Min( channelsPerUniverse, channelCount - offset ),
                                              startUniverse + universe, 0, destination ) );

            universe++;
        }

        return this;
    }

    /// <summary>
    /// Adds a placement given its numbers directly, for a map built up from somewhere other than a file.
    /// </summary>
    public FseqChannelMap AddSegment( FseqMapSegment segment )
    {
        ArgumentNullException.ThrowIfNull( segment );

        if ( segment.StartChannel < 0 || segment.ChannelCount < 1 )
            throw new ArgumentException( "A segment needs a start channel of 0 or more and at least one channel", nameof( segment ) );

        var universe = segment.UniverseId;

        if ( universe < 1 || universe > FseqChannelMap.MaxUniverseId )
            throw new ArgumentException( $"Universe {segment.UniverseId} is outside 1 to {FseqChannelMap.MaxUniverseId}", nameof( segment ) );

        if ( segment.StartSlot < 0 || segment.StartSlot + segment.ChannelCount > FseqChannelMap.MaxUniverseSize )
            throw new ArgumentException( $"Slots {segment.StartSlot + 1} to {segment.StartSlot + segment.ChannelCount} do not fit in a universe", nameof( segment ) );

        segments.Add( segment );

        return this;
    }

    /// <summary>
    /// Reads the universes straight out of an xLights Networks file, the xlights_networks.xml xLights keeps
    /// in its show directory.
    /// </summary>
    /// <param name="filename">A file saved by xLights.</param>
    /// <param name="includeInactive">
    /// Include channels on inactive controllers and disabled outputs as segments. Their channels are counted
    /// either way, so the outputs after them keep their place. Default on.
    /// </param>
    public static FseqChannelMap FromXLightsNetworks( string filename, bool includeInactive = true )
    {
        using var file = File.OpenRead( filename );
        return FseqChannelMap.FromXLightsNetworks( file, includeInactive );
    }

    /// <summary>
    /// Reads an xLights Networks file from a stream: the networks of each controller, and networks placed
    /// directly under the root, in the order they appear.
    /// </summary>
    public static FseqChannelMap FromXLightsNetworks( Stream stream, bool includeInactive = true )
    {
        XDocument document;

        try
        {
            document = XDocument.Load( stream );
        }
        catch ( System.Xml.XmlException e )
        {
            throw new InvalidDataException( $"Not an xLights networks file: {e.Message}", e );
        }

        // An empty or foreign document is rejected here. A null root shows as an empty element
        // name in the message.
        if ( document.Root?.Name.LocalName != "Networks" )
            throw new InvalidDataException( $"Not an xLights networks file: the root element is <{document.Root?.Name.LocalName}>, expected <Networks>" );

        var result = new FseqChannelMap();
        // A single running channel counter is shared across controllers and root-level networks,
        // so channels follow document order.
        var channel = 0;

        foreach ( var element in document.Root!.Elements() )
        {
            switch ( element.Name.LocalName )
            {
                case "Controller":
                {
                    var active = IsControllerActive( element );
                    var name = (string?) element.Attribute( "Name" );
                    var controllerIP = (string?) element.Attribute( "IP" );

                    foreach ( var network in element.Elements( "network" ) )
                        result.AddOutput( network, name, controllerIP, active, false, includeInactive, ref channel );

                    break;
                }

                case "network":
                {
                    // Controller-level serial output: one network directly on <Networks>. No controller IP.
                    var active = ! string.Equals( (string?) element.Attribute( "Enabled" ), "No", StringComparison.OrdinalIgnoreCase );

                    result.AddOutput( element, (string?) element.Attribute( "Description" ), null,
                                      active, true, includeInactive, ref channel );

                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// New controllers write ActiveState; older files still write the Active attribute.
    /// </summary>
    private static bool IsControllerActive( XElement controller )
    {
        var state = (string?) controller.Attribute( "ActiveState" );

        // When ActiveState is present, it alone decides. Otherwise the controller is active unless
        // Active is exactly "0", and it also counts as active when neither attribute exists.
        return state is not null ? state != "Inactive" : (string?) controller.Attribute( "Active" ) != "0";
    }

    /// <summary>
    /// Adds one network element's output: a block for each universe it uses, and a segment for each block
    /// that has a valid universe. <paramref name="channel"/> moves past every output that is counted.
    /// </summary>
    private void AddOutput( XElement network, string? controller, string? controllerIP, bool active,
                            bool legacyLayout, bool includeInactive, ref int channel )
    {
        var type = (string?) network.Attribute( "NetworkType" ) ?? string.Empty;

        // Any type of the form "Sy… Ethernet" is folded into the single known name "xxx Ethernet"
        // before the lookup.
        if ( type.StartsWith( "Sy", StringComparison.Ordinal ) && type.EndsWith( " Ethernet", StringComparison.Ordinal ) )
            type = "xxx Ethernet";

        // Unknown types are skipped entirely and do not advance the channel.
        if ( ! FseqChannelMap.KnownNetworkTypes.Contains( type ) )
            return;

        // OPC and Twinkly outputs placed directly under the root are skipped without taking any
        // channels.
        if ( legacyLayout && ( type == "OPC" || type == "Twinkly" ) )
            return;

        // MaxChannels is read as a long and clamped, so a huge or negative value does not throw. A
        // missing or unparsable value gives 0, and the output is then skipped without advancing
        // the channel.
        var capacity = long.TryParse( (string?) network.Attribute( "MaxChannels" ), out var parsed )
            ? Math.Clamp( parsed, 0, int.MaxValue ) : 0;

        var addressed = type == "E131" || type == "ArtNet";

        // A single E1.31 or Art-Net universe carries at most 512 slots, so larger MaxChannels
        // values are cut to 512 per universe.
        if ( addressed )
            capacity = Math.Min( capacity, FseqChannelMap.MaxUniverseSize );

        var size = (int) capacity;

        if ( size == 0 )
            return;

        var baud = int.TryParse( (string?) network.Attribute( "BaudRate" ), out var parsedBaud ) ? parsedBaud : 1;
        // Only E1.31 reads NumUniverses. Every other type, and any value of 1 or less, counts as
        // one universe.
        var universes = type == "E131" && int.TryParse( (string?) network.Attribute( "NumUniverses" ), out var parsedUniverses ) && parsedUniverses > 1 ? parsedUniverses : 1;
        var dataAddress = (string?) network.Attribute( "ComPort" ); // E1.31 and Art-Net reuse this attribute

        // A network with no ComPort of its own uses the controller's IP. Legacy networks have no
        // controller IP, so the address stays null.
        if ( string.IsNullOrEmpty( dataAddress ) )
            dataAddress = controllerIP;

        IPAddress? unicast = null;

        // Multicast addresses are left as a null destination, and only a unicast address is kept
        // as a per-universe target.
        if ( addressed && IPAddress.TryParse( dataAddress, out var parsedAddress ) && !parsedAddress.IsMulticast() )
            unicast = parsedAddress;

        for ( var universe = 0; universe < universes; universe++ )
        {
            // This is checked before the block is added, so that StartChannel + ChannelCount stays
            // within int and TotalChannels and the layout sums cannot overflow.
            if ( (long) channel + size > int.MaxValue )
                throw new InvalidDataException( "The xLights networks file describes more channels than a sequence can hold" );

            // For E1.31, BaudRate holds the first universe and each further universe of the output
            // counts up from it. For Art-Net, the stored value is taken as zero-based, so 0
            // becomes universe 1.
            int? universeId = type switch
            {
                "E131"  => baud + universe,
                "ArtNet" => baud + 1,
                _ => null
            };

            // An ID outside 1 to MaxUniverseId still gets a block and still moves the channel
            // count on, so later outputs keep their place. It just gets no segment.
            if ( universeId is < 1 or > FseqChannelMap.MaxUniverseId )
                universeId = null;

            blocks.Add( new FseqMapBlock( controller, type, channel, size, active, universeId ) );

            // Inactive outputs still add a block and advance the channel, so the outputs after
            // them keep their place even when they are left out of the segments.
            if ( universeId.HasValue && ( active || includeInactive ) )
                segments.Add( new FseqMapSegment( channel, size, universeId.Value, 0, unicast ) );

            channel += size;
        }
    }

    /// <summary>
    /// Laid out for a file: one universe for every number a segment uses, sized to how high that
    /// universe gets written. Where two segments use an ID for the same channel, the later one wins,
    /// which is what a controller does when two networks point at one universe.
    /// </summary>
    public FseqFrameLayout Bind( FseqFile file )
    {
        ArgumentNullException.ThrowIfNull( file );

        // A file that is not sparse is treated as one range covering all of its channels, so the
        // frame offset equals the channel number.
        return new FseqFrameLayout( segments, file.IsSparse ? file.SparseRanges : [ new FseqSparseRange( 0, file.ChannelCount ) ], file.ChannelCount );
    }
}

/// <summary>The universes the channels of a file run over, in frame order.</summary>
public sealed record FseqUniverse( int UniverseId, int SlotCount, IPAddress? Destination );

/// <summary>
/// Where the channels of a frame go: <see cref="Split"/> turns a frame into one buffer per universe.
///
/// Tables live here rather than on the map, so that one map can be laid out for several files.
/// </summary>
public sealed class FseqFrameLayout
{
    private readonly FseqUniverse[] universes;
    private readonly List<(int FrameOffset, int UniverseIndex, int SlotOffset, int Count)> copies = [];
    private readonly List<string> warnings = [];

    internal FseqFrameLayout( IReadOnlyList<FseqMapSegment> segments,
                              IReadOnlyList<FseqSparseRange> fileRanges, int fileChannelCount )
    {
        FileChannelCount = fileChannelCount;

        // Universes are ordered by their ID, not by where their channels appear in the file.
        var ids  = segments.Select( x => x.UniverseId ).Distinct().Order().ToList();
        // The position in the sorted ID list becomes the universe's index into the buffer array
        // from CreateBuffers. For example, segments on universes 7, 3, 7 give IDs [3, 7], so 3
        // maps to index 0 and 7 to index 1.
        var slot = ids.Select( ( id, index ) => ( id, index ) ).ToDictionary( x => x.id, x => x.index );

        var slotCounts  = new int[ids.Count];
        var destinations = new IPAddress?[ids.Count];
        var occupied    = new bool[ids.Count][];
        var overlapping = new SortedSet<int>();

        foreach ( var segment in segments )
        {
            var index = slot[ segment.UniverseId ];

            // The universe is sized to the highest slot any segment writes, not to 512. A lone
            // segment at slot 10 with 5 channels gives a SlotCount of 15.
            slotCounts[index] = Math.Max( slotCounts[index], segment.StartSlot + segment.ChannelCount );
            // Only the first segment's destination for a universe is kept. Later segments with
            // another destination do not change it.
            destinations[index] ??= segment.Destination;
            // A full 512-slot array is safe because AddSegment and AddSplit keep StartSlot +
            // ChannelCount within MaxUniverseSize.
            occupied[index]     ??= new bool[FseqChannelMap.MaxUniverseSize];

            for ( var s = segment.StartSlot; s < segment.StartSlot + segment.ChannelCount; s++ )
            {
                // A slot is flagged only when it is written a second time, so a universe shared by
                // segments that do not overlap raises no warning.
                if ( occupied[index][s] )
                    overlapping.Add( segment.UniverseId );

                occupied[index][s] = true;
            }
        }

        universes = ids.Select( ( id, index ) => new FseqUniverse( id, slotCounts[index], destinations[index] ) ).ToArray();

        // Each segment is matched against the spans of channels the file holds; fileOffset is where a span
        // starts within a frame. Only the channels a span actually contains are copied, the rest of the
        // segment counts as missing. Segments are copied in order, so where two overlap the later one wins.
        var mapped = 0L;
        var extent = 0L;

        foreach ( var segment in segments )
        {
            // The extent counts every segment channel, even in overlapping segments, so
            // MissingChannels is the segment total minus the channels actually copied.
            extent += segment.ChannelCount;

            var fileOffset = 0;

            foreach ( var range in fileRanges )
            {
                var start = Math.Max( segment.StartChannel, range.StartChannel );
                var end   = Math.Min( segment.StartChannel + segment.ChannelCount, range.StartChannel + range.ChannelCount );

                if ( end > start )
                {
                    // FrameOffset is the channel's place in the packed frame, not its channel
                    // number. For example, with ranges (0, 100) and (1000, 50), channel 1010 sits
                    // at frame offset 100 + 10 = 110.
                    copies.Add( ( fileOffset + start - range.StartChannel, slot[segment.UniverseId],
                                  segment.StartSlot + start - segment.StartChannel, end - start ) );

                    mapped += end - start;
                }

                // This runs whether or not the range overlapped, because each range takes up its
                // full ChannelCount in the frame, matched or not.
                fileOffset += range.ChannelCount;
            }
        }

        MappedChannels   = (int) Math.Min( mapped, int.MaxValue );
        MissingChannels  = (int) Math.Min( extent - mapped, int.MaxValue );
        // Mapped can exceed the file's channel count when segments overlap, so the result is
        // clamped at 0 rather than going negative.
        UnmappedChannels = (int) Math.Max( 0, fileChannelCount - mapped );

        if ( overlapping.Count > 0 )
            warnings.Add( "More than one output uses universe " + string.Join( ", ", overlapping ) + "; where they overlap the later one wins" );

        if ( MappedChannels == 0 )
            warnings.Add( "None of the channels in the file are placed on a universe" );
    }

    /// <summary>The universes, in the order their buffers go out a frame at a time.</summary>
    public IReadOnlyList<FseqUniverse> Universes => universes;

    /// <summary>How long a frame of the file is, so <c>frame.Length &gt;= FileChannelCount</c> to split.</summary>
    public int FileChannelCount { get; }
    /// <summary>Channels of the file that end up being sent somewhere.</summary>
    public int MappedChannels { get; }
    /// <summary>Channels of the file the map placed nowhere, and were left out of the buffers as a result.</summary>
    public int UnmappedChannels { get; }

    /// <summary>
    /// Channels of the map no file channel fills, because the file is shorter. These still make up a
    /// universe here, so the rest of each one keeps their place.
    /// </summary>
    public int MissingChannels { get; }
    public IReadOnlyList<string> Warnings => warnings;

    /// <summary>A buffer a universe's channels are copied into with <see cref="Split"/>, one per entry of <see cref="Universes"/>.</summary>
    public byte[][] CreateBuffers() => universes.Select( x => new byte[x.SlotCount] ).ToArray();

    /// <summary>
    /// Copies a frame into its universes' buffers. Channels no segment maps are left as the buffer had
    /// them: clear one first if stale values from the last frame must not carry on out of them.
    /// </summary>
    public void Split( ReadOnlySpan<byte> frame, byte[][] universeData )
    {
        // Every FrameOffset + Count stays within the total length of the file's ranges, which is
        // assumed to be FileChannelCount, so this check bounds all the slices.
        if ( frame.Length < FileChannelCount )
            throw new ArgumentException( $"The frame must hold {FileChannelCount} bytes", nameof( frame ) );

        // Copies run in segment order, so where slots overlap the later segment's bytes overwrite
        // the earlier ones. Each destination span fits because SlotCount covers the highest slot
        // written.
        foreach ( var x in copies )
            frame.Slice( x.FrameOffset, x.Count ).CopyTo( universeData[x.UniverseIndex].AsSpan( x.SlotOffset ) );
    }
}
