/*
 * Pairs a GlobalProperty with the MethodInfo of a property setter.
 */
using System.Reflection;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

namespace Torritix.TechHub.Common.Utilities;

public record PropertyConfig(GlobalProperty Property, MethodInfo Setter);
