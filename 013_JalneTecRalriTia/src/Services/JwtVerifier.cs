using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Verifies a JWT signature against a fixed set of trusted
/// ECDSA public keys. Pure .NET crypto (ECDsa.ImportFromPem); no JWT
/// library dependency.
/// </summary>
internal static class JwtVerifier
{
    /// <summary>
    /// Try to verify <paramref name="token"/> as an alg=ES256 JWT.
    /// On success returns true and the deserialized payload. On
    /// failure returns false plus a human-readable reason.
    /// </summary>
    public static bool TryVerify(string token, string[] trustedPemKeys, out LicenseSignaturePayload? payload, out string? error)
    {
        // Both outs are cleared first so every early return leaves a null payload.
        payload = null;
        error = null;

        if (string.IsNullOrEmpty(token))
        {
            error = "Token is empty.";
            return false;
        }

        // ----- JWT (header.body.signature, all base64url) ----
        var parts = token.Split('.');
        // A JWS compact token has exactly three dot-separated parts; a JWE or unsigned token with
        // a different count is rejected here.
        if (parts.Length != 3)
        {
            error = $"Expected 3 segments, got {parts.Length}.";
            return false;
        }

        byte[] headerBytes, bodyBytes, sigBytes;
        try
        {
            headerBytes = Base64UrlDecode(parts[0]);
            bodyBytes   = Base64UrlDecode(parts[1]);
            sigBytes    = Base64UrlDecode(parts[2]);
        }
        catch (FormatException ex)
        {
            error = "Malformed base64url: " + ex.Message;
            return false;
        }

        try
        {
            using var header = JsonDocument.Parse(headerBytes);
            // The alg check blocks "none" or HMAC headers from steering verification; only ES256
            // ever reaches the key loop.
            if (!header.RootElement.TryGetProperty("alg", out var alg) || alg.GetString() != "ES256")
            {
                error = "Unexpected alg - only ES256 is accepted.";
                return false;
            }
        }
        catch (JsonException ex)
        {
            error = "Header is not valid JSON: " + ex.Message;
            return false;
        }

        // The signature covers the raw base64url text of header and body as sent, not the decoded
        // JSON, so the original segments are hashed.
        var message = SHA256.HashData(Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]));

        bool verified = false;
        // An empty key list leaves verified false and the token is rejected.
        foreach (var pem in trustedPemKeys)
        {
            try
            {
                using var ecdsa = ECDsa.Create();
                ecdsa.ImportFromPem(pem);
                // ES256 JWT signatures are the 64-byte r||s concatenation, not DER, so the P1363
                // format is required.
                if (ecdsa.VerifyHash(message, sigBytes, DSASignatureFormat.IeeeP1363FixedFieldConcatenation))
                {
                    verified = true;
                    break;
                }
            }
            catch
            {
                // Bad key in our own list - ignore and try the next.
            }
        }
        if (!verified)
        {
            error = "Signature did not verify against any trusted key.";
            return false;
        }

        try
        {
            // The body is parsed only after the signature check, so unsigned content never reaches
            // the deserializer.
            payload = JsonSerializer.Deserialize<LicenseSignaturePayload>(bodyBytes);
            if (payload == null) { error = "Payload deserialized to null."; return false; }
            return true;
        }
        catch (JsonException ex)
        {
            error = "Payload is not valid JSON: " + ex.Message;
            return false;
        }
    }

    private static byte[] Base64UrlDecode(string s)
    {
        var padded = s.Replace('-', '+').Replace('_', '/');
        // Base64url drops padding; a length of 2 or 3 mod 4 needs "==" or "=". A length of 1 mod 4
        // is left as is and throws FormatException, which the caller reports.
        padded += (s.Length % 4) switch { 2 => "==", 3 => "=", _ => "" };
        return Convert.FromBase64String(padded);
    }
}
