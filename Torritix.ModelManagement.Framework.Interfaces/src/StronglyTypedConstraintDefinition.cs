using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Torritix.ModelManagement.Framework.Interfaces.Constraints;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

namespace Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
///     All the different types of constraint definitions inherit from this.
/// </summary>
/// <param name="Id">Unique Identifier for the ConstraintId</param>
/// <param name="Name">Human readable name</param>
/// <param name="Type">
///     The C# type that this constraint is for... ie if it's for a string constraint, Type would be
///     typeof(string)
/// </param>
public abstract record ConstraintDefinition(ConstraintId Id, string Name, Type Type);

/// <summary>
///     Strongly typed Constraint so that you can only create constraints using the IEquatable&lt;T&gt; interface.
/// </summary>
/// <param name="Id">Unique Identifier for the ConstraintId</param>
/// <param name="Name">Human readable name</param>
/// <typeparam name="T">A type that implemented IEquatable&lt;T&gt;</typeparam>
[SuppressMessage("Major Code Smell", "S6674:Generic type argument used in \"typeof()\" should be consistent with the current type parameters of the containing type", Justification = "<Pending>")]
public record EquatableConstraintDefinition<T>(ConstraintId Id, string Name) : ConstraintDefinition(Id, Name, typeof(T)) where T : IEquatable<T>
{
    /// <summary>
    ///     In constraint for strongly typed constraint. Only works with IEquatable&lt;T&gt;.
    /// </summary>
    /// <param name="values">list of type T values for the constraint</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.TorritixPartNumber, "AB12345"))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.TorritixPartNumber.In(new List&lt;string&gt;{ "AB12345", "CD12E45"})
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    public InConstraint In(List<T> values) => InConstraint.Create(Id, values);

    /// <summary>
    ///     Not in constraint for strongly typed constraint. Only works with IEquatable&lt;T&gt;.
    /// </summary>
    /// <param name="values">list of type T values for the constraint</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.TorritixPartNumber, "AB12345"))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.TorritixPartNumber.NotIn(new List&lt;string&gt;{ "AB12345", "CD12E45"})
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    public NotInConstraint NotIn(List<T> values) => NotInConstraint.Create(Id, values);

    /// <summary>
    ///     Equal constraint for strongly typed constraint. Only works with IEquatable&lt;T&gt;.
    /// </summary>
    /// <param name="value">value of type T for the constraint</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.TorritixPartNumber, "AB12345"))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.TorritixPartNumber.EqualTo("AB12345")
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    public EqualToConstraint EqualTo(T value) => EqualToConstraint.CreateEquatable(Id, value);

    /// <summary>
    ///     Equal constraint for strings.
    /// </summary>
    /// <param name="value">value of type string for the constraint</param>
    /// <param name="comparisonType">how the strings should be compared</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.TorritixPartNumber, "AB12345"))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.TorritixPartNumber.EqualTo("ab12345", StringComparison.OrdinalIgnoreCase)
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    [SuppressMessage("Maintainability", "S3343:Caller information parameters should come at the end of the parameter list", Justification = "<Pending>")]
    public EqualToConstraint EqualTo(string value, StringComparison comparisonType) => EqualToConstraint.CreateString(Id, value, comparisonType);

    /// <summary>
    ///     Not Equal constraint for strongly typed constraint. Only works with IEquatable&lt;T&gt;.
    /// </summary>
    /// <param name="value">value of type T for the constraint</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.TorritixPartNumber, "AB12345"))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.TorritixPartNumber.NotEqualTo("AB12345")
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    public NotEqualToConstraint NotEqualTo(T value) => NotEqualToConstraint.CreateEquatable(Id, value);

    /// <summary>
    ///     Not Equal constraint for strings.
    /// </summary>
    /// <param name="value">value of type string for the constraint</param>
    /// <param name="comparisonType">how the strings should be compared</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.TorritixPartNumber, "AB12345"))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.TorritixPartNumber.NotEqualTo("ab12345", StringComparison.OrdinalIgnoreCase)
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    [SuppressMessage("Maintainability", "S3343:Caller information parameters should come at the end of the parameter list", Justification = "<Pending>")]
    public NotEqualToConstraint NotEqualTo(string value, StringComparison comparisonType) => NotEqualToConstraint.CreateString(Id, value, comparisonType);
}

/// <summary>
///     Strongly typed string Constraint so that you can only create constraints using the IEquatable&lt;T&gt; interface.
/// </summary>
/// <param name="Id">Unique Identifier for the ConstraintId</param>
/// <param name="Name">Human readable name</param>
/// <param name="ComparisonType">how the strings should be compared</param>
public record StringEquatableConstraintDefinition(ConstraintId Id, string Name, StringComparison ComparisonType) : ConstraintDefinition(Id, Name, typeof(string))
{
    /// <summary>
    ///     Equal constraint for strings.
    /// </summary>
    /// <param name="value">value of string for the constraint</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.TorritixPartNumber, "AB12345"))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.TorritixPartNumber.EqualTo("ab12345", StringComparison.OrdinalIgnoreCase)
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    public EqualToConstraint EqualTo(string value) => EqualToConstraint.CreateString(Id, value, ComparisonType);


    /// <summary>
    ///     Not Equal constraint for strings.
    /// </summary>
    /// <param name="value">value of string for the constraint</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.TorritixPartNumber, "AB12345"))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.TorritixPartNumber.NotEqualTo("ab12345", StringComparison.OrdinalIgnoreCase)
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    public NotEqualToConstraint NotEqualTo(string value) => NotEqualToConstraint.CreateString(Id, value, ComparisonType);

    /// <summary>
    ///     In constraint for strings.
    /// </summary>
    /// <param name="values">list of type string for the constraint</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.TorritixPartNumber, "AB12345"))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.TorritixPartNumber.In(new List&lt;string&gt;{ "AB12345", "CD12E45"})
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    public InConstraint In(List<string> values) => InConstraint.Create(Id, values, ComparisonType);


    /// <summary>
    ///     Not In constraint for strings.
    /// </summary>
    /// <param name="values">list of type string for the constraint</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.TorritixPartNumber, "AB12345"))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.TorritixPartNumber.NotIn(new List&lt;string&gt;{ "AB12345", "CD12E45"})
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    public NotInConstraint NotIn(List<string> values) => NotInConstraint.Create(Id, values, ComparisonType);
}

/// <summary>
///     Strongly typed Constraint so that you can only create constraints using the IEquatable&lt;T&gt; interface for a list.
/// </summary>
/// <param name="Id">Unique Identifier for the ConstraintId</param>
/// <param name="Name">Human readable name</param>
/// <typeparam name="T">A type that implemented IEquatable&lt;T&gt;</typeparam>
public record ListConstraintDefinition<T>(ConstraintId Id, string Name) : ConstraintDefinition(Id, Name, typeof(T)) where T : IEquatable<T>
{
    /// <summary>
    ///     Contains constraint for strongly typed constraint in a list. Only works with IEquatable&lt;T&gt;.
    /// </summary>
    /// <param name="value">value of type T for the constraint</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.TorritixPartNumber, new List&lt;string&gt;() {"AB12345","IT48"}.AsReadOnly()))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.TorritixPartNumber.Contains("AB12345")
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    public ContainsConstraint Contains(T value) => ContainsConstraint.Create(Id, value);

    /// <summary>
    ///     Does not contain constraint for strongly typed constraint in a list. Only works with IEquatable&lt;T&gt;.
    /// </summary>
    /// <param name="value">value of type T for the constraint</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.TorritixPartNumber, new List&lt;string&gt;() {"AB12345","IT48"}.AsReadOnly()))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.TorritixPartNumber.DoesNotContain("AB12345")
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    public DoesNotContainConstraint DoesNotContain(T value) => DoesNotContainConstraint.Create(Id, value);
}


/// <summary>
///     Strongly typed string Constraint list so that you can only create constraints using the IEquatable&lt;T&gt;
///     interface.
/// </summary>
/// <param name="Id">Unique Identifier for the ConstraintId</param>
/// <param name="Name">Human readable name</param>
/// <param name="ComparisonType">how the strings should be compared</param>
public record StringListConstraintDefinition(ConstraintId Id, string Name, StringComparison ComparisonType) : ConstraintDefinition(Id, Name, typeof(string))
{
    /// <summary>
    ///     Contains constraint for strings in a list.
    /// </summary>
    /// <param name="value">value of type string for the constraint</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.TorritixPartNumber, new List&lt;string&gt;() {"AB12345","IT48"}.AsReadOnly()))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.TorritixPartNumber.Contains("AB12345")
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    public ContainsConstraint Contains(string value) => ContainsConstraint.Create(Id, value, ComparisonType);

    /// <summary>
    ///     Does not contain constraint for strings in a list.
    /// </summary>
    /// <param name="value">value of type string for the constraint</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.TorritixPartNumber, new List&lt;string&gt;() {"AB12345","IT48"}.AsReadOnly()))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.TorritixPartNumber.DoesNotContain("AB12345")
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    public DoesNotContainConstraint DoesNotContain(string value) => DoesNotContainConstraint.Create(Id, value, ComparisonType);
}

/// <summary>
///     Strongly typed Constraint so that you can only create constraints using the IComparable&lt;T&gt; interface.
/// </summary>
/// <param name="Id">Unique Identifier for the ConstraintId</param>
/// <param name="Name">Human readable name</param>
/// <typeparam name="T">A type that implemented IComparable&lt;T&gt;</typeparam>
public record ComparableConstraintDefinition<T>(ConstraintId Id, string Name) : ConstraintDefinition(Id, Name, typeof(T)) where T : IComparable<T>
{
    /// <summary>
    ///     Equal constraint for strongly typed constraint. Only works with IComparable&lt;T&gt;.
    /// </summary>
    /// <param name="value">value of type T for the constraint</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.TorritixPartNumber, "AB12345"))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.TorritixPartNumber.EqualTo("AB12345")
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    public EqualToConstraint EqualTo(T value) => EqualToConstraint.CreateComparable(Id, value);

    /// <summary>
    ///     Not Equal constraint for strongly typed constraint. Only works with IComparable&lt;T&gt;.
    /// </summary>
    /// <param name="value">value of type T for the constraint</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.TorritixPartNumber, "AB12345"))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.TorritixPartNumber.NotEqualTo("AB12345")
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    public NotEqualToConstraint NotEqualTo(T value) => NotEqualToConstraint.CreateComparable(Id, value);

    /// <summary>
    ///     Greater than constraint for strongly typed constraint. Only works with IComparable&lt;T&gt;
    /// </summary>
    /// <param name="value">value of type T for the constraint</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.Minor2, (uint)62))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.Minor2.GreaterThan(61)
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    public GreaterThanConstraint GreaterThan(T value) => GreaterThanConstraint.Create(Id, value);

    /// <summary>
    ///     Less than constraint for strongly typed constraint. Only works with IComparable&lt;T&gt;
    /// </summary>
    /// <param name="value">value of type T for the constraint</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.Minor2, (uint)62))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.Minor2.LessThan(63)
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    public LessThanConstraint LessThan(T value) => LessThanConstraint.Create(Id, value);

    /// <summary>
    ///     Between constraint for strongly typed constraint. Only works with IComparable&lt;T&gt;
    /// </summary>
    /// <param name="min">lower value in the between constraint</param>
    /// <param name="includeMin">is the lower constraint inclusive</param>
    /// <param name="max">maximum value for the constraint</param>
    /// <param name="includeMax">is the upper constraint inclusive</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.Minor2, (uint)62))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.Minor2.Between(45, false, 65, true)
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    public BetweenConstraint Between(T min, bool includeMin, T max, bool includeMax) => BetweenConstraint.Create(Id, min, includeMin, max, includeMax);


    /// <summary>
    ///     In constraint for strongly typed constraint. Only works with IComparable&lt;T&gt;
    /// </summary>
    /// <param name="values">list of type T for the constraint</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.TorritixPartNumber, "AB12345"))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.TorritixPartNumber.In(new List&lt;string&gt;{ "AB12345", "CD12E45"})
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    public InConstraint In(List<T> values) => InConstraint.Create(Id, values);


    /// <summary>
    ///     Not In constraint for strongly typed constraint. Only works with IComparable&lt;T&gt;
    /// </summary>
    /// <param name="values">list of type T for the constraint</param>
    /// <returns>constraint to be used when applying constraints to a model.</returns>
    /// <example>
    ///     var torritixModel = Model.Create((Booth.TorritixPartNumber, "AB12345"))
    ///     var p = new Predicates()
    ///     {
    ///     Booth.TorritixPartNumber.NotIn(new List&lt;string&gt;{ "AB12345", "CD12E45"})
    ///     };
    ///     var applied = p.ApplyTo(torritixModel)
    ///     applied.ConstraintResults are any constraint results that failed and why.
    ///     applied.Model is the returned model.
    /// </example>
    [SuppressMessage("Usage", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "<Pending>")]
    [SuppressMessage("Usage", "S1169:Make this field \'readonly\'", Justification = "<Pending>")]
    public NotInConstraint NotIn(List<T> values) => NotInConstraint.Create(Id, values);
}
