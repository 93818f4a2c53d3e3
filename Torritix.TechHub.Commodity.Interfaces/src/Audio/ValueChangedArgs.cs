/*
 * Event payload that carries a setting's old and new values and where the change came from.
 */
using System;

namespace Torritix.TechHub.Commodity.Audio
{
    public class ValueChangedArgs<T> : EventArgs
    {
        public ChangeSource Source { get; set; }

        public T ValueChangedFrom { get; set; }

        public T ValueChangedTo { get; set; }

        /// <summary>
        /// Source is not set here, so it stays ExternalSetCall (0) until assigned.
        /// </summary>
        public ValueChangedArgs(T valueChangedFrom, T valueChangedTo)
        {
            ValueChangedFrom = valueChangedFrom;
            ValueChangedTo = valueChangedTo;
        }
    }
}
