/*
 * Build fills the work folder through a SnapshotSectionWriter, which records the files it writes
 * as sections; the manifest is assembled from those records once the other files exist and is
 * written last, unlisted, so it does not describe itself. CreateZip is a separate step the caller
 * runs afterwards on the same folder.
 */
using System.IO.Compression;

namespace JalneTec.RalriTia.ConfigSnapshot;

/// <summary>
/// Writes a configuration snapshot into a work folder: host-config.json from the allowlist, one
/// JSON section per configuration list (empty lists are left out), the device identity, and
/// manifest.json describing them; then packs the folder into a zip.
/// </summary>
public static class ConfigSnapshotBuilder
{
    public static SnapshotManifest Build(ConfigSnapshotSource source, string workFolder, string captureId, DateTime capturedAt)
    {
        // Creates the folder when missing; an existing folder is reused as it is.
        Directory.CreateDirectory(workFolder);
        var writer = new SnapshotSectionWriter(workFolder);

        // The host settings go through HostConfigSnapshot.Create first, so host-config.json holds
        // what that allowlist keeps rather than the whole object.
        writer.Write("host-config.json", HostConfigSnapshot.Create(source.HostConfig), null, "host settings");
        writer.Write("sections/output-config.json", source.OutputConfig, null, "output settings");
        // Each list is copied with ToList and its Count goes into the description, so twelve
        // outputs read "12 outputs".
        writer.WriteList("sections/outputs.json", source.Outputs.ToList(), $"{source.Outputs.Count} outputs");
        writer.WriteList("sections/input-mappings.json", source.InputMappings.ToList(), $"{source.InputMappings.Count} input mappings");
        writer.WriteList("sections/zones.json", source.Zones.ToList(), $"{source.Zones.Count} zones");
        writer.WriteList("sections/fixture-instances.json", source.FixtureInstances.ToList(), $"{source.FixtureInstances.Count} fixtures");
        writer.WriteList("sections/fixture-profiles.json", source.FixtureProfiles.ToList(), $"{source.FixtureProfiles.Count} fixture profiles");
        writer.WriteList("sections/cues.json", source.Cues.ToList(), $"{source.Cues.Count} cues");
        writer.WriteList("sections/presets.json", source.Presets.ToList(), $"{source.Presets.Count} presets");
        writer.WriteList("sections/sounds.json", source.Sounds.ToList(), $"{source.Sounds.Count} sounds");
        writer.WriteList("sections/timelines.json", source.Timelines.ToList(), $"{source.Timelines.Count} timelines");
        writer.WriteList("sections/schedules.json", source.Schedules.ToList(), $"{source.Schedules.Count} schedules");
        writer.WriteList("sections/input-triggers.json", source.InputTriggers.ToList(), $"{source.InputTriggers.Count} input triggers");
        writer.WriteList("sections/plugins.json", source.InstalledPlugins.ToList(), $"{source.InstalledPlugins.Count} plugins");
        writer.WriteList("sections/control-surfaces.json", source.ControlSurfaces.ToList(), $"{source.ControlSurfaces.Count} control surfaces");
        // An anonymous object, so the JSON property names are the source property names.
        writer.Write("device.json", new
        {
            source.DeviceName,
            source.HardwareId,
            source.AppVersion,
            source.Platform,
            source.Deployment,
            source.LocalIpAddress,
        }, null, "device identity");

        // Sections is copied from the writer after all the writes above, so it holds what the
        // writer recorded for those files.
        var manifest = new SnapshotManifest
        {
            CapturedAt = capturedAt,
            CaptureId = captureId,
            DeviceName = source.DeviceName,
            AppVersion = source.AppVersion,
            Sections = writer.Sections.ToList(),
        };
        // WriteUnlisted keeps manifest.json out of the sections it lists.
        writer.WriteUnlisted("manifest.json", manifest);
        return manifest;
    }

    /// <summary>Packs the work folder into a zip, replacing any earlier one.</summary>
    public static void CreateZip(string workFolder, string zipFile)
    {
        // ZipFile.CreateFromDirectory fails when the target file exists, hence the delete first.
        if (File.Exists(zipFile))
            File.Delete(zipFile);
        // With includeBaseDirectory false the files sit at the zip root, as host-config.json and
        // sections/..., without the work folder's name.
        ZipFile.CreateFromDirectory(workFolder, zipFile, CompressionLevel.Optimal, false);
    }
}
