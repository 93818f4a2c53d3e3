namespace Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager
{
    /// <summary>
    /// How a table column should treat data constraints
    /// </summary>
    public enum ColumnConstraint
    {
        /// <summary>
        /// No constraints
        /// </summary>
        None,
        /// <summary>
        /// Column acts as the primary key (both unique and not null)
        /// </summary>
        PrimaryKey,
        /// <summary>
        /// Column values must be unique
        /// </summary>
        Unique,
        /// <summary>
        /// Column values must not be null
        /// </summary>
        NotNull,
        /// <summary>
        /// Column values must be not null and unique
        /// </summary>
        NotNullUnique,
        /// <summary>
        /// Column is no part of the primary key and its values may be null: the same as None
        /// </summary>
        PrimaryKeyNull = None,
        /// <summary>
        /// Column acts as the primary key (both unique and not null): the same as PrimaryKey
        /// </summary>
        PrimaryKeyNotNull = PrimaryKey,
        /// <summary>
        /// Column acts as the primary key: the same as PrimaryKey
        /// </summary>
        Primary = PrimaryKey,
        /// <summary>
        /// Column may hold null: the same as None
        /// </summary>
        Nullable = None,
        /// <summary>
        /// Column values must not be null: the same as NotNull
        /// </summary>
        IsRequired = NotNull,
        /// <summary>
        /// An integer primary key, which the store numbers from 1 as rows are added: the same as PrimaryKey
        /// </summary>
        PrimaryKeyAutoIncrement = PrimaryKey
    }
}
