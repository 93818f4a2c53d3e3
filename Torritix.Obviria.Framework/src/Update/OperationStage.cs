namespace Torritix.Obviria.Update
{
    public enum OperationStage
    {
        Scanning,
        Downloading,
        Installing,
        Completed,
    }
}
