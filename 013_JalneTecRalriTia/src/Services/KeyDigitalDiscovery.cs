/*
 * Turns raw probe results (page HTML, an HTTP Server header, a Telnet banner, a MAC address and
 * whether the Telnet port answered) into a verdict on whether a LAN host is this 8-button keypad,
 * plus a display name for it. KeyDigitalFingerprint only parses and matches values, while
 * KeyDigitalDiscoveredKeypad carries a positive result, with the Telnet port as its default port.
 * The IPv4 helpers convert addresses to and from big-endian 32-bit integers, so private,
 * link-local and loopback ranges can be tested with bit masks.
 */
using System;
using System.Buffers.Binary;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// A Key Digital keypad found on the LAN.
/// </summary>
public sealed class KeyDigitalDiscoveredKeypad
{
    /// <summary>Display name of the keypad.</summary>
    public required string Name { get; init; }

    public required string Address { get; init; }
    public string? MacAddress { get; init; }

    /// <summary>The Telnet control port of the keypad.</summary>
    public int Port { get; init; } = KeyDigitalFingerprint.TelnetPort;
}

/// <summary>
/// Pure detection helpers for a Key Digital Ethernet keypad.
/// Keep network IO outside this type; this class only interprets bytes/text.
/// </summary>
public static class KeyDigitalFingerprint
{
    /// <summary>Key Digital's OUI.</summary>
    public static readonly byte[] Oui = [0x60, 0x89, 0xB1];

    /// <summary>
    /// Native Telnet control port.
    /// </summary>
    public const int TelnetPort = 23;

    public const int HttpPort = 80;

    /// <summary>
    /// Captures the model from the page title, allowing an optional numeric suffix and whitespace
    /// around it, matched without regard to case.
    /// </summary>
    private static readonly Regex TitleRegex = new(
        @"<title>\s*(KD-WP8(?:-\d+)?)\s*</title>",
        RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// Fallback that accepts the model token anywhere in the page, with word boundaries so it is
    /// not found inside a longer run of letters or digits.
    /// </summary>
    private static readonly Regex ModelInBodyRegex = new(
        @"\bKD-WP8(?:-\d+)?\b",
        RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// Returns the model in upper case, or null for null, empty or non-matching HTML; the title
    /// wins over the body, so "&lt;title&gt; kd-wp8-2 &lt;/title&gt;" yields "KD-WP8-2" even if the
    /// body names another model.
    /// </summary>
    public static string? TryParseModelFromHtml(string? html)
    {
        if (string.IsNullOrEmpty(html)) return null;

        var titleMatch = TitleRegex.Match(html);
        if (titleMatch.Success)
            return titleMatch.Groups[1].Value.ToUpperInvariant();

        var anyMatch = ModelInBodyRegex.Match(html);
        if (anyMatch.Success)
            return anyMatch.Value.ToUpperInvariant();

        return null;
    }

    /// <summary>
    /// Case-insensitive substring test, so any Server header that contains the token counts,
    /// whatever text surrounds it.
    /// </summary>
    public static bool IsKeilEwebServer(string? serverHeader)
        => !string.IsNullOrEmpty(serverHeader)
           && serverHeader.Contains("Keil-EWEB", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// IsKeyDigitalKeypad treats a banner with this prompt as ruling the host out.
    /// </summary>
    public static bool LooksLikeTelnetLoginBanner(string? text)
        => !string.IsNullOrEmpty(text)
           && text.Contains("login:", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// A string that does not parse as a six-byte MAC never matches.
    /// </summary>
    public static bool IsKeyDigitalOui(string? mac)
        => TryParseMac(mac, out var bytes) && IsKeyDigitalOui(bytes);

    /// <summary>
    /// Compares only the first three bytes with Oui; a span shorter than three bytes is rejected
    /// before any indexing.
    /// </summary>
    public static bool IsKeyDigitalOui(ReadOnlySpan<byte> mac)
        => mac.Length >= 3
           && mac[0] == Oui[0]
           && mac[1] == Oui[1]
           && mac[2] == Oui[2];

    /// <summary>
    /// Order matters: a login banner rules the host out even when its HTML names the model;
    /// otherwise a model in the HTML is enough, and without one the host needs an open Telnet port
    /// and a MAC with the Oui prefix.
    /// </summary>
    public static bool IsKeyDigitalKeypad(string? html, string? macAddress, bool telnetOpen, string? telnetBanner)
    {
        if (LooksLikeTelnetLoginBanner(telnetBanner))
            return false;

        if (TryParseModelFromHtml(html) != null)
            return true;

        return telnetOpen && IsKeyDigitalOui(macAddress);
    }

    public static string DisplayName(string? html)
        => TryParseModelFromHtml(html) ?? "Key Digital KD-WP8";

    /// <summary>
    /// Accepts colon- or hyphen-separated forms (the two may be mixed) or twelve bare hex digits,
    /// so "60-89-b1-01-02-03" and "6089B1010203" both give six bytes; on any failure bytes is reset
    /// to empty, so a caller never sees a partly filled array.
    /// </summary>
    public static bool TryParseMac(string? mac, out byte[] bytes)
    {
        bytes = Array.Empty<byte>();
        if (string.IsNullOrWhiteSpace(mac)) return false;

        var normalized = mac.Trim();
        string[] parts;
        if (normalized.Contains(':') || normalized.Contains('-'))
        {
            parts = normalized.Split([':', '-']);
        }
        else if (normalized.Length == 12)
        {
            parts = new string[6];
            for (var i = 0; i < 6; i++)
                parts[i] = normalized.Substring(i * 2, 2);
        }
        else
        {
            return false;
        }

        if (parts.Length != 6) return false;
        bytes = new byte[6];
        for (var i = 0; i < 6; i++)
        {
            if (!byte.TryParse(parts[i], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out bytes[i]))
            {
                bytes = Array.Empty<byte>();
                return false;
            }
        }

        return true;
    }

    public static string FormatMac(ReadOnlySpan<byte> mac)
    {
        // Fewer than six bytes yields an empty string, and bytes after the sixth are ignored.
        if (mac.Length < 6) return string.Empty;
        return $"{mac[0]:X2}:{mac[1]:X2}:{mac[2]:X2}:{mac[3]:X2}:{mac[4]:X2}:{mac[5]:X2}";
    }

    internal static bool IsRfc1918(IPAddress ip)
    {
        if (ip.AddressFamily != AddressFamily.InterNetwork) return false;
        var value = ToUInt32(ip);
        return (value & 0xFF000000) == 0x0A000000
               || (value & 0xFFF00000) == 0xAC100000
               || (value & 0xFFFF0000) == 0xC0A80000;
    }

    internal static bool IsApipa(IPAddress ip)
    {
        if (ip.AddressFamily != AddressFamily.InterNetwork) return false;
        return (ToUInt32(ip) & 0xFFFF0000) == 0xA9FE0000;
    }

    internal static bool IsLoopback(IPAddress ip) => IPAddress.IsLoopback(ip);

    internal static uint ToUInt32(IPAddress ip)
        => BinaryPrimitives.ReadUInt32BigEndian(ip.GetAddressBytes());

    /// <summary>
    /// Inverse of ToUInt32: 0xC0A8010B gives 192.168.1.11.
    /// </summary>
    internal static IPAddress FromUInt32(uint value)
    {
        Span<byte> bytes = stackalloc byte[4];
        BinaryPrimitives.WriteUInt32BigEndian(bytes, value);
        return new IPAddress(bytes);
    }
}
