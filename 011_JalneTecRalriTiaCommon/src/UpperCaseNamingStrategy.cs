/*
 * Json.NET naming strategy that upper-cases every property name using the current culture.
 */
using Newtonsoft.Json.Serialization;

namespace JalneTec.RalriTia.Common;

public class UpperCaseNamingStrategy : NamingStrategy
{
    protected override string ResolvePropertyName(string name)
    {
        return name.ToUpper();
    }
}
