using Torritix.TechHub.Sdk.Common.Identifiers;
using System;


namespace Torritix.TechHub.Commodity
{
    /// <summary>
    /// This attribute is used to identify the interface. Each generic commodity interface must have this attribute. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    public class CommodityInterfaceAttribute : Attribute
    {
        /// <summary>
        /// Returns the guid for the interface
        /// </summary>
        public readonly CommodityInterfaceId InterfaceId;

        /// <summary>
        /// Constructor expects GUID string
        /// </summary>
        /// <param name="InterfaceId">GUID Expeced {XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX}, where X is valid uppercase or lowercase hex digit. </param>
        public CommodityInterfaceAttribute(string InterfaceId)
        {
            // The GUID text is parsed here, when the attribute is read through reflection, so a
            // malformed id in an attribute shows up only at that point and not at compile time.
            this.InterfaceId = new CommodityInterfaceId(InterfaceId);
        }
    }
}
