using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JalneTec.RalriTia.BusinessObject.JsonProfile;

/// <summary>
/// One <c>.djson</c> file — a single fixture personality.
///
/// Names are camelCase. Enumerated values such as the fixture type and channel
/// functions are written as names.
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public sealed class JsonProfileDocument
{
    public string Format { get; set; }

    /// <summary>
    /// Nullable, so a file without a version can be detected on read.
    /// </summary>
    public int? Version { get; set; }

    public string Manufacturer { get; set; }

    public string Name { get; set; }

    public string Comments { get; set; }

    /// <summary>
    /// The upstream fixture id this was stamped from.
    /// </summary>
    public string ExternalId { get; set; }

    /// <summary>
    /// Technical notes left by the authoring tools — an unrecognised token, an
    /// unmapped channel for the export.
    /// </summary>
    public List<string> Warnings { get; set; }

    /// <summary>A <see cref="Common.FixtureTypes"/> value.</summary>
    public string FixtureType { get; set; }

    public JsonProfileBeams Beams { get; set; }

    /// <summary>A <see cref="Common.DimmerCurves"/> value.</summary>
    public string DimmerCurve { get; set; }

    public decimal? BeamAngle { get; set; }

    public decimal? PanRange { get; set; }

    public decimal? TiltRange { get; set; }

    public List<JsonProfileMode> Modes { get; set; }
}

[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public sealed class JsonProfileBeams
{
    public int? Count { get; set; }

    /// <summary>A <see cref="Common.BeamLayouts"/> value.</summary>
    public string Layout { get; set; }

    /// <summary>
    /// Beams per ring, for segmented layouts.
    /// </summary>
    public List<int> RowSegments { get; set; }

    /// <summary>
    /// The beams in each ring.
    /// </summary>
    public List<int> BeamsByRing { get; set; }
}

[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public sealed class JsonProfileMode
{
    public string Name { get; set; }

    public int? ChannelCount { get; set; }

    /// <summary>
    /// This mode's own description.
    /// </summary>
    public string Comments { get; set; }

    public List<JsonProfileChannel> Channels { get; set; }
}

[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public sealed class JsonProfileChannel
{
    /// <summary>
    /// Zero-based offset within the mode.
    /// </summary>
    public int? Channel { get; set; }

    public string Name { get; set; }

    /// <summary>A <see cref="FixtureFunction"/> name.</summary>
    public string Function { get; set; }

    public bool? Fine { get; set; }

    public bool? Continuous { get; set; }

    public bool? Inverted { get; set; }

    /// <summary>
    /// The value given to the channel when nothing else sets it.
    /// </summary>
    public int? Fallback { get; set; }

    /// <summary>
    /// The beams this channel addresses. Omitted is the whole fixture.
    /// </summary>
    // A single beam is written as a bare number, several as a list.
    [JsonConverter(typeof(SingleOrArrayIntConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(SingleOrArrayIntStjConverter))]
    public List<int> Beam { get; set; }

    public List<JsonProfileRange> Ranges { get; set; }
}

/// <summary>
/// A sub-range inside a channel — one strobe speed, one colour wheel slot, one
/// shutter effect.
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public sealed class JsonProfileRange
{
    /// <summary>Inclusive byte, 0–255.</summary>
    public int? From { get; set; }

    /// <summary>
    /// Inclusive upper byte, 0–255, the partner of From.
    /// </summary>
    public int? To { get; set; }

    public string Name { get; set; }

    /// <summary>A <see cref="FixtureFunction"/> name.</summary>
    public string Function { get; set; }

    /// <summary>The slot shown when nothing has been chosen yet.</summary>
    public bool? Default { get; set; }

    public bool? Continuous { get; set; }

    public bool? Inverted { get; set; }

    /// <summary>
    /// A wheel slot's own colour, as <c>#RRGGBB</c>.
    /// </summary>
    public string Color { get; set; }

    /// <summary>
    /// Which of the fixture's beams this slot belongs to.
    /// </summary>
    public int? Beam { get; set; }
}

/// <summary>
/// Lets <see cref="JsonProfileChannel.Beam"/> be written either way — as a bare
/// number or as a list.
///
/// Two copies because a profile is read with both Newtonsoft and System.Text.Json.
/// </summary>
public sealed class SingleOrArrayIntConverter : JsonConverter<List<int>>
{
    /// <summary>
    /// Accepts 3, [3, 4], [] or null. Any other token throws instead of being coerced.
    /// </summary>
    public override List<int> ReadJson(JsonReader reader, Type objectType, List<int> existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        switch (reader.TokenType)
        {
            case JsonToken.Integer:
                return new List<int> { ToInt(reader.Value) };
            case JsonToken.StartArray:
                var beams = new List<int>();
                // Reading stops at the closing bracket. A non-integer element, such as 1.5 or "2",
                // rejects the whole list.
                while (reader.Read() && reader.TokenType != JsonToken.EndArray)
                {
                    if (reader.TokenType != JsonToken.Integer)
                    {
                        throw new JsonSerializationException(
                            $"Expected a whole number in the list, got {reader.TokenType}.");
                    }

                    beams.Add(ToInt(reader.Value));
                }

                return beams;
            case JsonToken.Null:
                return null;
            default:
                throw new JsonSerializationException(
                    $"Expected a whole number or a list of whole numbers, got {reader.TokenType}.");
        }
    }

    /// <summary>
    /// Range-checks each integer, so 5000000000 throws rather than wrapping to a different beam.
    /// </summary>
    private static int ToInt(object value)
    {
        // Integers arrive as 64-bit, so refuse anything outside the range of an int.
        if (value is long longValue && longValue >= int.MinValue && longValue <= int.MaxValue)
        {
            return (int)longValue;
        }

        if (value is int intValue)
        {
            return intValue;
        }

        throw new JsonSerializationException($"The number {value} is too large for a beam.");
    }

    /// <summary>
    /// Mirrors the reader: a one-item list is written as a bare number, so [3] round-trips as 3. An
    /// empty list is written as [].
    /// </summary>
    public override void WriteJson(JsonWriter writer, List<int> value, JsonSerializer serializer)
    {
        if (value is null)
        {
            writer.WriteNull();
        }
        else if (value.Count == 1)
        {
            writer.WriteValue(value[0]);
        }
        else
        {
            writer.WriteStartArray();
            foreach (var beam in value)
            {
                writer.WriteValue(beam);
            }

            writer.WriteEndArray();
        }
    }
}

/// <summary>
/// The System.Text.Json twin of <see cref="SingleOrArrayIntConverter"/>. Reads the
/// same forms; always writes a list.
/// </summary>
public sealed class SingleOrArrayIntStjConverter : System.Text.Json.Serialization.JsonConverter<List<int>>
{
    /// <summary>
    /// Without this, System.Text.Json would turn a JSON null into a null list without calling Read,
    /// and Write would never see null.
    /// </summary>
    public override bool HandleNull => true;

    public override List<int> Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert,
        System.Text.Json.JsonSerializerOptions options)
    {
        switch (reader.TokenType)
        {
            case System.Text.Json.JsonTokenType.Number:
                return new List<int> { ReadInt(ref reader) };
            case System.Text.Json.JsonTokenType.StartArray:
                var beams = new List<int>();
                while (reader.Read() && reader.TokenType != System.Text.Json.JsonTokenType.EndArray)
                {
                    if (reader.TokenType != System.Text.Json.JsonTokenType.Number)
                    {
                        throw new System.Text.Json.JsonException(
                            $"Expected a whole number in the list, got {reader.TokenType}.");
                    }

                    beams.Add(ReadInt(ref reader));
                }

                return beams;
            case System.Text.Json.JsonTokenType.Null:
                return null;
            default:
                throw new System.Text.Json.JsonException(
                    $"Expected a whole number or a list of whole numbers, got {reader.TokenType}.");
        }
    }

    private static int ReadInt(ref System.Text.Json.Utf8JsonReader reader)
    {
        // Rejects fractions and values outside int, such as 1.5 or 3000000000.
        if (!reader.TryGetInt32(out int value))
        {
            throw new System.Text.Json.JsonException("Beams are whole numbers.");
        }

        return value;
    }

    public override void Write(System.Text.Json.Utf8JsonWriter writer, List<int> value,
        System.Text.Json.JsonSerializerOptions options)
    {
        if (value is null)
        {
            // Return here so a null list does not also get an array written.
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartArray();
        foreach (var beam in value)
        {
            writer.WriteNumberValue(beam);
        }

        writer.WriteEndArray();
    }
}
