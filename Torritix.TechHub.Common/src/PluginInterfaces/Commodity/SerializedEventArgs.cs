namespace Torritix.TechHub.Common.PluginInterfaces.Commodity
{
    /// <summary>
    /// generic serialized class which has name and serialized object.
    /// </summary>
    [Serializable]
    public class SerializedEventArgs : EventArgs
    {
	    /// <summary>
	    /// Neither argument is checked, so null or empty strings are stored as given.
	    /// </summary>
	    public SerializedEventArgs(string fullyQualifiedName, string serializedJson)
	    {
		    FullyQualifiedName = fullyQualifiedName;
		    SerializedJson = serializedJson;
	    }

	    public string FullyQualifiedName { get; init; }

		public string SerializedJson { get; init; }


	}
}
