namespace JalneTec.RalriTia.Services;

/// <summary>The kind of group a preset addresses by code.</summary>
public enum PresetGroupType
{
    Zone,
}
