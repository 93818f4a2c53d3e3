using System;
using System.Runtime.Serialization;

namespace Torritix.Client.Framework.Plugin.Communication.Interfaces
{
    /// <summary>
    /// Exception that holds the server error response as an object member.
    /// </summary>
    /// <typeparam name="TServerErrorResoponse">Generic type of the server error object.</typeparam>
    [Serializable]
    public class RequestHandlerException<TServerErrorResoponse> : Exception
    {
        /// <summary>
        /// Server error object.
        /// </summary>
        public TServerErrorResoponse ServerError { get; private set; }

#pragma warning disable IDE0060
        /// <summary>
        /// The message names only the error type, never its contents; the server error is kept
        /// whole in ServerError for callers to inspect.
        /// </summary>
        public RequestHandlerException(TServerErrorResoponse error) : base($"The request has failed with an error of type {typeof(TServerErrorResoponse)}")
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
            ServerError = (TServerErrorResoponse)info.GetValue("ServerError",typeof(TServerErrorResoponse));

        }

        /// <summary>
        /// Stores ServerError before base data so the serialization constructor can restore it;
        /// TServerErrorResoponse must itself be serializable for this to succeed.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ServerError", ServerError);
            base.GetObjectData(info, context);
        }
    }

}
