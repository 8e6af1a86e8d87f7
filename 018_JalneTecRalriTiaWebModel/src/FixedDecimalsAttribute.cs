/*
 * Attribute that lets a double or nullable double property or field be serialized with a fixed
 * number of decimal places.
 */
using System;
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.WebModel;
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class FixedDecimalsAttribute : JsonConverterAttribute
{
   private readonly int decimals;

   public FixedDecimalsAttribute(int decimals)
   {
      this.decimals = decimals;
   }

   public override JsonConverter CreateConverter(Type typeToConvert)
   {
      // Nullable doubles need their own converter; any other type falls to the plain double
      // converter.
      if (typeToConvert == typeof(double?))
      {
         return new FixedDecimalsNullableDoubleConverter(decimals);
      }

      return new FixedDecimalsDoubleConverter(decimals);
   }
}
