/*
 * Carries an exception to event handlers. The constructor casts its untyped argument to Exception,
 * so any other type throws InvalidCastException, and null gives a null ExceptionDetails.
 */
using System;

namespace Torritix.Obviria.UpdateTelemetry.Proxy.MessageClient.Exceptions
{
    /// <summary>
    /// <a href="Torritix.Pla.P1.MessageClient.Exceptions.ExceptionReachedEventArgs.html">ExceptionReachedEventArgs</a>
    /// </summary>
    public sealed class ExceptionReachedEventArgs : EventArgs
    {
        private Exception _exception;

        public ExceptionReachedEventArgs(object original)
        {
            _exception = (Exception)original;
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.Exceptions.ExceptionReachedEventArgs.html#ExceptionDetails">ExceptionDetails</a>
        /// </summary>
        public Exception ExceptionDetails => _exception;

    }
}
