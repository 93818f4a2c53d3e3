using System;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;

/// <summary>
/// Column description for creation of data table in database.
/// </summary>
/// <param name="Name">Name to be used for column when creating table.</param>
/// <param name="Type">Type to be used for column when creating table.</param>
/// <param name="Constraint">Constraint to be used for column when creating table.</param>
public record ColumnInfo(String Name, Type Type, ColumnConstraint Constraint)
{
    /// <summary>
    /// For callers that set the column by its properties (<c>new ColumnInfo { Name = …, Type = …, Constraint = … }</c>).
    /// </summary>
    public ColumnInfo() : this(null!, null!, ColumnConstraint.None)
    {
    }

    /// <summary>
    /// A column with no constraint: it may hold null.
    /// </summary>
    public ColumnInfo(String Name, Type Type) : this(Name, Type, ColumnConstraint.None)
    {
    }
}

public record VersionInfo(UInt32 Major, UInt32 Minor, UInt32 Release, UInt32 Build);
