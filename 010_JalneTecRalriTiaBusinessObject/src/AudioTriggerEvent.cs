/*
 * Immutable audio trigger record; by default it describes a plain onset without a low onset.
 */
using System;

namespace JalneTec.RalriTia.BusinessObject
{
	public record AudioTriggerEvent(double Strength, DateTimeOffset Timestamp, bool Onset = true, bool LowOnset = false, double LowOnsetStrength = 0);
}
