namespace Torritix.RENLABEX.Workflow;

/// <summary>
/// The column names of the workflow data manager's tables.
/// </summary>
internal static class DataNames
{
    internal static class Column
    {
        public const string ClientAppId = "ClientAppId";
        public const string ClientAppName = "ClientAppName";
        public const string ClientAppVersion = "ClientAppVersion";
        public const string ClientWorkflowId = "ClientWorkflowId";
        public const string CompletionTime = "CompletionTime";
        public const string CreationTime = "CreationTime";
        public const string DatatypeId = "DatatypeId";
        public const string Exception = "Exception";
        public const string Id = "Id";
        public const string Json = "Json";
        public const string ModificationTime = "ModificationTime";
        public const string NonTransmissionReason = "NonTransmissionReason";
        public const string ResultRowId = "ResultRowId";
        public const string ScheduleName = "ScheduleName";
        public const string ScheduleTime = "ScheduleTime";
        public const string Status = "Status";
        public const string TransmissionId = "TransmissionId";
        public const string Version = "Version";
        public const string WorkflowId = "WorkflowId";
        public const string WorkflowRowId = "WorkflowRowId";
    }
}
