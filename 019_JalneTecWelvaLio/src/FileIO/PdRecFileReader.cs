/*
 * Reads a .pdrec recording by unpacking it into a fresh temp folder, parsing its metadata JSON and
 * opening each non-empty file under recording as one universe. Each universe is keyed by the
 * number in its file name plus one. Each universe file is text made of record pairs: a timestamp
 * line and a hex line of DMX bytes. Staging keeps at most one parsed record per universe, and
 * ReadFrame takes the earliest one and refills only that universe, merging all universes into one
 * time-ordered stream. Dispose closes the files and deletes the temp folder.
 */
using JalneTec.WelvaLio.Contract;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Milliseconds = JalneTec.WelvaLio.Contract.Milliseconds;

namespace JalneTec.WelvaLio.FileIO
{
    public class PdRecFileReader : IFileReader, IDisposable
    {
        /// <summary>
        /// Reads lines byte by byte, so Position is the exact count of bytes consumed since
        /// construction or Rewind, line terminators included.
        /// </summary>
        public class StreamReaderWithPosition : IDisposable
        {
            private Stream stream;
            private long position;
            private bool closeAtEnd;
            public StreamReaderWithPosition(Stream inputStream, bool closeAtEnd = true)
            {
                stream = inputStream;
                position = 0;
                this.closeAtEnd = closeAtEnd;
            }

            public long Position => position;
            public bool EndOfStream { get; private set; }
            public void Rewind()
            {
                stream.Position = 0;
                position = 0;
                EndOfStream = false;
            }

            /// <summary>
            /// A line ends at \n, at \r\n, or at a lone \r, in which case the byte after it is
            /// pushed back with a seek. Each byte is cast straight to one char. An empty line gives
            /// an empty string, and null comes only when the stream is already at its end with
            /// nothing read. EndOfStream turns true once a read hits the end.
            /// </summary>
            public string? ReadLine()
            {
                StringBuilder sb = new StringBuilder();
                int b;

                while ((b = stream.ReadByte()) != -1)
                {
                    position++;

                    if (b == '\r')
                    {
                        if (stream.ReadByte() == '\n')
                        {
                            position++;
                            break;
                        }
                        else
                        {
                            stream.Seek(-1, SeekOrigin.Current);
                            break;
                        }
                    }

                    if (b == '\n')
                    {
                        break;
                    }

                    sb.Append((char)b);
                }

                EndOfStream = b == -1;
                return sb.Length > 0 || b != -1 ? sb.ToString() : null;
            }

            public void Dispose()
            {
                if (closeAtEnd)
                    stream.Dispose();
            }
        }

        /// <summary>
        /// Maps universe id to its open file; staging holds, per universe, the combined Position
        /// before the record, its timestamp and its bytes.
        /// </summary>
        private Dictionary<int, StreamReaderWithPosition> recordings = new Dictionary<int, StreamReaderWithPosition>();
        private Dictionary<int, (long, Milliseconds, byte[])> staging = new Dictionary<int, (long, Milliseconds, byte[])>();
        private string extractFolder;
        private long combinedFileLength;
        private long sequence;

        public bool DataAvailable => staging.Count > 0;
        public string FileFormatName => "PharosRec";
        public FileFormats FileFormat => FileFormats.PdRec;
        public bool SupportsSyncAddress => false;

        public long Position
        {
            get
            {
                // The sum of the byte positions of all universe files. With no recordings the sum
                // is zero.
                return recordings.Sum(x => x.Value.Position);
            }

            // Only rewinding is supported, and any non-zero value throws NotSupportedException.
            // Every file is rewound before any is restaged, because AddToStaging records the
            // combined Position, which must already reflect all files back at byte 0.
            private set
            {
                if (value != 0)
                    throw new NotSupportedException();

                staging.Clear();
                sequence = 0;

                foreach (var stream in recordings)
                {
                    stream.Value.Rewind();
                }

                foreach (var stream in recordings)
                {
                    AddToStaging(stream.Key);
                }
            }
        }

        public void Rewind() => Position = 0;

        public PdRecMetadata Metadata { get; private set; }

        public PdRecFileReader(string filename)
        {
            // A new GUID per reader gives each instance its own folder, which Dispose deletes.
            extractFolder = Path.Combine(Path.GetTempPath(), "pdrec-" + Guid.NewGuid().ToString("n"));
            if (Path.Exists(extractFolder))
                Directory.Delete(extractFolder, true);
            Directory.CreateDirectory(extractFolder);
            ExtractPdRec(filename);

            var metadataText = File.ReadAllText(Path.Combine(extractFolder, "metadata"));
            Metadata = JsonConvert.DeserializeObject<PdRecMetadata>(metadataText);

            var recordingsPath = Path.Combine(extractFolder, "recording");
            var fileNames = Directory.GetFiles(recordingsPath);
            combinedFileLength = 0;

            foreach (var fileName in fileNames)
            {
                long len = new FileInfo(fileName).Length;

                // Empty files are skipped, so their universe never appears in recordings or in the
                // output.
                if (len == 0)
                    continue;

                combinedFileLength += len;

                var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                // int.Parse throws for a file name that is not a number; file 0 becomes universe
                // 1.
                recordings.Add(int.Parse(Path.GetFileNameWithoutExtension(fileName)) + 1, new StreamReaderWithPosition(fileStream));
            }

            // Primes staging with the first record of every universe, so ReadFrame has one
            // candidate from each to compare.
            foreach (var stream in recordings)
            {
                AddToStaging(stream.Key);
            }
        }

        public void Dispose()
        {
            foreach (var stream in recordings)
                stream.Value.Dispose();

            Directory.Delete(extractFolder, true);
        }

        // `.pdrec` uses a 22-byte "Cage" header followed by gzip-compressed tar.
        private void ExtractPdRec(string filename)
        {
            using var fileStream = File.OpenRead(filename);
            byte[] magic = new byte[22];
            // ReadExactly throws if the file is shorter than the 22-byte header. Only the first
            // four bytes are checked, and reading all 22 leaves the stream where the gzip data
            // begins.
            fileStream.ReadExactly(magic);

            if (!(magic[0] == 'C' && magic[1] == 'a' && magic[2] == 'g' && magic[3] == 'e'))
                throw new ArgumentException("Invalid header");

            using var gzipStream = new GZipInputStream(fileStream);
            using var tarStream = new TarInputStream(gzipStream, Encoding.UTF8);

            string extractRoot = Path.TrimEndingDirectorySeparator(Path.GetFullPath(extractFolder)) + Path.DirectorySeparatorChar;

            TarEntry? entry;
            while ((entry = tarStream.GetNextEntry()) != null)
            {
                if (entry.IsDirectory)
                    continue;

                var outFilePath = Path.GetFullPath(Path.Combine(extractFolder, entry.Name));
                // Entries whose resolved path lands outside the extract folder, for example
                // through .. segments, are skipped rather than written.
                if (!outFilePath.StartsWith(extractRoot, StringComparison.Ordinal))
                    continue;
                var outDir = Path.GetDirectoryName(outFilePath);
                if (outDir is null)
                    continue;
                if (!Directory.Exists(outDir))
                    Directory.CreateDirectory(outDir);

                using var outStream = File.Create(outFilePath);
                tarStream.CopyEntryContents(outStream);
            }
        }

        private void AddToStaging(int universeId)
        {
            if (!recordings.TryGetValue(universeId, out var recording))
                return;

            if (recording.EndOfStream)
                return;

            // This sum over all universe files is taken before the record is read, so it marks the
            // combined byte offset at which the record begins.
            var startPos = Position;
            var timestampLine = recording.ReadLine();

            if (string.IsNullOrEmpty(timestampLine))
                return;

            var dataLine = recording.ReadLine();
            // The integer is divided by 1e6 to get milliseconds, e.g. 1500000000 becomes 1500 ms;
            // Int64.Parse throws if the line is not an integer.
            var timestamp = Milliseconds.FromMS(Int64.Parse(timestampLine) / 1e6);

            // Sanity check - din't get valid data
            if (dataLine == null || dataLine.Length % 2 != 0)
                return;

            // Each pair of hex digits is one byte, e.g. "00FF80" becomes 0, 255, 128.
            int numBytes = dataLine.Length / 2;
            byte[] data = new byte[numBytes];

            for (int i = 0; i < numBytes; ++i)
            {
                string byteValue = dataLine.Substring(i * 2, 2);
                data[i] = Convert.ToByte(byteValue, 16);
            }

            staging.Add(universeId, (startPos, timestamp, data));
        }

        public DmxDataOutputPacket? ReadFrame(int? maxToRead = default)
        {
            if (staging.Count == 0)
                return null;

            // The earliest timestamp wins, and on equal timestamps the lower universe id goes
            // first. The item is removed before AddToStaging so that universe's next record can be
            // added under the same key.
            var item = staging.OrderBy(x => x.Value.Item2).ThenBy(x => x.Key).First();
            staging.Remove(item.Key);
            AddToStaging(item.Key);

            // One counter spans all universes and starts at 1 after construction or Rewind; sync
            // address 0 and a null destination are passed.
            return DmxDataOutputPacket.CreateFullFrame(item.Value.Item1, item.Value.Item2, ++sequence, item.Key, null, item.Value.Item3, 0, sourceAddress: null);
        }

        /// <summary>
        /// Only zero is accepted, through the Position setter.
        /// </summary>
        public void SetPosition(long startPosBytes)
        {
            Position = startPosBytes;
        }
    }

    /// <summary>
    /// Gives the shape of the metadata JSON, mapped by the JsonProperty names; the reader stores
    /// it, but ReadFrame does not use it.
    /// </summary>
    public class PdRecMetadata
    {
        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("duration")]
        public long Duration { get; set; }

        [JsonProperty("protocol")]
        public string Protocol { get; set; }

        [JsonProperty("start_timestamp")]
        public long StartTimestamp { get; set; }

        [JsonProperty("universes")]
        public List<PdRecUniverse> Universes { get; set; }
    }

    public class PdRecUniverse
    {
        [JsonProperty("frame_rate")]
        public decimal FrameRate { get; set; }

        [JsonProperty("number")]
        public long Number { get; set; }
    }
}
