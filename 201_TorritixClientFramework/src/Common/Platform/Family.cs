namespace Torritix.Client.Framework.Common.Platform
{
    public enum Family
    {
        Any,
        Windows,
    }
}
