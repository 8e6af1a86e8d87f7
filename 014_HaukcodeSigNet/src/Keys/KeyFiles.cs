using System;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Haukcode.SigNet.Keys;

/// <summary>
/// The two JSON file shapes. `.equalkeys` carries K0 — whoever has it can read and write
/// everything, so it is never transferred over the network; `.guestkeys` carries only the
/// three derived leaf keys, enough to receive and be managed but never to send.
///
/// A file holds exactly one scope, as a top-level object named by the file kind, with the
/// scope stored beside the keys. “venue/lx” names one group, “venue” holds the
/// installation-wide Manager-Global key, and the empty string names the global scope
/// itself. Keys are hex strings, and a `.guestkeys` holds every derived key except
/// Manager-Local, which is per device and comes from Manager-Key-Distribution-Packets.
/// </summary>
public static class KeyFiles
{
    /// <summary>Constant value for `EqualKeysExtension`.</summary>
    public const string EqualKeysExtension = ".equalkeys";
    /// <summary>Constant value for `GuestKeysExtension`.</summary>
    public const string GuestKeysExtension = ".guestkeys";

    /// <summary>Constant value for `EqualKeysObjectName`.</summary>
    public const string EqualKeysObjectName = "sig-net_equal_keys";
    /// <summary>Constant value for `GuestKeysObjectName`.</summary>
    public const string GuestKeysObjectName = "sig-net_guest_keys";

    /// <summary>
    /// Indented output only affects layout; ReadBody parses compact and indented text alike.
    /// </summary>
    private static readonly JsonSerializerOptions writeOptions = new()
    {
        WriteIndented = true,
    };

    /// <summary>Resolves given input.</summary>
    public static string WriteEqualKeys(EqualKeysFile file)
    {
        ArgumentNullException.ThrowIfNull(file);
        // The scope is checked before any JSON is built, so a bad scope throws before any output
        // is produced.
        SigNetUri.CheckScope(file.Scope);

        return new JsonObject
        {
            [EqualKeysObjectName] = new JsonObject
            {
                ["scope"] = file.Scope,
                ["k0"] = ToHex(file.RootKey, "k0"),
            },
        }.ToJsonString(writeOptions);
    }

    /// <summary>Resolves given input.</summary>
    public static EqualKeysFile ReadEqualKeys(string json)
    {
        // Read checks the same rules write applies: a scope that passes CheckScope and 64 hex
        // characters per key.
        var body = ReadBody(json, EqualKeysObjectName);
        return new EqualKeysFile(ReadScope(body), ReadKey(body, "k0"));
    }

    /// <summary>Resolves given input.</summary>
    public static string WriteGuestKeys(GuestKeysFile file)
    {
        // The scope is checked before any key, so a file with both a bad scope and a bad key
        // reports the scope.
        ArgumentNullException.ThrowIfNull(file);
        SigNetUri.CheckScope(file.Scope);

        return new JsonObject
        {
            [GuestKeysObjectName] = new JsonObject
            {
                ["scope"] = file.Scope,
                ["km_global"] = ToHex(file.ManagerGlobalKey, "km_global"),
                ["ks"] = ToHex(file.SenderKey, "ks"),
                ["kc"] = ToHex(file.CitizenKey, "kc"),
            },
        }.ToJsonString(writeOptions);
    }

    /// <summary>Resolves given input.</summary>
    public static GuestKeysFile ReadGuestKeys(string json)
    {
        var body = ReadBody(json, GuestKeysObjectName);
        return new GuestKeysFile(
            ReadScope(body),
            ReadKey(body, "km_global"),
            ReadKey(body, "ks"),
            ReadKey(body, "kc"));
    }

    /// <summary>
    /// A `SigNetKeys` holding everything in this file. The key arrays of the file are
    /// wiped afterwards.
    /// </summary>
    public static SigNetKeys ToKeys(this GuestKeysFile file)
    {
        // The finally block wipes the file's arrays even when FromDerivedKeys throws, so a failed
        // conversion also leaves the file unusable.
        try
        {
            return SigNetKeys.FromDerivedKeys(file.SenderKey, file.CitizenKey, file.ManagerGlobalKey);
        }
        finally
        {
            // FromDerivedKeys copies the three keys out; the copies in the file do not
            // outlive the conversion.
            CryptographicOperations.ZeroMemory(file.SenderKey);
            // After this call the GuestKeysFile still exists but holds zeroed keys; it must not be
            // written out or converted again.
            CryptographicOperations.ZeroMemory(file.CitizenKey);
            CryptographicOperations.ZeroMemory(file.ManagerGlobalKey);
        }
    }

    private static JsonObject ReadBody(string json, string objectName)
    {
        ArgumentNullException.ThrowIfNull(json);

        // A valid JSON value that is not an object, such as an array or a string, is reported as a
        // format error.
        var root = JsonNode.Parse(json) as JsonObject
            ?? throw new FormatException("Expected a JSON object");
        // Other top-level members are ignored; only the object named for this file kind is read,
        // so a guest file passed to ReadEqualKeys fails here.
        if (root[objectName] is not JsonObject body)
            throw new FormatException($"Missing \"{objectName}\" object");

        return body;
    }

    private static string ReadScope(JsonObject body)
    {
        // GetValue<string> throws if "scope" is present but is not a JSON string; a JSON null is
        // treated as missing.
        var scope = body["scope"]?.GetValue<string>()
            ?? throw new FormatException("Missing \"scope\"");

        // A file scope must pass the same check on reading as on writing.
        SigNetUri.CheckScope(scope);
        return scope;
    }

    private static byte[] ReadKey(JsonObject body, string name)
    {
        var hex = body[name]?.GetValue<string>()
            ?? throw new FormatException($"Missing \"{name}\"");

        // Checking the text length first means a wrong-size key is reported by name; FromHexString
        // would still reject any character that is not hex.
        if (hex.Length != KeyDerivation.KeyLength * 2)
            throw new FormatException($"\"{name}\" must be {KeyDerivation.KeyLength * 2} hex characters");

        // Upper- and lowercase hex both parse, while ToHex always writes uppercase.
        return Convert.FromHexString(hex);
    }

    private static string ToHex(byte[] key, string name)
    {
        // Null and wrong-size keys are both refused so that every key written reads back through
        // ReadKey's 64-character check.
        if (key is null || key.Length != KeyDerivation.KeyLength)
            throw new ArgumentException($"\"{name}\" must be {KeyDerivation.KeyLength} bytes");

        return Convert.ToHexString(key);
    }
}
