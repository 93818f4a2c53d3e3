using System;
using Torritix.DCF.UA.Bradbury.API.Models;
using Torritix.Obviria.Configuration;
using Torritix.Obviria.Logger;

namespace Torritix.DCF.UA.Bradbury.API.Plugin.Proxy
{
    /// <summary>
    /// Fills an operation's final response with its error.
    /// </summary>
    public static class Helper
    {
        private static readonly ILog _Logger = LogManager.GetLogger(typeof(Helper));

        /// <summary>
        /// Sets the error of a failed precheck as the response's final word.
        /// </summary>
        public static void setErrorInfo(string operationName, OperationProgressChangedEventArgs args, ApplicationInfo appInfo, Exception ex, string message, bool isRecoverable)
        {
            args.ErrorInfo = new ErrorInfo
            {
                Code = ex.GetType().ToString(),
                Message = message,
                IsRecoverable = isRecoverable,
            };
            args.IsFinalResponse = true;
            _Logger.Error($"Operation Name = {operationName}, Owner = {appInfo?.Name}, Version = {appInfo?.Version}, Code = {args.ErrorInfo.Code}, Message = {message}", ex);
        }

        /// <summary>
        /// Sets the error of a failed operation (the update client's own, where it comes wrapped) as the
        /// response's final word; a cancelled operation is marked so. It is recoverable where the service
        /// is available again.
        /// </summary>
        public static void HandleException(ServiceStateMonitor monitor, string operationName, OperationProgressChangedEventArgs args, string clientRequestID, ApplicationInfo appInfo, Exception ex, string message)
        {
            var inner = ex is AggregateException aggregate ? aggregate.GetBaseException() : ex;
            args.ClientRequestID = clientRequestID;
            args.IsCancelled |= inner is OperationCanceledException;
            setErrorInfo(operationName, args, appInfo, inner, $"{message} {inner.Message}", monitor.IsAvailable);
        }
    }
}
