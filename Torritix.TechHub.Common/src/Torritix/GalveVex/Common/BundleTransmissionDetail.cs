namespace Torritix.TechHub.Common
{
  using NonTransmissionReason = NonTransmissionReasons.NonTransmissionReason;
  using PluginInterfaceTransmission = PluginInterfaces.Transmission;

  /// <summary>
  /// Record of the attempt to transmit a bundle of a particular binary .proto data type.
  /// </summary>
  public record BundleTransmissionDetail(BundleType BundleType, int SchemaId, PluginInterfaceTransmission.TransmissionStatus TransmissionStatus, NonTransmissionReason? NonTransmissionReason = null) { }
}
