/*
 * Immutable positional record of three strings, compared by value like any record.
 */
using System.Diagnostics.CodeAnalysis;

namespace Torritix.MMF.BraveLix.Server.Infrastructure.Options;

[ExcludeFromCodeCoverage]
public record Method(string MethodName, string Interface, string Returns);
