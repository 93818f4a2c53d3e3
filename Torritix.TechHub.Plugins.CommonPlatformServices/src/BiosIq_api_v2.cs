/*
 * Declares four enums of named integer codes for namespace storage destination, offload
 * destination, logging policy and scenario kinds. Each member has an explicit value, so reordering
 * or adding members leaves existing numbers unchanged.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    public enum BiosIqNamespaceStorageDestinationKnob
    {
        /// <summary>
        /// Being zero, this is the value that default(BiosIqNamespaceStorageDestinationKnob)
        /// yields.
        /// </summary>
        UseIqAgentStorageValue = 0,
        Nvram = 1,
    }

    public enum BiosIqOffloadDestination
    {
        OffloadToNvram = 0,
        OffloadToHdd = 1,
    }

    public enum BiosIqPolicyMainControlKnob
    {
        DisableLogging = 0,
        EnableLogging  = 1,
    }

    /// <summary>
    /// Values run 1 through 30 with no zero member, so default(Scenario) or a cast from 0 names no
    /// scenario.
    /// </summary>
    public enum Scenario
    {
        AtBoot = 1,
        FlashStart = 2,
        FlashEnd = 3,
        ComponentStatus = 4,
        RecoveryTrigger = 5,
        SetupFieldChange = 6,
        LoadDefault = 7,
        F12Flash = 8,
        F12Diag = 9,
        F12OnetimeBoot = 10,
        DiagTrigger = 11,
        DiagErrorEvents = 12,
        DiagInfoEvents = 13,
        UefiVariable = 14,
        RunFlatTire = 15,
        NvramReclaim = 16,
        F12BiosSetup = 17,
        SystemLog = 18,
        PasswordUnlock = 19,
        PasswordChange = 20,
        GenericMsg = 21,
        UefiImageVerification = 22,
        SecureBootKeyChange = 23,
        DimmChange = 24,
        MemoryRx = 25,
        IncompleteBoot = 26,
        ServiceOsBoot = 27,
        NoBootMitigationAttempt = 28,
        OcpFuseFaultDetection = 29,
        MitigationFlashPart = 30,
    }
}
