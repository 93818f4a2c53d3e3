namespace Torritix.Client.Framework.Common.Platform
{
    public enum OS
    {
        AllSupported,
    }
}
