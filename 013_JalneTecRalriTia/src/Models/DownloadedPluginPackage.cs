/*
 * Names a downloaded plugin package and owns its file: disposing deletes the file at DmxPluginPath
 * and ignores any exception the deletion throws.
 */
namespace JalneTec.RalriTia.Models;

public sealed class DownloadedPluginPackage : IDisposable
{
    public required string PackageId { get; init; }
    public required string Version { get; init; }
    public required string DmxPluginPath { get; init; }
    public bool HashVerified { get; init; }

    public void Dispose()
    {
        try
        {
            File.Delete(DmxPluginPath);
        }
        catch
        {
            // 既に削除済み / 権限なし等は無視
        }
    }
}
