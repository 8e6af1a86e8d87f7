using System.Security.Cryptography;

namespace Haukcode.SigNet.Keys;

/// <summary>Key file shape.</summary>
public sealed record EqualKeysFile(string Scope, byte[] RootKey);

/// <summary>Key file shape.</summary>
public sealed record GuestKeysFile(
    string Scope,
    byte[] ManagerGlobalKey,
    byte[] SenderKey,
    byte[] CitizenKey);
