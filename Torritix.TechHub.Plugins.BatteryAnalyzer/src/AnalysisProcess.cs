/*
 * Runs a per-item analysis over time-stamped protobuf samples and then copies the analysis result
 * fields into a new protobuf message. A subclass marks its fields with Target and Trace
 * attributes, and the constructor finds them by reflection. Add collects samples, and Process
 * sorts them by time and calls the subclass's Process once per sample, wrapped in field tracing
 * and a state commit, then calls FinalProcess. GenerateTarget writes each marked field into its
 * named path of a new message. Every step writes to one shared AnalysisTrace, which is flushed to
 * the log at the end of Process and of GenerateTarget.
 */
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Helpers shared by the tracing classes so that comparisons and printed values treat null the
    /// same way everywhere.
    /// </summary>
    internal static class Common
    {
        /// <summary>
        /// Two nulls are equal and one null against a value is unequal; otherwise x.Equals(y)
        /// decides.
        /// </summary>
        public static
        bool Equal(Object? x, Object? y)
        {
            if (x != null)
            {
                return x.Equals(y);
            }
            else if (y != null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Null becomes "null" and enums use their own ToString, so the member name appears instead
        /// of the number Json.NET writes by default. Everything else is serialized as JSON,
        /// indented when asked.
        /// </summary>
        public static
        String ToString(Object? obj, bool indent = false)
        {
            if (obj != null)
            {
                if (!(obj is Enum))
                {
                    return JsonConvert.SerializeObject(obj, indent ? Formatting.Indented : Formatting.None);
                }
                else
                {
                    return obj.ToString() ?? "null";
                }
            }
            else
            {
                return "null";
            }
        }
    }

    public abstract class
    AnalysisProcess<TCollection>
        where TCollection : class, IMessage<TCollection>, new()
    {
        /// <summary>
        /// One entry per Target attribute on a field. Each holds the protobuf field name (the
        /// override, or else the C# field name), the optional dotted sub-message path, and the
        /// field to read.
        /// </summary>
        private readonly List<(String TargetName, String? TargetPath, FieldInfo targetField)> _targetList = new();
        /// <summary>
        /// Tracers for fields marked Trace, run around each sample in Process.
        /// </summary>
        private readonly List<FieldTracer> _traceList = new();

        /// <summary>
        /// Samples collected by Add; Process sorts this list in place by time.
        /// </summary>
        private readonly List<(DateTimeOffset time, TCollection data)> _dataList = new();
        /// <summary>
        /// Exposed to subclasses as When; Process sets its first and last flags and commits its
        /// state after each sample.
        /// </summary>
        private readonly ConditionTrace _condition;
        private readonly AnalysisTrace _trace;

        private readonly
        /*
         * Item specifies the item name known by Tech Hub Portal. Such as:
         * 
         * BatteryHealthStatus.Primary
         * BatteryHealthStatus.Extension01
         * BatteryHealthStatus.Extension02
         */
        ItemId _itemId;

        private readonly 
        IDtpLog _log;

        /// <summary>
        /// Lets a subclass ask about the current sample's position and state change, for example
        /// When.First or When.WasChanged.
        /// </summary>
        protected
        ConditionTrace When
        {
            get { return _condition;}
        }

        /// <summary>
        /// When true, each trace dump is written to the console as well as the debug log.
        /// </summary>
        public
        Boolean DumpTraceTConsole
        {
            get;
            set;
        }

        /// <summary>
        /// Records a candidate state for the current sample. PreserveState commits it after the
        /// subclass's Process returns, so WasChanged compares it with the previous sample's
        /// committed state.
        /// </summary>
        protected
        void SetState(Object? state)
        {
            _condition.SetState(state);
        }

        private
        void OnTraceMessageReceived(String message)
        {
            _trace.Add(message);
        }

        /// <summary>
        /// Scans the subclass's public and non-public instance fields and builds _targetList and
        /// _traceList from their attributes. A field with several Target attributes yields one
        /// entry for each. If reading a field throws, its tracer cannot be built; the error goes
        /// into the trace and construction does not fail.
        /// </summary>
        private
        void
        ExamineClassFields()
        {            
            var fields = 
                GetType().GetFields(
                    BindingFlags.Instance | 
                    BindingFlags.Public | 
                    BindingFlags.NonPublic);

            foreach (var field in fields)
            {
                var att = field.GetCustomAttributes(false).AsEnumerable().Where(o => o is TargetAttribute).Cast<TargetAttribute>();

                if (att != null)
                {
                    att.ForEach((TargetAttribute attr) =>
                    {
                        // Example: [Target(null, "Machine.Cpu")] on a field named Type gives the
                        // name "Type" and the path "Machine.Cpu".
                        var name = attr.OverriddenName == null ? field.Name : attr.OverriddenName;
                        _targetList.Add(new (name, attr.Path, field));
                    });
                }

                var traceAttributes = field.GetCustomAttributes(false).AsEnumerable().Where(o => o is TraceAttribute);
                if (traceAttributes.Any())
                {
                    try
                    {
                        _traceList.Add(new FieldTracer(field, this, OnTraceMessageReceived));                        
                    }
                    catch (Exception ex)
                    {
                        _trace.Add($"Error: field {field.Name} would not be taken into the tarce list: {ex.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// _trace is created first because the ConditionTrace and the field scan both write into
        /// it. The scan runs in the base constructor. C# runs the subclass's field initializers
        /// before this point, so tracers see initialized fields, but the subclass constructor body
        /// has not run yet.
        /// </summary>
        public
        AnalysisProcess(ItemId item, IDtpLog log)
        {
            _log = log;
            this._itemId = item;
            _trace = new(_log);
            _condition = new (_trace);
            ExamineClassFields();
        }

        /// <summary>
        /// Builds a fresh TAnalysis and copies each target field into it. An IAnalysisTarget field
        /// contributes its Output; any other field contributes its own value. Null sub-messages
        /// along the path are created, repeated fields are appended to, and singular fields are
        /// set. Each failure is traced and skips only that target, so the returned message may be
        /// partly filled. The trace is dumped before returning.
        /// </summary>
        public
        TAnalysis GenerateTarget<TAnalysis>()
            where TAnalysis : IMessage, new()
        {
            var message = new TAnalysis();

            Action<String> error = (String msg)=>
            {
                _trace.Add($"Error: {msg}");
            };

            _trace.Add($"--------- Generate {typeof(TAnalysis).Name} ---------");

            foreach ((String TargetName, String? TargetPath, FieldInfo targetField) in _targetList)
            {
                var variableValue = targetField.GetValue(this); 
                Object? variableObjectValue;
                if (variableValue is IAnalysisTarget)
                {
                    var variable = variableValue as IAnalysisTarget;
                    if (variable != null)
                    {
                        try
                        {
                            variableObjectValue = variable.Output;
                        }
                        catch (Exception ex)
                        {
                            error.Invoke($"failed to read access to {GetType().Name}.{targetField.Name}.{nameof(variable.Output)}: {ex.Message}");
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    variableObjectValue = variableValue;
                }

                // Example: path "Machine.Cpu" with name "Type" gives "Machine.Cpu.Type"; with no
                // path it is just the name.
                var targetFqdn = 
                    TargetPath == null ? TargetName : $"{TargetPath}.{TargetName}";

                _trace.Add($"Field {targetFqdn} is being assigned: {Common.ToString(variableObjectValue)}");

                IMessage? sub = message;

                // Walks the path one segment at a time, and each segment must be a message-typed
                // field of the current message. currentPath holds the segments walked so far, for
                // use in error text.
                if (TargetPath != null)
                {
                    /* Go find the sub-message that TargetPath directs */
                    StringBuilder currentPath = new StringBuilder();
                    foreach (var pathElement in TargetPath.Split('.'))
                    {
                        if (currentPath.Length > 0)
                        {
                            currentPath.Append('.');
                        }
                        currentPath.Append(pathElement);

                        var desc = sub.Descriptor.FindFieldByName(pathElement);
                        if (desc == null)
                        {
                            error.Invoke($"the field {pathElement} is not found in {sub.GetType().Name}");
                            sub = null;
                            break;
                        }
                        else if (desc.FieldType != FieldType.Message)
                        {
                            error.Invoke($"field {currentPath} is not of Message type");
                            sub = null;
                            break;
                        }

                        Object? subObject = desc.Accessor.GetValue(sub);

                        /* If (intermediate) field is null, create a message instance */
                        if (subObject == null)
                        {
                            _trace.Add($"Field {currentPath} is null so create instance for it");
                            try
                            {
                                // Parsing an empty byte string yields a default instance of the
                                // sub-message type. Storing it back into the parent makes the
                                // later assignment land inside the parent message.
                                subObject = desc.MessageType.Parser.ParseFrom(ByteString.Empty);
                                desc.Accessor.SetValue(sub, subObject);
                            }
                            catch (Exception ex)
                            {
                                error.Invoke($"failed to create instance for {currentPath}: {ex.Message}");
                                sub = null;
                            }
                        }

                        try
                        {
                            sub = (IMessage)subObject;
                        }
                        catch (Exception ex)
                        {
                            error.Invoke($"failed to cast the value of field {currentPath} into {nameof(IMessage)}: {ex.Message}");
                            sub = null;
                        }
                    }

                }

                // sub is null when the path walk failed, so the target is reported as missing and
                // skipped.
                var targetDesc = sub?.Descriptor.FindFieldByName(TargetName);
                if (targetDesc == null)
                {
                    error.Invoke($"failed to assign to {targetFqdn} - path is not existent");
                    continue;
                }

                // Repeated fields cannot be set, so values are appended to the existing list
                // instead. An enumerable value is added element by element: a List<int> of {1, 2}
                // adds two entries, while any other value adds one.
                if (targetDesc.IsRepeated)
                {
                    try
                    {
                        var lst = targetDesc.Accessor.GetValue(sub);
                        if (lst == null || !(lst is IList))
                        {
                            error.Invoke($"repeated field {targetFqdn} must not be null and must be an IList");
                            continue;
                        }

                        IList c = (IList)lst;
                        if (variableObjectValue is IEnumerable)
                        {
                            foreach (var obj in (variableObjectValue as IEnumerable) !)
                            {
                                c.Add(obj);
                            }
                        }
                        else
                        {
                            c.Add(variableObjectValue);
                        }
                        continue;
                    }
                    catch (Exception ex)
                    {
                        error.Invoke($"failed to add value to repeated {targetFqdn}: {ex.Message}");
                        continue;
                    }
                        
                }

                // The protobuf accessor checks the value against the field type; a mismatch
                // throws, and the error is traced rather than propagated.
                try
                {
                    targetDesc.Accessor.SetValue(sub, variableObjectValue);
                }
                catch (Exception ex)
                {
                    error.Invoke($"failed to assign value to {targetFqdn}: {ex.Message}");
                }
            }

            // The finished message is logged as indented JSON, and this call's trace is flushed.
            _trace.Add($"{typeof(TAnalysis).Name} is generated:\n{Common.ToString(message, true)}");
            _trace.Dump(DumpTraceTConsole);

            return message;
        }

        /// <summary>
        /// Samples may be added in any order; each keeps its time so Process can sort them.
        /// </summary>
        public
        void Add(DateTimeOffset time, TCollection data)
        {
            _dataList.Add((time, data));
        }

        /// <summary>
        /// Runs the analysis over all collected samples in ascending time order.
        /// </summary>
        public
        void Process()
        {
            _dataList.Sort((a, b) => a.time.CompareTo(b.time));

            Int32 i = 0;

            foreach ((DateTimeOffset time, TCollection data) in _dataList)
            {
                i++;
                // The flags are set before the subclass runs, so When.First and When.Last describe
                // the current sample. With a single sample, both are true.
                _condition._isFirst = (i == 1);
                _condition._isLast = (i == _dataList.Count);

                _trace.Add($"--------- {typeof(TCollection).Name} Analysis ---------");
                _trace.Add($"Item Id: {_itemId}, Iteration: {i}, Timestamp: {time}");
                String dataString = JsonConvert.SerializeObject(data);
                // Long JSON is cut to 253 characters plus "...", so a 300-character string prints
                // as 256 characters.
                if (dataString.Length > 256)
                { 
                    dataString = $"{dataString.Substring(0, 253)}...";
                }
                _trace.Add($"Data: {dataString}");
                _trace.Add("");

                // Tracers take their snapshot before the subclass runs and report changes after
                // it. The state is committed last, so the next sample compares against it.
                _traceList.ForEach((FieldTracer tracer) => { tracer.BeforeIteration(); });
                Process(time, data);
                _traceList.ForEach((FieldTracer tracer) => { tracer.AfterIteration(); });
                _condition.PreserveState();
            }

            // FinalProcess runs once after the last sample, and the whole analysis trace is dumped
            // only at this point.
            _trace.Add("--------- Final Process ---------");
            FinalProcess();

            _trace.Dump(DumpTraceTConsole);
        }

        /// <summary>
        /// Called once per sample in ascending time order, with When describing that sample.
        /// </summary>
        public
        abstract void Process(DateTimeOffset time, TCollection data);

        /// <summary>
        /// Called once after every sample has been processed; AnalysisProcessHelper calls
        /// GenerateTarget only after this.
        /// </summary>
        public
        abstract void FinalProcess();

    }
}
