using JalneTec.WelvaLio.Contract;
using System;
using System.Collections.Concurrent;
using System.IO;

namespace JalneTec.WelvaLio.FileIO
{
	/// <summary>
	/// Base for readers of DMX data files.
	/// </summary>
	public abstract class BaseFileReader : IFileReader, IDisposable
	{
		public abstract string FileFormatName { get;}
		public abstract bool SupportsSyncAddress { get;  }
		public abstract FileFormats FileFormat { get;  }

		protected FileStream fileStream;

		public BaseFileReader(string fileName)
		{
			// The file is opened read-only with shared read access and a sequential-scan hint. The
			// stream is owned here and released by Dispose.
			fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, FileBufferSize, FileOptions.SequentialScan);
		}

		public virtual void Dispose()
		{
			fileStream.Dispose();
		}

		/// <summary>
		/// Read data, optionally limited by maxToRead.
		/// Returns null if no data
		/// </summary>
		public abstract DmxDataOutputPacket ReadFrame(int? maxToRead = null);

		/// <summary>
		/// File read buffer.
		/// </summary>
		private const int FileBufferSize = 256 * 1024;

		/// <summary>
		/// Is there more data left after this position?
		/// </summary>
		public bool DataAvailable => fileStream.Position < fileStream.Length;

		/// <summary>
		/// Current read position in the file
		/// </summary>
		public long Position
		{
			get => fileStream.Position;
			private set => fileStream.Position = value;
		}

		public long Length => fileStream.Length;


		/// <summary>
		/// Return to the beginning of the file
		/// </summary>
		public void Rewind()
		{
			this.Position = 0;
		}

		/// <summary>
		/// Set read position to startPosBytes
		/// </summary>
		public virtual void SetPosition(long startPosBytes)
		{
			this.Position = startPosBytes;
		}
	}
}
