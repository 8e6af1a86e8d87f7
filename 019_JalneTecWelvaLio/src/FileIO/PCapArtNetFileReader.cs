/*
 * Reads captured packets from a pcap file and turns each ArtNet DMX or sync packet into a
 * DmxDataOutputPacket. ReadFrame loops over ReadPacket, skipping non-IPv4 packets that carry data
 * and retrying after malformed ones, then converts the parsed packet. The file Position it records
 * is shared base state that Rewind and SetPosition also move.
 */
using Haukcode.ArtNet.Packets;
using JalneTec.WelvaLio.Contract;
using System;
using System.IO;
using System.Threading.Channels;

namespace JalneTec.WelvaLio.FileIO
{
    public class PCapArtNetFileReader : PCapFileReader, IFileReader
    {
        /// <summary>
        /// Counts the sync packets read; it is incremented before use, so the first sync gets 1.
        /// </summary>
        long fakeSyncSequence = 0;

        public PCapArtNetFileReader(string fileName)
            : base(fileName)
        {
        }


        public string FileFormatName => "ArtNet";

        public FileFormats FileFormat => FileFormats.PCapArtNet;

        public bool SupportsSyncAddress => false;

        public override void Rewind()
        {
            base.Rewind();
        }

        public void SetPosition(long startPosBytes)
        {
            this.Position = startPosBytes;
        }

        public DmxDataOutputPacket ReadFrame(int? maxToRead = null)
        {
            Haukcode.ArtNet.Packets.ArtNetPacket artNetPacket;
            System.Net.IPAddress ipAddress;
            Milliseconds timeSinceStart;
            var validPacketsRead = 0;
            var startPosition = -1L;
            while(true)
            {
                try
                {
                    // Captured before reading so the returned frame carries the offset where its
                    // packet began.
                    startPosition = Position;
                    var packet = ReadPacket();
                    validPacketsRead++;
                    if(packet.Ipv4Packet == null && packet.Data.HasValue) //Read UDP packets till we find an ArtNet packet
                        continue;

                    if(packet.Ipv4Packet != null)
                    {
                        timeSinceStart = packet.TimeSinceStart;
                        artNetPacket = Haukcode.ArtNet.Packets.ArtNetPacket.Parse(packet.Data.Value);
                        // Unknown ArtNet types are thrown as malformed, so the catch below moves
                        // on to the next packet.
                        if(artNetPacket is ArtNetUnknownPacket)
                            throw new InvalidDataException();
                        if(packet.Ipv4Packet.DestinationAddressType == IPAddressType.Broadcast)
                            ipAddress = null;
                        else
                            ipAddress = packet.Ipv4Packet.DestinationAddress;
                        break;
                    }
                    else
                    {
                        // A packet with neither an IPv4 header nor data ends the read, as end of
                        // stream does.
                        return null;
                    }

                }
                catch(InvalidDataException) //Data was somehow malformed so try to read the next packet if one is available
                {
                    // validPacketsRead counts every packet returned by ReadPacket, skipped ones
                    // included, so with maxToRead 2 a second malformed packet rethrows; without
                    // maxToRead, reading retries until end of stream.
                    if(maxToRead != null && validPacketsRead >= maxToRead)
                        throw;
                }
                catch(EndOfStreamException)
                {
                    return null;
                }
            }
            if(artNetPacket is ArtNetDmxPacket dmxPacket)
            {
                // The universe is shifted by one, so ArtNet universe 0 becomes 1.
                var sequence = GetSequence(dmxPacket.Universe + 1, dmxPacket.Sequence, 255);

                var dmxData = RentDmxBuffer(dmxPacket.DmxData.Length);
                dmxPacket.DmxData.CopyTo(dmxData.AsMemory());
                return this.CreatePooledFullFrame(startPosition, timeSinceStart, sequence, dmxPacket.Universe + 1, ipAddress, dmxData, 0, 100, null);
            }
            else if(artNetPacket is ArtSyncPacket artSync)
            {
                return DmxDataOutputPacket.CreateSync(startPosition, timeSinceStart, ++this.fakeSyncSequence, 1, ipAddress, null, null);
            }

            // Other ArtNet packet types yield null.
            return null;
        }
    }
}
