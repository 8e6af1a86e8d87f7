namespace Haukcode.SigNet.Keys;

/// <summary>The role a Sig-Net key is used for.</summary>
public enum SigNetKeyRole
{
    /// <summary>No key.</summary>
    None = 0,

    /// <summary>The sender key.</summary>
    Sender = 1,

    /// <summary>The citizen key.</summary>
    Citizen = 2,

    /// <summary>The global manager key.</summary>
    ManagerGlobal = 3,

    /// <summary>The local (TUID-bound) manager key.</summary>
    ManagerLocal = 4,
}
