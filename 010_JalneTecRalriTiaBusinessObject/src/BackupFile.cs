/*
 * Describes one file in a backup by path, folder, part and optional content hash; GetCloudFileType
 * maps the part to a cloud type label.
 */
using System.Dynamic;
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.BusinessObject
{
	public class BackupFile
	{
		public string File { get; set; }
		public string Folder { get; set; }

		public string Description { get; set; }

		/// <summary>
		/// Left out of System.Text.Json output while it is null.
		/// </summary>
		[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
		public string BackupType { get; set; }

		public BackupParts BackupPart { get; set; }

		public string ContentHash { get; set; }

		public string GetCloudFileType()
		{
			switch (BackupPart)
			{
				case BackupParts.CueContent:
					return "CUES";

				case BackupParts.SoundContent:
					return "SOUNDS";
			}

			// Every part except cue and sound content has no cloud type.
			return null;
		}

		public BackupFile() { }

		/// <summary>
		/// Description and content hash default to null, and BackupType is not set here.
		/// </summary>
		public BackupFile(BackupParts backupPart, string file, string folder, string description = null, string contentHash = null)
		{
			this.File = file;
			this.Folder = folder;
			this.BackupPart = backupPart;
			this.Description = description;
			this.ContentHash = contentHash;
		}
	}
}
