using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.WebModel;
/// <summary>
/// Writes a double with a fixed number of decimals, as FixedDecimalsNullableDoubleConverter does
/// for double?; reading keeps full precision.
/// </summary>
public class FixedDecimalsDoubleConverter : JsonConverter<double>
{
   private readonly string format;

   public FixedDecimalsDoubleConverter(int decimals)
   {
      format = "F" + decimals;
   }

   public override double Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
   {
      return reader.GetDouble();
   }

   public override void Write(Utf8JsonWriter writer, double value, JsonSerializerOptions options)
   {
      writer.WriteRawValue(value.ToString(format, CultureInfo.InvariantCulture), false);
   }
}
