/*
 * A strongly typed Guid constraint id generated by Vogen and serialized with Newtonsoft.Json. New
 * draws a random Guid.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Vogen;

namespace Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

[ValueObject<Guid>(conversions: Conversions.NewtonsoftJson)]
public readonly partial struct ConstraintId
{
    public static ConstraintId New() => From(Guid.NewGuid());
}
