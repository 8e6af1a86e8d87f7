namespace JalneTec.RalriTia.Services.LinkedUnits;

/// <summary>Which control value call a satellite forwards to the main unit.</summary>
public enum ControlValueCommandKind
{
    Operation,
    SetValue,
    SetLevel,
    RampLevel,
    SetNumber,
    Nudge,
    SetChoice,
    SetOn,
    Toggle,
}
