namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>What a preset entry applies to.</summary>
    public enum PresetScopeType
    {
        Global,
        Attribute,
        Fixture,
        Group,
        Zone
    }
}
