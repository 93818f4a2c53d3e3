// Stand-in for the types of the vendor BiosIntf library (status, password type and DACI token data),
// which the CommonPlatformServices plugin binds through a source generator whose input is not in the
// tree; the library's invoker is in the plugin (src/Native), as it needs the plugin's types. The
// types only hold what callers pass; the values are the library's and are not in the tree
// (0 = success here). Only the members that the plugin uses are here.
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public enum BiosIntfStatus
    {
        Success = 0,
        SUCCESS = Success,
        BIOS_INTF_SUCCESS = Success,
        Unsuccessful = 1,
        BIOS_INTF_UNINITIALIZED_INTERFACE = 2,
    }

    public struct TokenData
    {
        public uint cbArg1;
        public uint cbArg2;
        public uint cbArg3;
        public uint cbArg4;
        public int cbRes1;
        public uint cbRes2;
        public uint cbRes3;
        public uint cbRes4;
    }

    public struct MarshalBiosData { public TokenData tokenData; }
}

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public enum PwdType { None = 0, BIOS = 1 }
}
