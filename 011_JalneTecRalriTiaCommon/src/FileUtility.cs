/*
 * Helpers that choose a numbered name for an existing file, replace a file's text through a
 * temporary file and rename, and return SHA-256 digests as lowercase hex.
 */
using System.Security.Cryptography;
using System.Text;

namespace JalneTec.RalriTia.Common
{
    public static class FileUtility
    {
        public static string GetAvailableFileName(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return fileName;
            }

            var directory = Path.GetDirectoryName(fileName);
            var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
            var extension = Path.GetExtension(fileName);
            var counter = 1;

            // If "a.txt" and "a (1).txt" exist, this returns "a (2).txt"; the counter has no upper
            // limit.
            while (true)
            {
                var newFileName = Path.Combine(directory, $"{fileNameWithoutExtension} ({counter}){extension}");

                if (!File.Exists(newFileName))
                {
                    return newFileName;
                }

                counter++;
            }
        }

        public static async Task WriteAllTextAtomicAsync(string path, string contents)
        {
            const FileOptions options = FileOptions.Asynchronous | FileOptions.WriteThrough;
            const int bufferSize = 4096;

            // The temporary file sits beside the target with a fixed name, and FileMode.Create
            // overwrites any leftover from an earlier write.
            string tempPath = path + ".tmp";

            await using (var stream = new FileStream(tempPath, FileMode.Create, FileAccess.Write, FileShare.None, bufferSize, options))
            await using (var writer = new StreamWriter(stream))
            {
                await writer.WriteAsync(contents);
                await writer.FlushAsync();
                // Flushing to disk before the rename means the renamed file holds the complete
                // contents.
                stream.Flush(true);
            }

            // An existing file at path is replaced.
            File.Move(tempPath, path, overwrite: true);
        }

        public static string? CalculateSHA256FromFile(string filePath)
        {
            using var stream = File.OpenRead(filePath);

            byte[] hash = SHA256.HashData(stream);

            return Convert.ToHexStringLower(hash);
        }

        public static string? CalculateSHA256FromString(string? input)
        {
            // Null input gives null rather than a digest of empty text.
            if (input == null)
            {
                return default;
            }

            byte[] bytes = Encoding.UTF8.GetBytes(input);

            byte[] hash = SHA256.HashData(bytes);

            return Convert.ToHexStringLower(hash);
        }
    }
}
