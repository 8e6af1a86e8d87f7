using System.IO;
using System.IO.Compression;

namespace JalneTec.RalriTia.DataAccess;

// GZip compression of the template database (plain GZip over a SQLite file).
// Extract unpacks the template to a database path; Compress packs a database
// file into a template.
public static class TemplateDatabase
{
	public const string Filename = "MainDb.sqlite.gz";

	public static void Extract(string templatePath, string databasePath)
	{
		using GZipStream source = new GZipStream(File.OpenRead(templatePath), CompressionMode.Decompress);

		// CreateNew fails rather than overwriting an existing database
		FileStream destination = new FileStream(databasePath, FileMode.CreateNew, FileAccess.Write);

		try
		{
			using (destination)
			{
				source.CopyTo(destination);
			}
		}
		catch
		{
			// The partly written database is removed so a later Extract does not hit CreateNew on
			// a broken file.
			File.Delete(databasePath);
			throw;
		}
	}

	public static void Compress(string databasePath, string templatePath)
	{
		using FileStream source = File.OpenRead(databasePath);

		using GZipStream destination = new GZipStream(new FileStream(templatePath, FileMode.Create, FileAccess.Write), CompressionLevel.SmallestSize);

		source.CopyTo(destination);
	}
}
