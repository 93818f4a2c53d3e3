/*
 * Defines three numbered enums: eight BIOS IQ namespace identifiers (0 to 7), and two logging
 * filters where a higher value keeps fewer entries, down to errors only or critical only.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
  public enum BiosIqNamespaceId
  {
    NamespaceIdConfiguration = 0,
    NamespaceIdPowerManagement = 1,
    NamespaceIdPerformance = 2,
    NamespaceIdContextual = 3,
    NamespaceIdSecurity = 4,
    NamespaceIdUpdateAndRecovery = 5,
    NamespaceIdDiagnostics = 6,
    NamespaceIdSystemManagement = 7,
  }

  public enum BiosIqNamespaceCategoryKnob
  {
    LogAllCategories = 0,
    LogWarningToErrorOnly = 1,
    LogErrorOnly = 2,
  }

  public enum BiosIqNamespacePriorityKnob
  {
    LogAllPriorities = 0,
    LogMediumToCriticalOnly = 1,
    LogHighToCriticalOnly = 2,
    LogCriticalOnly = 3,
  }
}
