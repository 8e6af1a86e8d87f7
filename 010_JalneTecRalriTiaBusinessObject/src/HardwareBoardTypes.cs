namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The board the server runs on.</summary>
    public enum HardwareBoardTypes
    {
        Unknown,
        Linux,
        MacOS,
        RaspberryPi,
        UnknownBoard,
        WaveshareCm5DualEthBoxB,
        WaveshareCm5EthRs485
    }
}
