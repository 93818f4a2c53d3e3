/*
 * Vogen generates this Guid-backed identifier and its Newtonsoft.Json conversion, and Parse throws
 * when TryParse rejects the text.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

using Vogen;

namespace Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

[ValueObject<Guid>(conversions: Conversions.NewtonsoftJson)]
public partial struct OptimizationTargetId {
  public static OptimizationTargetId Parse(string value) {
    if (!TryParse(value, out var p)) {
      // A failure here raises ArgumentException, whereas PluginId.Parse raises FormatException.
      throw new ArgumentException("Cannot parse " + value + " to a OptimizationTargetId");
      }

    return p;
    }
  }
