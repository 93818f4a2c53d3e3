namespace Torritix.Obviria.Update
{
    /// <summary>
    /// How far an update operation has come.
    /// </summary>
    public class OperationProgress
    {
        public OperationStage Stage { get; set; }
    }
}
