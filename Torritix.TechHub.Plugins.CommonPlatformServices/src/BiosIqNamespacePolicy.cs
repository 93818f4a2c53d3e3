using Torritix.TechHub.Sdk.Exceptions;
using System;
using System.IO;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// The overall policy for the BiosIq Namespace
    /// </summary>
    /// <remarks>
    /// The control knob values are all serialized as bytes.
    ///
    /// SERIALIZE INFORMATION:
    /// Any changes to the structure of this model declared here or
    /// to the ordering of the control knobs in it MUST also be
    /// made in the SerializeInto and SerializeOut methods!
    /// </remarks>
    public class BiosIqNamespacePolicy
    {
        /// <summary>
        /// The on/off control setting value as read from the <see cref="Utilities.BiosIqSection.MainControl"/> registry key on the system
        /// </summary>
        public BiosIqPolicyMainControlKnob MainControl { get; set; }

        /// <summary>
        /// The logging category setting value as read from the <see cref="Utilities.BiosIqSection.CategoryControl"/> registry key on the system
        /// </summary>
        public BiosIqNamespaceCategoryKnob CategoryControl { get; set; }

        /// <summary>
        /// The logging priority setting value as read from the <see cref="Utilities.BiosIqSection.PriorityControl"/> registry key on the system
        /// </summary>
        public BiosIqNamespacePriorityKnob PriorityControl { get; set; }

        /// <summary>
        /// The logging storage location setting value as read from the <see cref="Utilities.BiosIqSection.StorageLocation"/> registry key on the system
        /// </summary>
        public BiosIqNamespaceStorageDestinationKnob StorageDestination { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        internal BiosIqNamespacePolicy() : this(BiosIqPolicyMainControlKnob.DisableLogging,
                                                BiosIqNamespaceCategoryKnob.LogAllCategories,
                                                BiosIqNamespacePriorityKnob.LogAllPriorities,
                                                BiosIqNamespaceStorageDestinationKnob.UseIqAgentStorageValue)
        {
        }

        /// <summary>
        /// Create a new <see cref="BiosIqNamespacePolicy"/> instance with the desired values
        /// </summary>
        /// <param name="mainControl">The <see cref="BiosIqPolicyMainControlKnob">on/off control</see> value as read from the
        /// <see cref="Utilities.BiosIqSection.MainControl"/> registry key on the system</param>
        /// <param name="categoryControl">The <see cref="BiosIqNamespaceCategoryKnob">logging category control</see> value as read from the
        /// <see cref="Utilities.BiosIqSection.CategoryControl"/> registry key on the system</param>
        /// <param name="priorityControl">The <see cref="BiosIqNamespacePriorityKnob">logging priority control</see> value as read from the
        /// <see cref="Utilities.BiosIqSection.PriorityControl"/> registry key on the system</param>
        /// <param name="storageDestination">The <see cref="BiosIqNamespaceStorageDestinationKnob">logging storage location</see> as read from the
        /// <see cref="Utilities.BiosIqSection.StorageLocation"/> registry key on the system</param>
        internal BiosIqNamespacePolicy(BiosIqPolicyMainControlKnob mainControl,
                                       BiosIqNamespaceCategoryKnob categoryControl,
                                       BiosIqNamespacePriorityKnob priorityControl,
                                       BiosIqNamespaceStorageDestinationKnob storageDestination)
        {
            // The parameterless constructor chains here, so the defaults are logging disabled, all
            // categories, all priorities and the agent's storage value.
            MainControl = mainControl;
            CategoryControl = categoryControl;
            PriorityControl = priorityControl;
            StorageDestination = storageDestination;
        }

        /// <summary>
        /// Serializes the policy contents into the passed BinaryWriter
        /// </summary>
        /// <remarks>
        /// Intended for use with MMIO calls which require serialized data
        /// </remarks>
        /// <param name="bw">Stream to write policy contents into</param>
        /// <exception cref="DtpException"></exception>
        internal void SerializeInto(BinaryWriter bw)
        {
            try
            {
                // Each knob is cast to a single byte and written in declaration order; this order
                // is the wire layout and must match SerializeOut exactly.
                bw.Write((byte)MainControl);
                bw.Write((byte)CategoryControl);
                bw.Write((byte)PriorityControl);
                bw.Write((byte)StorageDestination);
            }
            catch (Exception ex)
            {
                // Any writer failure, such as a closed or full stream, is wrapped so callers only
                // need to handle DtpException.
                throw new DtpException($"{nameof(SerializeInto)}: Failure writing to namespace policy.", ex);
            }
        }

        /// <summary>
        /// Serializes the policy contents out of the passed BinaryReader
        /// </summary>
        /// <remarks>
        /// Intended for use with MMIO calls which require serialized data
        /// </remarks>
        /// <param name="rw">Stream to read policy contents from</param>
        /// <exception cref="DtpException"></exception>
        internal void SerializeOut(BinaryReader rw)
        {
            try
            {
                // Fields are read back in the same order SerializeInto writes them; four bytes are
                // consumed in total.
                MainControl = (BiosIqPolicyMainControlKnob)rw.ReadByte();
                CategoryControl = (BiosIqNamespaceCategoryKnob)rw.ReadByte();
                PriorityControl = (BiosIqNamespacePriorityKnob)rw.ReadByte();
                // The enum casts do not check the byte, so a value with no named member is stored
                // as it stands.
                StorageDestination = (BiosIqNamespaceStorageDestinationKnob)rw.ReadByte();
            }
            catch (Exception ex)
            {
                // A stream holding fewer than four bytes ends in EndOfStreamException, which is
                // wrapped here; fields read before the failure keep their new values.
                throw new DtpException($"{nameof(SerializeOut)}: Failure reading from namespace policy.", ex);
            }
        }
    }
}
