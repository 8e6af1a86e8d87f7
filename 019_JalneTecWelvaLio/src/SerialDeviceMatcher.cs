using System;
using System.Collections.Generic;

namespace JalneTec.WelvaLio;

/// <summary>
/// Matches a serial port to at most one configured device candidate. Context-free, so
/// the matching rule can be tested on its own.
/// </summary>
public static class SerialDeviceMatcher {

    /// <param name="Key">Candidate key returned on a match.</param>
    /// <param name="PortId">Identifier of the port the candidate is bound to.</param>
    /// <param name="DeviceId">"Model @ PORT" device key.</param>
    /// <param name="Model">Model part of <paramref name="DeviceId"/>.</param>
    public readonly record struct Candidate(int Key, string PortId, string DeviceId, string Model);

    /// <summary>
    /// Returns the key of the candidate that <paramref name="portId"/> and <paramref name="deviceId"/>
    /// belong to, or null when there is no single match. Candidates whose device ID is in
    /// <paramref name="claimedDeviceIds"/> are only taken on an exact device ID match.
    /// </summary>
    public static int? Find(
        IReadOnlyList<Candidate> candidates,
        string portId,
        string deviceId,
        IReadOnlySet<string> claimedDeviceIds) {

        bool IsFree(Candidate candidate) => !claimedDeviceIds.Contains(candidate.DeviceId);

        // An exact device ID match wins.
        if (!string.IsNullOrEmpty(deviceId)) {
            // An exact match ignores claimedDeviceIds, so a device already claimed by this
            // candidate is taken back on reconnect.
            foreach (var candidate in candidates)
                if (candidate.DeviceId == deviceId)
                    return candidate.Key;
        }

        // Null when deviceId is null or empty; the port pass then accepts any free candidate on
        // that port.
        string model = ModelOf(deviceId);

        if (!string.IsNullOrEmpty(portId)) {
            foreach (var candidate in candidates)
                if (candidate.PortId == portId && IsFree(candidate))
                    // Same port; when a model is known it must match too.
                    if (model == null || candidate.Model == model)
                        return candidate.Key;
        }

        // Fall back to the model, but only when exactly one free candidate has it.
        if (model != null) {
            Candidate? found = null;

            foreach (var candidate in candidates) {
                // Claimed candidates are skipped, so a model taken elsewhere never counts toward
                // the single-match rule.
                if (candidate.Model != model || !IsFree(candidate))
                    continue;
                // Identical models on two free ports: PortId must decide. Do NOT pick the first here.
                if (found is not null)
                    return null;
                found = candidate;
            }

            // Null when no free candidate has the model.
            return found?.Key;
        }

        return null;
    }

    /// Model part of a device ID ("<c>Model @ COM3</c>" -> "<c>Model</c>").
    public static string ModelOf(string deviceId) {
        if (string.IsNullOrEmpty(deviceId))
            return null;
        // LastIndexOf keeps a model that itself contains " @ " intact, e.g. "A @ B @ COM3" gives
        // "A @ B".
        int at = deviceId.LastIndexOf(" @ ", StringComparison.Ordinal);
        // At 0 the prefix would be empty, so an ID starting with " @ " or lacking the separator is
        // used whole as the model.
        return at > 0 ? deviceId[..at] : deviceId;
    }
}
