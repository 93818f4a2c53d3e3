using System;
using System.Runtime.Serialization;

namespace Torritix.Client.Framework.Plugin.Communication.Interfaces
{
    /// <summary>
    /// Exception that holds the server error response as an object member.
    /// </summary>
    /// <typeparam name="TServerErrorResponse">Generic type of the server error object.</typeparam>
    [Serializable]
    public class RequestHandlerException<TServerErrorResponse> : Exception
    {
        /// <summary>
        /// Server error object.
        /// </summary>
        public TServerErrorResponse ServerError { get; private set; }

#pragma warning disable IDE0060
        /// <summary>
        /// The message names only the error type, never its contents; the server error is kept
        /// whole in ServerError for callers to inspect.
        /// </summary>
        public RequestHandlerException(TServerErrorResponse error) : base($"The request has failed with an error of type {typeof(TServerErrorResponse)}")
        {
            ServerError = error;
        }
#pragma warning restore IDE0060

        /// <summary>
        /// Serialization constructor. This constructor is required for binary serialization.
        /// </summary>
        protected RequestHandlerException(SerializationInfo info, StreamingContext context)
            : base(info, context) 
        {
            // Reads back the value written under the same "ServerError" key in GetObjectData, so
            // both names must stay in step.
            ServerError = (TServerErrorResponse)info.GetValue("ServerError",typeof(TServerErrorResponse));

        }

        /// <summary>
        /// Stores ServerError before base data so the serialization constructor can restore it;
        /// TServerErrorResponse must itself be serializable for this to succeed.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ServerError", ServerError);
            base.GetObjectData(info, context);
        }
    }

}
