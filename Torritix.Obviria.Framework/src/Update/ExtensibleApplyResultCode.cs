namespace Torritix.Obviria.Update
{
    public enum ExtensibleApplyResultCode
    {
        Success,
        Failure,
    }
}
