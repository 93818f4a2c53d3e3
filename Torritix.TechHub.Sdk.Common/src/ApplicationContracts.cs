/*
 * Maps client application names to ClientAppId values and back, using one fixed in-memory table.
 * Each lookup walks KnownApplications from the start with FirstOrDefault and stops at the first
 * hit, so it may compare every entry. Names are compared with string.Equals, and ids with the ==
 * operator of ClientAppId. The two Application overloads return the whole entry, and the other two
 * methods return only one of its parts. No call order is needed: every method only reads the
 * shared static table.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;

namespace Torritix.TechHub.Sdk.Common;

/// <summary>
/// KnownApplications is a public static field without readonly, so code elsewhere can assign a new
/// sequence to it, and every later lookup scans that new sequence. As given it holds 40 entries, so
/// a scan makes at most 40 comparisons. For example, ApplicationGuid("DTMOnboardingApp3") passes
/// the 14 named entries and the first two onboarding entries, then stops at entry 17 and returns
/// its id. A name that is not in the table makes all 40 comparisons before the method returns.
/// </summary>
public static class ApplicationContracts
{
    /// <summary>
    /// Lookups scan this array in order and take the first match, so names and ids must stay
    /// unique. A duplicate would be hidden behind the earlier entry.
    /// </summary>
    public static IEnumerable<ClientApplication> KnownApplications = new ClientApplication[]
    {
        new (new ClientAppId("{cb37f237-eb42-4295-b3d8-902a29b479df}"), "DDVLite"),
        new (new ClientAppId("{843239f6-a4a7-467b-a1c4-76ec6076cc0f}"), "SupportAssist"),
        new (new ClientAppId("{b8d86172-1574-4b1b-920f-6ed0386f3930}"), "Remediation"),
        new (new ClientAppId("{0c7bc67b-34b5-4f62-8938-eb8058aa22c3}"), "TorritixTrustedDevice"),
        new (new ClientAppId("{f84d7052-857c-4dda-91b8-bf7130c2b214}"), "Dominator"),
        new (new ClientAppId("{1e2818ba-38a2-4d39-bad5-072541e4060a}"), "TorritixOptimizer"),
        new (new ClientAppId("{ffb15ad9-60de-4755-b588-bf6420aa9a73}"), "Nova"),
        new (new ClientAppId("{33d254a5-e4f0-4ff9-a410-fb690cabb94d}"), "IntelligentAndSmartTelemetryAcquisition"),
        new (new ClientAppId("{25989b71-83ed-4e26-aff0-a0e51763463a}"), "AWCC"),
        new (new ClientAppId("{eab89717-6c13-4cec-bcfc-1fb499ef3ca3}"), "Bradbury"),
        new (new ClientAppId("{5f540a60-11bb-4db9-9246-14bb346f1ad2}"), "DTMOrchestrator"),
        new (new ClientAppId("{6922a519-8459-4c57-9c09-613df9eb4599}"), "Excalibur"),
        new (new ClientAppId("{bfdc8b1a-c378-4d36-bd22-1f2a82f850cf}"), "UUE"),
        new (new ClientAppId("{b397b9b3-04cb-4cdf-8a79-852d63cf4801}"), "TorritixDisplayAndPeripheralManager"),
        new (new ClientAppId("{beaae06f-e262-4b9b-ac3c-d460cb348f80}"), "DTMOnboardingApp1"),
        new (new ClientAppId("{feff3e36-cd34-4ff6-9ca0-4853794e2285}"), "DTMOnboardingApp2"),
        new (new ClientAppId("{f3dbbe0b-379c-4ad3-98a8-fe72a447605b}"), "DTMOnboardingApp3"),
        new (new ClientAppId("{c0f204c5-c524-4e66-a3a7-b6abc0231c9b}"), "DTMOnboardingApp4"),
        new (new ClientAppId("{4222bd79-7358-4f87-9dd6-8fd775dd76d6}"), "DTMOnboardingApp5"),
        new (new ClientAppId("{100554e7-115d-4e45-9bdd-b140626f75b3}"), "DTMOnboardingApp6"),
        new (new ClientAppId("{29f3a3a4-ca0b-4637-a62a-f70a32486cf3}"), "DTMOnboardingApp7"),
        new (new ClientAppId("{71a6e708-cdcd-4dd8-a394-3fca1b1ceb09}"), "DTMOnboardingApp8"),
        new (new ClientAppId("{ed5c3aa9-3e92-4f3b-a174-839485833444}"), "DTMOnboardingApp9"),
        new (new ClientAppId("{0cf1408e-de70-435c-8995-393c9bc90ed1}"), "DTMOnboardingApp10"),
        new (new ClientAppId("{c9276c46-1988-4a66-a9d1-cb01e892f490}"), "DTMOnboardingApp11"),
        new (new ClientAppId("{5e7c177b-a872-45fa-abdd-3817629db451}"), "DTMOnboardingApp12"),
        new (new ClientAppId("{7308579e-f037-4de0-a2a2-1787aa03015b}"), "DTMOnboardingApp13"),
        new (new ClientAppId("{be88c4f8-b48f-4e0c-9e55-598acf50d666}"), "DTMOnboardingApp14"),
        new (new ClientAppId("{f6c99ded-7cf4-47ae-ae46-5c1fe1ecc80a}"), "DTMOnboardingApp15"),
        new (new ClientAppId("{32037728-fa8f-47bf-8651-ead08fc816a4}"), "DTMOnboardingApp16"),
        new (new ClientAppId("{723350fe-6293-42cc-9ead-b85f4f3225e1}"), "DTMOnboardingApp17"),
        new (new ClientAppId("{9acf2ac3-27b2-476d-8f3b-dc3b4fe01156}"), "DTMOnboardingApp18"),
        new (new ClientAppId("{e2ef85aa-06bd-40a3-b8ce-fbd45b442410}"), "DTMOnboardingApp19"),
        new (new ClientAppId("{7b48c175-05a8-4772-8e24-477a40456708}"), "DTMOnboardingApp20"),
        new (new ClientAppId("{777043f9-ce3c-49a4-9bb7-e5176c63a82d}"), "TorritixOsRecoveryTool"),
        new (new ClientAppId("{a6a9620f-7407-4094-9408-90c94e7dd335}"), "CloudManagementAgent"),
        new (new ClientAppId("{ee090cf5-2350-4fc8-b0b8-6e426e7cf043}"), "iDiags"),
        new (new ClientAppId("{a157a335-bf30-4d14-b62f-3837645ab47b}"), "DTMWorkflowManager"),
        new (new ClientAppId("{0f810edf-78d1-4df1-acb5-27437c8e41f1}"), "Antares"),
        new (new ClientAppId("{4f4eb45c-f434-47da-b649-28f23070047d}"), "AlienwarePurchasedApps")
    };

    /// <summary>
    /// string.Equals is ordinal and case-sensitive, so "ddvlite" matches nothing. On no match, null.
    /// </summary>
    public static ClientAppId ApplicationGuid(string appName) => KnownApplications.FirstOrDefault(x => string.Equals(x.Name, appName))?.Id;

    /// <summary>
    /// When no entry has this id, Name is read from default(ClientApplication).
    /// </summary>
    public static string ApplicationName(ClientAppId appId) => KnownApplications.FirstOrDefault(x => x.Id == appId).Name;

    /// <summary>
    /// Returns default(ClientApplication) for an unknown name. Callers must check before using the
    /// result.
    /// </summary>
    public static ClientApplication Application(string appName) => KnownApplications.FirstOrDefault(x => string.Equals(x.Name, appName));

    /// <summary>
    /// Returns default(ClientApplication) for an unknown id.
    /// </summary>
    public static ClientApplication Application(ClientAppId appId) => KnownApplications.FirstOrDefault(x => x.Id == appId);
}
