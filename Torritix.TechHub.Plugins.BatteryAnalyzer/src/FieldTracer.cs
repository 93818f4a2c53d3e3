/*
 * Watches one field of an analysis object around each sample. If the field's declared type is
 * IAnalysisTraceable, it points the object's Trace callback at the shared trace with the field
 * name as prefix and forwards the before and after hooks. For any other field, it snapshots the
 * value before the sample and reports afterwards whether the value stayed the same or changed.
 */
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Linq;
using System.Reflection;

namespace Torritix.TechHub.Plugins
{
    internal class FieldTracer
    {
        private FieldInfo _field;
        private Object _owner;
        private Boolean _isTracerType;
        public Object? _value;
        public IAnalysisTraceable? _tracer;
        private Action<String> _trace;

        /// <summary>
        /// Read failures are traced and treated as null, so one failed read does not stop the
        /// analysis.
        /// </summary>
        private
        object? GetFieldValue()
        {
            try
            {
                return _field.GetValue(_owner);
            }
            catch (Exception ex)
            {
                _trace($"failed to read from field {_field.Name}: {ex.Message}");
                return null;
            }
        }

        public
        void BeforeIteration()
        {
            var value = GetFieldValue();

            if (_isTracerType)
            {
                // The callback is reassigned on every sample, so an object newly placed in the
                // field also gets it.
                _tracer = value as IAnalysisTraceable;
                if (_tracer != null)
                {
                    _tracer.Trace = (String str) => { _trace($"{_field.Name}: {str}"); };
                    _tracer.BeforeAnalysisIteration();
                }
            }
            else
            {
                _value = value;
            }
        }

        public
        void AfterIteration()
        {
            if (_isTracerType)
            {
                _tracer?.AfterAnalysisIteration();
            }
            else
            {
                var newValue = GetFieldValue();
                // The comparison uses Equals, so a field that still holds the same instance of a
                // reference type is reported as unchanged.
                if (Common.Equal(newValue, _value))
                {
                    _trace($"{_field.Name}: value stayed same: {Common.ToString(newValue)}");
                }
                else
                {
                    _trace($"{_field.Name}: value was changed: {Common.ToString(_value)} -> {Common.ToString(newValue)}");
                }
                
            }
        }

        /// <summary>
        /// Reads the field once so that an unreadable field fails here, where ExamineClassFields
        /// catches the exception and traces it. The tracer's kind is chosen by the declared field
        /// type, not by the runtime value.
        /// </summary>
        public FieldTracer(FieldInfo field, Object owner, Action<String> logger)
        {
            try
            {
                field.GetValue(owner);
            }
            catch (Exception ex)
            {
                throw new Exception($"failed to read from field {field.Name}: {ex.Message}");
            }

            _field = field; 
            _owner = owner;
            _trace = logger;
            _isTracerType = field.FieldType.IsAssignableTo(typeof(IAnalysisTraceable));
        }
    }
}
