/*
 * Builds a type's name as its full name plus the assembly's simple name, leaving out version and
 * key; a null type gives null.
 */
using System;
using System.Reflection;
using JalneTec.RalriTia;

namespace JalneTec.RalriTia.Extensions
{
    public static class AssemblyHelper
    {
        public static string GetTypeName(this Type type)
        {
            if (type == null) return null;
            return $"{type.FullName}, {type.Assembly.GetName().Name}";
        }
    }
}
