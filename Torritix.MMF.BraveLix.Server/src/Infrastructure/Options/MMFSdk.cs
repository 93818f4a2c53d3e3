/*
 * Groups three boolean switches with lists of Method and Model records.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace Torritix.MMF.BraveLix.Server.Infrastructure.Options;

[ExcludeFromCodeCoverage]
public record MMFSdk
{
    public bool MockEnabled { get; set; }
    public bool IsPluginBasedServer { get; set; }
    /// <summary>
    /// Init-only, unlike the two flags above, so it cannot change after construction.
    /// </summary>
    public bool IsLocalhostOnly { get; init; }

    public List<Method> Methods { get; init; }

    public List<Model> Models { get; init; }
}
