/*
 * Forwards calls to the client library's queue message client, which is held as an untyped object
 * and driven only through cached reflection handles. A caller builds a MessageClientConfiguration
 * and then calls GetInstance, which asks the library's factory for a client and wraps it. The
 * back-end exception event reaches Original_Exception through a compiled delegate and is re-raised
 * to this wrapper's subscribers, with the wrapper as sender. The back-end subscription exists only
 * while at least one subscriber is attached. LogEventAsync blocks until the send finishes and
 * records the response fields, while the other async methods return the back-end task directly.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Torritix.Obviria.Logger;
using Torritix.Obviria.UpdateTelemetry.Proxy.MessageClient.Exceptions;

namespace Torritix.Obviria.UpdateTelemetry.Proxy.MessageClient
{
    /// <summary>
    /// <a href="Torritix.Pla.P1.MessageClient.QueueMessageClient.html">QueueMessageClient</a>
    /// </summary>
    public sealed class QueueMessageClient : IDisposable
    {
        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.QueueMessageClient.html#ExceptionEventHandler">ExceptionEventHandler</a>
        /// </summary>
        public delegate void ExceptionEventHandler(object sender, ExceptionReachedEventArgs e);

        /// <summary>
        /// All handles come from the assembly loaded by MessageClientConfiguration. A name that is
        /// not found leaves a null handle, which throws when that method is called.
        /// </summary>
        private static readonly ILog _Logger;
        private static readonly Type _OriginalType;
        private static readonly MethodInfo _GetInstanceMethodInfo;
        private static readonly EventInfo _ExceptionEventEventInfo;
        private static readonly MethodInfo _ScheduleStartMethodInfo;
        private static readonly MethodInfo _LogEventAsyncMethodInfo;
        private static readonly MethodInfo _HeartbeatAsyncMethodInfo;
        private static readonly MethodInfo _OneTimePingAsyncMethodInfo;
        private static readonly MethodInfo _ScheduleStopMethodInfo;
        private static readonly MethodInfo _ClearMethodInfo;
        private static readonly MethodInfo _DisposeMethodInfo;

        /// <summary>
        /// Guards the check-then-attach and remove-then-detach steps, so two threads cannot both
        /// attach the back-end handler or detach it while another subscribes.
        /// </summary>
        private readonly object _ExceptionEventAccessSync = new object();
        /// <summary>
        /// Built once per instance. The same delegate object goes to both AddEventHandler and
        /// RemoveEventHandler, so removal finds what was added.
        /// </summary>
        private readonly Delegate _OriginalExceptionDelegate;
        private readonly object _Original;
        /// <summary>
        /// Results of the last LogEventAsync response. They are overwritten whenever a non-null
        /// response arrives and otherwise keep their previous values.
        /// </summary>
        private string _TelemetryEUID = string.Empty;
        private string _TelemetrySentType = string.Empty;
        private bool _TelemetrySendStatus;

        /// <summary>
        /// Gets the actual back-end instance.
        /// </summary>
        public object Original => _Original;

        /// <summary>
        /// Backing event for local subscribers. Whether it is null decides whether the back-end
        /// handler is attached.
        /// </summary>
        private event ExceptionEventHandler _ExceptionEvent;

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.QueueMessageClient.html#ExceptionEvent">ExceptionEvent</a>
        /// </summary>
        public event ExceptionEventHandler ExceptionEvent
        {
            add
            {
                lock (_ExceptionEventAccessSync)
                {
                    // Attaches to the back-end only for the first subscriber, so the library holds
                    // this wrapper's delegate at most once.
                    if (_ExceptionEvent == null)
                    {
                        _ExceptionEventEventInfo.AddEventHandler(_Original, _OriginalExceptionDelegate);
                    }
                    _ExceptionEvent += value;
                }
            }
            remove
            {
                lock (_ExceptionEventAccessSync)
                {
                    // Removing first and then testing for null detaches the back-end handler
                    // exactly when the last subscriber leaves.
                    _ExceptionEvent -= value;
                    if (_ExceptionEvent == null)
                    {
                        _ExceptionEventEventInfo.RemoveEventHandler(_Original, _OriginalExceptionDelegate);
                    }
                }
            }
        }

        static QueueMessageClient()
        {
            _Logger = LogManager.GetLogger(typeof(QueueMessageClient));
            _OriginalType = MessageClientConfiguration.MessageClientAssembly.GetType("Torritix.Pla.P1.MessageClient.QueueMessageClient");
            // Looked up by name alone, which needs the back-end to declare one public method of
            // that name. LogEventAsync is instead looked up by parameter types, which selects the
            // string-and-pair-list overload.
            _GetInstanceMethodInfo = _OriginalType.GetMethod("GetInstance");
            _ExceptionEventEventInfo = _OriginalType.GetEvent("ExceptionEvent");
            _ScheduleStartMethodInfo = _OriginalType.GetMethod("ScheduleStart");
            _LogEventAsyncMethodInfo = _OriginalType.GetMethod("LogEventAsync", new[] { typeof(string), typeof(List<KeyValuePair<string, string>>) });
            _HeartbeatAsyncMethodInfo = _OriginalType.GetMethod("HeartbeatAsync");
            _OneTimePingAsyncMethodInfo = _OriginalType.GetMethod("OneTimePingAsync");
            _ScheduleStopMethodInfo = _OriginalType.GetMethod("ScheduleStop");
            _ClearMethodInfo = _OriginalType.GetMethod("Clear");
            _DisposeMethodInfo = _OriginalType.GetMethod("Dispose");
        }

        /// <summary>
        /// Initializes a new instance of QueueMessageClient.
        /// </summary>
        public QueueMessageClient(object original)
        {
            // Compiles a delegate of the library's own handler type, shaped as (sender, source)
            // => this.Original_Exception(sender, new ExceptionReachedEventArgs(source)). This
            // type is required because reflection can only attach a delegate whose type matches
            // the event exactly.
            var exceptionReachedEventArgsType = MessageClientConfiguration.MessageClientAssembly.GetType("Torritix.Pla.P1.MessageClient.Exceptions.ExceptionReachedEventArgs");
            // Reflection names a nested type with '+' between the outer and inner type.
            var exceptionEventHandlerType = MessageClientConfiguration.MessageClientAssembly.GetType("Torritix.Pla.P1.MessageClient.QueueMessageClient+ExceptionEventHandler");
            // NonPublic is required because Original_Exception is private.
            var originalExceptionMethodInfo = typeof(QueueMessageClient).GetMethod("Original_Exception", (BindingFlags.NonPublic | BindingFlags.Instance));
            var exceptionReachedEventArgsConstructorInfo = typeof(Exceptions.ExceptionReachedEventArgs).GetConstructor(new[] { typeof(object) });
            var sender = Expression.Parameter(typeof(object), "sender");
            var e = Expression.Parameter(typeof(Exceptions.ExceptionReachedEventArgs), "e");
            var source = Expression.Parameter(exceptionReachedEventArgsType, "source");
            // Expression.Constant(this) binds the delegate to this instance, so each wrapper
            // compiles its own delegate and its events reach only its own subscribers.
            _OriginalExceptionDelegate = Expression.Lambda(exceptionEventHandlerType, Expression.Call(Expression.Constant(this), originalExceptionMethodInfo, sender, Expression.New(exceptionReachedEventArgsConstructorInfo, source)), sender, source).Compile();
            _Original = original;
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.QueueMessageClient.html#ScheduleStart">ScheduleStart</a>
        /// </summary>
        public void ScheduleStart()
        {
            // Every exception is swallowed here, including the TargetInvocationException that
            // wraps back-end errors, so callers cannot tell whether scheduling began.
            // ScheduleStop, Clear and Dispose let such exceptions propagate.
            try
            {
                _ScheduleStartMethodInfo.Invoke(_Original, new object[] { });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.QueueMessageClient.html#LogEventAsync_System_String_System_Collections_Generic_List_System_Collections_Generic_KeyValuePair_System_String_System_String__">LogEventAsync</a>
        /// </summary>
        public Task LogEventAsync(string eventTag, List<KeyValuePair<string, string>> message)
        {
            Task task = (Task)_LogEventAsyncMethodInfo.Invoke(_Original, new object[] { eventTag, message });
            _Logger.Info($"Triggering the current telemetry event with eventTag={eventTag}");
            // Blocks the calling thread until the send finishes. A faulted task makes Wait throw
            // AggregateException, so the response fields are updated only after the task completes
            // normally.
            task.Wait(); // Wait here before proceeding
            // The result type belongs to the library, so Result and the response properties are
            // read by name through reflection.
            var response = task.GetType().GetProperty("Result").GetValue(task);
            if (response != null)
            {
                _TelemetryEUID = (string)response.GetType().GetProperty("EUID").GetValue(response);
                _TelemetrySendStatus = (bool)response.GetType().GetProperty("Success").GetValue(response);
                // ToString stores SentType as text; for an enum value this is its member name.
                _TelemetrySentType = (response.GetType().GetProperty("SentType").GetValue(response)).ToString();
                _Logger.Info($"Telemetry Event Triggered for '{eventTag}' : EUID = '{_TelemetryEUID}',Status = {_TelemetrySendStatus},Type = '{_TelemetrySentType}'");
            }
            else
            {
                _Logger.Debug($"Got a null response from telemtry with result= {response ?? "null"}");
            }
            // The task has already completed, so awaiting it does not wait again.
            return task;
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.QueueMessageClient.html#HeartbeatAsync">HeartbeatAsync</a>
        /// </summary>
        public Task HeartbeatAsync()
        {
            // Returned without waiting, unlike LogEventAsync. Errors thrown before the back-end
            // returns its task arrive wrapped in TargetInvocationException.
            return (Task)_HeartbeatAsyncMethodInfo.Invoke(_Original, new object[] { });
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.QueueMessageClient.html#OneTimePingAsync">OneTimePingAsync</a>
        /// </summary>
        public Task OneTimePingAsync()
        {
            return (Task)_OneTimePingAsyncMethodInfo.Invoke(_Original, new object[] { });
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.QueueMessageClient.html#ScheduleStop">ScheduleStop</a>
        /// </summary>
        public void ScheduleStop()
        {
            _ScheduleStopMethodInfo.Invoke(_Original, new object[] { });
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.QueueMessageClient.html#Clear">Clear</a>
        /// </summary>
        public void Clear()
        {
            _ClearMethodInfo.Invoke(_Original, new object[] { });
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.QueueMessageClient.html#Dispose">Dispose</a>
        /// </summary>
        public void Dispose()
        {
            _DisposeMethodInfo.Invoke(_Original, new object[] { });
        }

        /// <summary>
        /// Target of the compiled delegate. The null check skips the call when no subscriber is
        /// attached, and the wrapper replaces the back-end object as sender.
        /// </summary>
        private void Original_Exception(object sender, Exceptions.ExceptionReachedEventArgs e)
        {
            if (_ExceptionEvent != null)
                _ExceptionEvent(this, e);
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.QueueMessageClient.html#GetInstance_Torritix_Pla_P1_MessageClient_MessageClientConfiguration_System_Func_System_String_System_String__">GetInstance</a>
        /// </summary>
        public static QueueMessageClient GetInstance(MessageClientConfiguration configuration, Func<string, string> decryptionCallback)
        {
            // Passes the back-end configuration object, not the wrapper, along with the decryption
            // callback. Each call builds a new wrapper with its own delegate and subscriber list,
            // even if the library returns the same client.
            var queueMessageClient = _GetInstanceMethodInfo.Invoke(null, new object[] { configuration.Original, decryptionCallback });

            return new QueueMessageClient(queueMessageClient);
        }
    }
}
