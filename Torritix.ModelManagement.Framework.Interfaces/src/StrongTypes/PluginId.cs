/*
 * Vogen generates this Guid-backed plugin identifier with Newtonsoft.Json conversion and a factory
 * for new Guids.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

using Vogen;

namespace Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

[ValueObject<Guid>(
  conversions: Conversions.NewtonsoftJson,
  customizations: Customizations.AddFactoryMethodForGuids)]
public partial struct PluginId {
  public static PluginId Parse(string input) {
    if (!TryParse(input, out var p)) {
      // The message does not include the rejected input.
      throw new FormatException("Invalid format");
      }

    return p;
    }
  }
