/*
 * Mutable result object holding a sync flag, misaligned-timestamp and sequence-error counts, and
 * file format; frequency and universe IDs are nullable and may stay unset.
 */
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Models;

public class AnalyzeCueResult
{
    public bool HasSync { get; set; }
    public int MisalignedTimestamps { get; set; }
    public double? UpdateFrequency { get; set; }
    public int SequenceErrors { get; set; }
    public List<int>? UsedUniverseIds { get; set; }
    public FileFormats FileFormat { get; set; }
}
