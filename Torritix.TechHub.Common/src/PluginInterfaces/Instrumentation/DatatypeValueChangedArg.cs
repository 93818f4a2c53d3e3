using System;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Common.PluginInterfaces.Instrumentation
{
    /// <summary>
    /// Define a class based on <see cref="EventArgs"/> for notifying that a particular property value
    /// has changed for a component.  If itemid is empty then all the items of the component are considered 
    /// changed.
    /// </summary>
    public class DatatypeValueChangedArg : EventArgs
    {
        /// <summary>
        /// The time at which the datatype has been changed
        /// </summary>
        public DateTimeOffset Time { get; }

        /// <summary>
        /// The id of the datatypes in whose values have changed
        /// </summary>
        public DatatypeId DatatypeId{ get; }

		/// <summary>
		/// The id of the item in whose values have changed
		/// </summary>
		public ItemId ItemId { get; }
		/// <summary>
		/// Defines that the datatype has a new value
		/// </summary>
		/// <param name="time">Date and time of value change</param>
		/// <param name="datatypeId">Identifier for the datatype</param>
		public DatatypeValueChangedArg(DateTimeOffset time, DatatypeId datatypeId) : this(time, datatypeId, ItemId.All)
		{
        }

		/// <summary>
		/// Defines that the datatype item has a new value
		/// </summary>
		/// <param name="time">Date and time of value change</param>
		/// <param name="datatypeId">Identifier for the datatype</param>
		/// <param name="itemId">Identifier for the datatype item used in the instance</param>
		public DatatypeValueChangedArg(DateTimeOffset time, DatatypeId datatypeId, ItemId itemId)
        {
            // Both values are set only here and are read-only afterwards. The two-argument
            // constructor calls this one with ItemId.All, so an event raised without an item means
            // every item of the datatype changed, rather than leaving ItemId unset.
            Time = time;
            DatatypeId = datatypeId;
            ItemId = itemId;
        }
    }
}
