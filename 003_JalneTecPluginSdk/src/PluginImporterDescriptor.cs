using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace JalneTec.PluginSdk;

/// <summary>
/// Describes a plugin file-importer to the host, declared by a plugin importer.
/// </summary>
/// <remarks>
/// The host shows <see cref="ActionLabel"/> on its import button, offers <see cref="Options"/> in a
/// dialog or a command-line flag according to its outcome, and runs a file through the importer only
/// if it matches one of <see cref="FileExtensions"/>.
/// </remarks>
/// <param name="ActionLabel">
/// The verb-first phrase a host shows on its import button, for example
/// <c>"Import Cues from a CSV file…"</c>.
/// </param>
/// <param name="FileExtensions">
/// The file extensions the importer accepts, each written with its leading dot; a comma-separated
/// list in one element is split at commas.
/// </param>
/// <param name="Options">The importer's configuration; empty when the format has nothing to configure.</param>
public sealed record PluginImporterDescriptor
{
    /// <summary>
    /// The verb-first phrase a host shows on its import button, for example
    /// <c>"Import Cues from a CSV file…"</c>.
    /// </summary>
    public required string ActionLabel { get; init; }

    /// <summary>
    /// The file extensions the importer accepts, each written with its leading dot; a comma-separated
    /// list in one element is split at commas.
    /// </summary>
    public required IReadOnlyList<string> FileExtensions { get; init; }

    /// <summary>The importer's configuration; empty when the format has nothing to configure.</summary>
    public IReadOnlyList<PluginSettingDescriptor> Options { get; init; } = Array.Empty<PluginSettingDescriptor>();
}

/// <summary>
/// An invocation of a plugin importer, handed to it to be carried out.
/// </summary>
/// <param name="SourceFilePath">The file the operator chose.</param>
/// <param name="SourceFileName">The chosen file's base name: its name with the extension taken off.</param>
/// <param name="Options">One entry for every option the importer's descriptor declared.</param>
public sealed record PluginCueImportRequest
{
    /// <summary>The file the operator chose.</summary>
    public required string SourceFilePath { get; init; }

    /// <summary>The chosen file's base name: its name with the extension taken off.</summary>
    public required string SourceFileName { get; init; }

    /// <summary>One entry for every option the importer's descriptor declared.</summary>
    public required IReadOnlyDictionary<string, string> Options { get; init; }
}
