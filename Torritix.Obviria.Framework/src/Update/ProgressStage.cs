namespace Torritix.Obviria.Update
{
    /// <summary>
    /// The stages of an update operation, as its progress names them.
    /// </summary>
    public enum ProgressStage
    {
        Scan,
        Download,
        Apply,
    }
}
