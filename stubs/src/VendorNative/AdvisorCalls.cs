// Stand-in for the BIOS Advisor call constants (function codes and buffer sizes of the A3 Advisor
// calls) that the CommonPlatformServices plugin names and that no file of the tree gives values for.
// The real values are the BIOS firmware's and are not in the tree; these are plain distinct values.
// Only the members that the plugin uses are here.
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public static class AdvisorConstants
    {
        public const ushort A3BufferSize = 1;
        public const ushort A3ErrorAx = 2;
        public const byte AdvisorCallA3MaxValue = 3;
        public const byte AdvisorCallFxnArraySize = 4;
    }

    public enum AdvisorFunctionCalls { AdvisorCallAdvisorGlobalFunctions = 1 }

    public enum AdvisorCallFunctions { A3GetFan = 1, A3GetTher = 2 }
}
