using System;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Marks an interface for which remoting code is generated.
/// </summary>
[AttributeUsage(AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
public sealed class GenerateRemotingAttribute : Attribute
{
}
