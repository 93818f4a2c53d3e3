/*
 * Defines one record per optimization target, each with a fixed lowercase name and a GUID id.
 * Resolve overloads build the matching record from a name, an OptimizationTargetId or a raw Guid.
 * Name lookup lowercases its input and id lookup upper-cases the id's text, so input case does not
 * matter. Each Resolve call returns a new instance, and an unknown name or id throws
 * ArgumentException. Equality against any IOptimizationTarget compares both the name and the id.
 */
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

namespace Torritix.ModelManagement.Framework.Interfaces;

public abstract record OptimizationTarget : IOptimizationTarget
{
    public abstract OptimizationTargetId Id { get; }
    public abstract string Target { get; }

    /// <summary>
    /// These arms must stay in step with the subclasses' Target strings; for example "CPU:DML"
    /// lowercases to "cpu:dml" and yields DirectMlCpuOptimizationTarget.
    /// </summary>
    public static IOptimizationTarget Resolve(string target) => target.ToLower() switch
    {
        "cpu" => new CpuOptimizationTarget(),
        "cpu:dml" => new DirectMlCpuOptimizationTarget(),
        "gpu:dml" => new DirectMlGpuOptimizationTarget(),
        "npu:dml" => new DirectMlNpuOptimizationTarget(),
        "npu:intel" => new IntelNpuOptimizationTarget(),
        "npu:qualcomm" => new QualcommNpuOptimizationTarget(),
        "llamacpp:gpu" => new LlamaCppGpuOptimizationTarget(),
        "npu:amd" => new AmdNpuOptimizationTarget(),

        _ => throw new ArgumentException($"Unknown target {target}", nameof(target))
    };
    
    /// <summary>
    /// The keys are hyphenated, brace-free upper-case text, so the id's value must render in that
    /// form once upper-cased to match the subclasses' Ids below, which are written with braces and
    /// mixed case.
    /// </summary>
    public static IOptimizationTarget Resolve(OptimizationTargetId id) => id.Value.ToString().ToUpperInvariant() switch
    {
        "5AB30D0D-ABA9-4214-A24F-3ABEC68F0639" => new CpuOptimizationTarget(),
        "A44EF5F5-DE03-4F49-A1A9-43DBFDA62747" => new DirectMlCpuOptimizationTarget(),
        "A2596156-EB96-4BF2-8606-79CA0358489E" => new DirectMlGpuOptimizationTarget(),
        "8F1834D8-F4D2-4EB7-B136-CBEDA55480BC" => new DirectMlNpuOptimizationTarget(),
        "7428124B-D973-4155-978F-9AB60D585935" => new IntelNpuOptimizationTarget(),
        "99C943DB-C90C-4D59-85F8-0DA623C8037E" => new QualcommNpuOptimizationTarget(),
        "5169F585-1B7C-436D-9B11-054BACF1EEF6" => new LlamaCppGpuOptimizationTarget(),
        "AD418332-6E7E-42EE-94C2-4C99BF6FC3B9" => new AmdNpuOptimizationTarget(),
        _ => throw new ArgumentException($"Unknown target {id}", nameof(id))
    };

    /// <summary>
    /// Wraps the raw Guid and reuses the id-based lookup.
    /// </summary>
    public static IOptimizationTarget Resolve(Guid id) => Resolve(OptimizationTargetId.From(id));

    #region Equality

    /// <summary>
    /// Compares by name and id rather than by runtime type, so any IOptimizationTarget with the
    /// same pair counts as equal; GetHashCode hashes the same pair so hashing agrees with this.
    /// </summary>
    public bool Equals(IOptimizationTarget? other)
    {
        if (other is null) return false;
        return Target == other.Target && Id == other.Id;
    }

    public override int GetHashCode() => (Target, Id).GetHashCode();
    #endregion
}

/// <summary>
/// Each subclass only fixes a name and an id, and both must match the corresponding arms of the two
/// Resolve switches.
/// </summary>
public record CpuOptimizationTarget: OptimizationTarget
{
    public override string Target => "cpu";
    /// <summary>
    /// Parse runs on every read of Id, so each access builds a new id from the literal.
    /// </summary>
    public override OptimizationTargetId Id => OptimizationTargetId.Parse("{5ab30d0d-aba9-4214-a24f-3abec68f0639}");
}

public record DirectMlCpuOptimizationTarget: OptimizationTarget
{
    public override string Target => "cpu:dml";
    public override OptimizationTargetId Id => OptimizationTargetId.Parse("{a44ef5f5-de03-4f49-a1a9-43dbfda62747}");
}

public record DirectMlGpuOptimizationTarget : OptimizationTarget
{
    public override string Target => "gpu:dml";
    public override OptimizationTargetId Id => OptimizationTargetId.Parse("{A2596156-EB96-4BF2-8606-79CA0358489E}");
}

public record DirectMlNpuOptimizationTarget : OptimizationTarget
{
    public override string Target => "npu:dml";
    public override OptimizationTargetId Id => OptimizationTargetId.Parse("{8F1834D8-F4D2-4EB7-B136-CBEDA55480BC}");
}

public record IntelNpuOptimizationTarget : OptimizationTarget
{
    public override string Target => "npu:intel";
    public override OptimizationTargetId Id => OptimizationTargetId.Parse("{7428124B-D973-4155-978F-9AB60D585935}");
}

public record QualcommNpuOptimizationTarget : OptimizationTarget
{
    public override string Target => "npu:qualcomm";
    public override OptimizationTargetId Id => OptimizationTargetId.Parse("{99C943DB-C90C-4D59-85F8-0DA623C8037E}");
}

public record LlamaCppGpuOptimizationTarget : OptimizationTarget
{
    public override string Target => "llamacpp:gpu";
    public override OptimizationTargetId Id => OptimizationTargetId.Parse("{5169F585-1B7C-436D-9B11-054BACF1EEF6}");
}

public record AmdNpuOptimizationTarget : OptimizationTarget
{
    public override string Target => "npu:amd";
    public override OptimizationTargetId Id => OptimizationTargetId.Parse("{AD418332-6E7E-42EE-94C2-4C99BF6FC3B9}");
}
