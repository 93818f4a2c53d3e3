namespace Torritix.DTM.Workflow.Parsing
{
	/// <summary>
	/// The exception that is thrown when a workflow JSON document cannot be read.
	/// </summary>
	[Serializable]
	public class WorkflowParsingException : WorkflowConfigurationException
	{
		public WorkflowParsingException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
