using System;

namespace Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
///     Explicitly marks an interface as a capability contract that can be implemented by plugins.
///     This provides a strongly-typed declarative model for capability contracts instead of interface assembly discovery.
/// </summary>
[AttributeUsage(AttributeTargets.Interface)]
public class CapabilityContractAttribute : Attribute
{
}
