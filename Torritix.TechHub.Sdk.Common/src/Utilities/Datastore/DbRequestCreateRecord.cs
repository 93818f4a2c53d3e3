using Newtonsoft.Json;

namespace Torritix.TechHub.Sdk.Common.Utilities.Datastore;

/// <summary>
/// Describes a request to create a record in a database table
/// </summary>
public class DbRequestCreateRecord
{
    /// <summary>
    /// Describes the record parameters
    /// </summary>
    public readonly DbParameterDescriptor[] Parameters;

    //
    // Creator
    //
    /// <summary>
    /// Creates a DbRequestCreateRecord object.
    /// </summary>
    public static DbRequestCreateRecord Create(params DbParameterDescriptor[] parameters)
        => new DbRequestCreateRecord(parameters);

    /// <summary>
    /// An array passed in is kept as the same instance, not copied, so later changes to the
    /// caller's array show here. Any other sequence is copied into a new array.
    /// </summary>
    [JsonConstructor]
    private DbRequestCreateRecord(IEnumerable<DbParameterDescriptor> parameters)
        => Parameters = (parameters is DbParameterDescriptor[]) ? parameters as DbParameterDescriptor[] : parameters.ToArray();
}
