using System.Linq;
using Jint;
using Jint.Native;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// dmx.store — per-script persistent key value storage.
/// Values are plain JSON values (string, number, bool, null) or plain objects
/// and arrays thereof. The whole store is loaded on first access and written
/// back whole on each change.
/// </summary>
public class ScriptStoreApi
{
    // Counted in characters of the serialized JSON.
    private const int MaxStoreChars = 65536;

    private readonly ScriptApi parent;
    private readonly int scriptId;
    private Dictionary<string, object> cache;

    public ScriptStoreApi(ScriptApi parent, int scriptId)
    {
        this.parent = parent;
        this.scriptId = scriptId;
    }

    /// <summary>Returns the stored value, or null when the key isn't set.</summary>
    public object get(string key)
    {
        // A missing key and a key stored as null both return null.
        return Load().TryGetValue(key, out object value) ? value : null;
    }

    /// <summary>Stores a value. Values must be JSON-serialisable.</summary>
    public void set(string key, JsValue value)
    {
        var store = Load();
        // The value is converted when stored, so changing the script object afterwards does not
        // change the store until set is called again.
        store[key] = value.ToObject();
        // A failed size check throws after the cache has already been changed, so the cache keeps
        // the new value for the rest of the run even though it wasn't saved.
        Persist(store);
    }

    /// <summary>Removes a key.</summary>
    public void delete(string key)
    {
        var store = Load();
        if (store.Remove(key))
        {
            Persist(store);
        }
    }

    /// <summary>All keys in the store.</summary>
    public string[] keys()
    {
        var store = Load();
        string[] result = new string[store.Count];
        store.Keys.CopyTo(result, 0);
        return result;
    }

    private Dictionary<string, object> Load()
    {
        if (cache != null)
        {
            return cache;
        }
        // The store is read at most once per run, and the cache is used for later calls.
        string json = scriptId == 0 ? null : parent.Await(parent.GetScriptStoreJson(scriptId));
        // An empty or missing saved JSON starts an empty store, and invalid JSON throws from
        // Parse.
        cache = String.IsNullOrEmpty(json)
            ? new Dictionary<string, object>()
            : ToPlain(JObject.Parse(json));
        return cache;
    }

    private void Persist(Dictionary<string, object> store)
    {
        string json = JsonConvert.SerializeObject(store);
        // The limit counts characters, not bytes: 65536 characters, which the message reports as
        // 64 KB.
        if (json.Length > MaxStoreChars)
        {
            throw new InvalidOperationException($"Script store exceeds the {MaxStoreChars / 1024} KB limit");
        }
        if (scriptId != 0)
        {
            parent.Await(parent.SaveScriptStoreJson(scriptId, json));
        }
    }

    private static Dictionary<string, object> ToPlain(JObject source)
    {
        var result = new Dictionary<string, object>();
        foreach (var property in source.Properties())
        {
            result[property.Name] = ToPlainValue(property.Value);
        }
        return result;
    }

    private static object ToPlainValue(JToken token)
    {
        // Nested JSON becomes dictionaries and object arrays, and scalars become their raw CLR
        // values.
        return token is JObject obj
            ? ToPlain(obj)
            : token is JArray arr
                ? arr.Select(ToPlainValue).ToArray()
                : (token as JValue)?.Value;
    }
}
