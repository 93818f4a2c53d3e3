using System.Diagnostics.CodeAnalysis;

namespace Torritix.MMF.BraveLix.Server.Infrastructure.Options;

// Model and Method Info
[ExcludeFromCodeCoverage]
public record Model(string Interface, string MethodName, string Returns);
