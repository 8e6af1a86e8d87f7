/*
 * Pairs a universe number with the SenderId it is associated with.
 */
namespace Haukcode.SigNet;

public readonly record struct UniverseLostEvent(ushort Universe, SenderId SenderId);
