/*
 * JSON converter for nullable doubles that writes a fixed number of decimals and reads numbers
 * back unchanged.
 */
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.WebModel;
public class FixedDecimalsNullableDoubleConverter : JsonConverter<double?>
{
   private readonly string format;

   public FixedDecimalsNullableDoubleConverter(int decimals)
   {
      // Builds a .NET fixed-point format string, e.g. 2 gives "F2", so 3.14159 is written as 3.14.
      format = "F" + decimals;
   }

   public override double? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
   {
      if (reader.TokenType == JsonTokenType.Null)
      {
         return null;
      }

      // Reading ignores the format and returns the full parsed double.
      return reader.GetDouble();
   }

   public override void Write(Utf8JsonWriter writer, double? value, JsonSerializerOptions options)
   {
      if (value.HasValue)
      {
         // Invariant culture keeps the decimal point a dot whatever the server locale is.
         writer.WriteRawValue(value.Value.ToString(format, CultureInfo.InvariantCulture), false);
      }
      else
      {
         writer.WriteNullValue();
      }
   }
}
