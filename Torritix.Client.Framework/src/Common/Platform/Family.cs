namespace Torritix.Client.Framework.Common.Platform
{
    public enum Family
    {
        Windows,
        Unix,
    }
}
