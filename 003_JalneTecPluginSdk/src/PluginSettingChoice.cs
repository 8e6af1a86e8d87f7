/*
 * A value and its label, listed in a setting descriptor's Choices.
 */
namespace JalneTec.PluginSdk;

public sealed record PluginSettingChoice(string Value, string Label);
