/*
 * Immutable positional record carrying a success flag, gain, peak in decibels and a message.
 */
namespace JalneTec.RalriTia.Models;

public sealed record AutoGainResult(bool Success, double Gain, double PeakDb, string Message);
