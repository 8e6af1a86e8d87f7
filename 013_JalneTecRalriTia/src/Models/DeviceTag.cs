/*
 * Holds JSON shapes read with Newtonsoft.Json: a response wraps its tag list under "d", and each
 * tag points to its device only by an "__id" number.
 */
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Models;

public class DeviceTagResponse
{
    [JsonProperty("d")]
    public List<DeviceTag> DeviceTags { get; set; }
}

public class DeviceTag
{
    [JsonProperty("id")]
    public long Id { get; set; }
    [JsonProperty("device")]
    public DeviceIdTag Device { get; set; }
    [JsonProperty("tag_key")]
    public string TagKey { get; set; }
    [JsonProperty("value")]
    public string Value { get; set; }
}

public class DeviceIdTag
{
    [JsonProperty("__id")]
    public long Id { get; set; }
}
