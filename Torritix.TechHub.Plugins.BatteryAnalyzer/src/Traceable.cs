/*
 * Wraps a value so that every assignment is written to the analysis trace and the final value can
 * be exported as a target. Its Trace callback does nothing until a FieldTracer attaches one, and
 * Output exposes the boxed value to GenerateTarget.
 */
using Torritix.TechHub.AnalyticsDatatypes;
using System;

namespace Torritix.TechHub.Plugins
{
    public class Traceable<T> : IAnalysisTraceable, IAnalysisTarget
    {
        T _value;

        public void AfterAnalysisIteration()
        {
        }
        public void BeforeAnalysisIteration()
        {
        }

        public Object? Output
        {
            get { return _value; }
        }

        public T Value 
        {   
            set 
            {
                // Assigning an equal value is still traced, as a set rather than a change.
                if (Common.Equal(_value, value))
                {
                    Trace($"value is set as {Common.ToString(value)}");
                }
                else
                {
                    Trace($"value is changed: {Common.ToString(_value)} -> {Common.ToString(value)}");
                }
                _value = value; 
            } 
            get => _value;
        }

        public
        Action<String> Trace { get; set; } = (String str) => { };

        public Traceable(T defaultValue = default)
        {
            _value = defaultValue;
        }        
    }
}
