using System;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Common.PluginInterfaces.DataManager;
/// <summary>
/// TechHub data reader  to read the datatable streaming.
/// </summary>
public interface IDataReader : IDisposable, IAsyncDisposable
{
    /// <summary>
    /// Gets a value indicating whether reader has rows.
    /// </summary>
    public bool HasRows { get; }

    /// <summary>
    /// Asynchronously advances the reader to the next record of a result set.
    /// </summary>
    /// <param name="ct">Cancellation Token to cancel the operation.</param>
    /// <returns>True if there are more rows, False otherwise.</returns>
    Task<bool> ReadAsync(CancellationToken ct);

    /// <summary>
    /// Gets the field value from the result.
    /// </summary>
    /// <typeparam name="T">Type parameter.</typeparam>
    /// <param name="name">Column name.</param>
    /// <returns>Field value for particular column.</returns>
    public T GetFieldValue<T>(string name);

    /// <summary>
    /// Check whether a field is null or not.
    /// </summary>
    /// <param name="field">Result field.</param>
    /// <returns>True if value is null, False otherwise.</returns>
    public bool IsDBNull(string field);
}
