using System;
using System.IO;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio
{
	/// <summary>
	/// Class having responsibility to create index file (sequence .idx file) during recording.
	/// One entry is written per frame: FilePosition followed by TimestampMS.
	/// </summary>
	public class IndexBuilder
	{
		private readonly BinaryWriter writer;
		private string indexFilename;

		/// <param name="sourceFilename">The capture file being written; plain, or with a .zst suffix.</param>
		public IndexBuilder(string sourceFilename)
		{
			this.indexFilename = GetIndexFilename(sourceFilename);
			this.writer = new BinaryWriter(File.Open(indexFilename, FileMode.Create));
		}

		/// <summary>
		/// Index filename being written, cannot be changed after open.
		/// </summary>
		public string IndexFilename { get { return indexFilename; } }

		public void WriteFrame(InputFrame data)
		{
			// Each entry is FilePosition then TimestampMS.InternalValue in BinaryWriter encoding.
			// Readers must use the same order and widths.
			writer.Write(data.FilePosition);
			writer.Write(data.TimestampMS.InternalValue);
		}

		public void Close()
		{
			// Close also closes the file stream opened in the constructor.
			writer.Flush();
			writer.Close();
		}

		// The capture filename minus its .zst suffix, if any, with the extension replaced by .idx.
		public static string GetIndexFilename(string sourceFilename)
		{
			// Example: "show/cap.dmx.zst" becomes "show/cap.dmx", then "cap", giving
			// "show/cap.idx".
			string originalFileName = Path.GetFileNameWithoutExtension( GetPlainCaptureFilename(sourceFilename) );
			return Path.Combine( Path.GetDirectoryName(sourceFilename) ?? string.Empty, originalFileName + ".idx" );
		}

		public static string GetPlainCaptureFilename(string sourceFilename)
		{
			// The match ignores case, so ".ZST" is stripped too.
			return sourceFilename.EndsWith( ".zst", StringComparison.OrdinalIgnoreCase )
				? sourceFilename[..^".zst".Length]
				: sourceFilename;
		}
	}
}
