using Torritix.DTM.Workflow.Models;

namespace Torritix.DTM.Workflow.Parsing
{
	/// <summary>
	/// Reads a workflow JSON document into its model.
	/// </summary>
	internal interface IWorkflowParser
	{
		WorkflowRoot Parse(string json);
	}
}
