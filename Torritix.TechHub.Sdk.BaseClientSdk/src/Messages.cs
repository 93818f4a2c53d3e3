/*
 * Holds shared message text, kept const so attribute arguments can use it.
 */
namespace Torritix.TechHub.Sdk.BaseClientSdk
{
    internal static class Messages
    {
        internal const string ObsoleteMethod = "This method might be removed in the next release. Please use InitializeAsync.";
    }
}
