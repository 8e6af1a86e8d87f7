/*
 * Staged plugin record: required code and package hash, optional name and version.
 */
namespace JalneTec.RalriTia.Models;

public class StagedPluginInfo
{
    public required string Code { get; init; }
    public string? Name { get; init; }
    public string? Version { get; init; }
    public required string PackageHash { get; init; }
}
