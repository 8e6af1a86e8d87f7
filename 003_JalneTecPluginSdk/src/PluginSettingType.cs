/*
 * Value kinds a setting may declare; String and Choice are both read with GetString.
 */
namespace JalneTec.PluginSdk;

public enum PluginSettingType
{
    String,
    Integer,
    Boolean,
    Choice
}
