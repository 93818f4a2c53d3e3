// The workflow exceptions stand in Torritix.RENLABEX.Workflow (083), which the DTM workflow files use unqualified.
global using WorkflowConfigurationException = Torritix.RENLABEX.Workflow.WorkflowConfigurationException;
