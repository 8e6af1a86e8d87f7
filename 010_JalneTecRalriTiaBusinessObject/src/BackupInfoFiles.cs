/*
 * Pairs backup summary counts with the backup file list; Cleanup deletes the database-part files
 * from disk and then removes their folders.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JalneTec.RalriTia.BusinessObject
{
	public class BackupInfoFiles
	{
		public BackupInfo Info { get; set; } = new BackupInfo();
		public List<BackupFile> Files { get; } = new List<BackupFile>();

		public void Cleanup()
		{
			// Verwijder de databasebestanden en hun lege folder
			var databaseFiles = this.Files.Where(x => x.BackupPart == BackupParts.Database).ToList();

			foreach (var databaseFile in databaseFiles)
			{
				if (File.Exists(databaseFile.File))
					File.Delete(databaseFile.File);

				string folder = Path.GetDirectoryName(databaseFile.File);
				// A folder is deleted only when it has no entries left, so folders still holding
				// other files stay.
				if (folder != null && Directory.Exists(folder) && !Directory.EnumerateFileSystemEntries(folder).Any())
					Directory.Delete(folder);
			}
		}
	}
}
