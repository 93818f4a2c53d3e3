using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Vogen;

namespace Torritix.ModelManagement.Framework.Middleware
{
    [DebuggerTypeProxy(typeof(JobIdDebugView))]
    [DebuggerDisplay("Underlying type: System.Guid, Value = { _value }")]
    [GeneratedCode("Vogen", "6.0.0.0")]
    [ExcludeFromCodeCoverage]
    [JsonConverter(typeof(JobIdNewtonsoftJsonConverter))]
    public readonly struct JobId : IEquatable<JobId>, IEquatable<System.Guid>, IComparable<JobId>, IComparable, IParsable<JobId>, ISpanParsable<JobId>, IFormattable, ISpanFormattable, IUtf8SpanFormattable
    {
        private readonly bool _isInitialized;

        private readonly global::System.Guid _value;

        private static Validation Validate(global::System.Guid input)
        {
            if (input == default(global::System.Guid))
            {
                return Validation.Invalid("The provided GUID must not be default");
            }
            return Validation.Ok;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerStepThrough]
        public JobId()
        {
            this._isInitialized = false;
            this._value = default(global::System.Guid);
        }

        [DebuggerStepThrough]
        private JobId(global::System.Guid value)
        {
#nullable disable
            this._value = (value);
#nullable restore
            this._isInitialized = true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static JobId From(global::System.Guid value)
        {
            Validation validation = Validate(value);
            if (validation != Validation.Ok)
            {
                ThrowHelper.ThrowWhenValidationFails(validation);
            }
            return new JobId(value);
        }

        // NOTE: The type of 'vo' has to match the main signature!
        public static bool TryFrom([global::System.Diagnostics.CodeAnalysis.NotNullWhen(true)] global::System.Guid value, [MaybeNullWhen(false)] out JobId vo)
        {
            Validation validation = Validate(value);
            if (validation != Validation.Ok)
            {
                vo = default;
                return false;
            }

            vo = new JobId(value);
            return true;
        }

        public static ValueObjectOrError<JobId> TryFrom(global::System.Guid value)
        {
            Validation validation = Validate(value);
            if (validation != Validation.Ok)
            {
                return new ValueObjectOrError<JobId>(validation);
            }

            return new ValueObjectOrError<JobId>(new JobId(value));
        }

        public global::System.Guid Value
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            [DebuggerStepThrough]
            get
            {
                EnsureInitialized();
                return _value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsInitialized() => _isInitialized;

        public static explicit operator JobId(global::System.Guid value) => From(value);

        public static explicit operator global::System.Guid(JobId value) => value.Value;

        public static JobId FromNewGuid()
        {
            return From(Guid.NewGuid());
        }

        private static JobId __Deserialize(global::System.Guid value)
        {
            Validation validation = Validate(value);
            if (validation != Validation.Ok)
            {
                ThrowHelper.ThrowWhenValidationFails(validation);
            }
            return new JobId(value);
        }

        public bool Equals(JobId other)
        {
            if (IsInitialized() == false || other.IsInitialized() == false)
            {
                return false;
            }

            return global::System.Collections.Generic.EqualityComparer<global::System.Guid>.Default.Equals(Value, other.Value);
        }

        public bool Equals(JobId other, global::System.Collections.Generic.IEqualityComparer<JobId> comparer) => comparer.Equals(this, other);

        public bool Equals(global::System.Guid primitive) => Value.Equals(primitive);

        public override bool Equals(object obj)
        {
            if (!(obj is JobId))
            {
                return false;
            }
            return Equals((JobId)obj);
        }

        public static bool operator ==(JobId left, JobId right) => left.Equals(right);

        public static bool operator !=(JobId left, JobId right) => !(left == right);

        public static bool operator ==(JobId left, global::System.Guid right) => left.Value.Equals(right);

        public static bool operator ==(global::System.Guid left, JobId right) => right.Value.Equals(left);

        public static bool operator !=(global::System.Guid left, JobId right) => !(left == right);

        public static bool operator !=(JobId left, global::System.Guid right) => !(left == right);

        public int CompareTo(JobId other)
        {
            return Value.CompareTo(other.Value);
        }

        public int CompareTo(object other)
        {
            if (other is null)
            {
                return 1;
            }
            if (other is JobId)
            {
                var v = (JobId)other;
                return CompareTo(v);
            }
            ThrowHelper.ThrowArgumentException("Cannot compare to object as it is not of type JobId", nameof(other));
            return default;
        }

        public static bool TryParse(ReadOnlySpan<char> input, [NotNullWhen(true)] out JobId result)
        {
            if (Guid.TryParse(input, out Guid __parsed))
            {
                var __validation = Validate(__parsed);
                if (__validation != Validation.Ok)
                {
                    result = default;
                    return false;
                }
                result = new JobId(__parsed);
                return true;
            }
            result = default;
            return false;
        }

        public static bool TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, [NotNullWhen(true)] out JobId result)
        {
            if (Guid.TryParse(s, provider, out Guid __parsed))
            {
                var __validation = Validate(__parsed);
                if (__validation != Validation.Ok)
                {
                    result = default;
                    return false;
                }
                result = new JobId(__parsed);
                return true;
            }
            result = default;
            return false;
        }

        public static bool TryParse(string? input, [NotNullWhen(true)] out JobId result)
        {
            if (Guid.TryParse(input, out Guid __parsed))
            {
                var __validation = Validate(__parsed);
                if (__validation != Validation.Ok)
                {
                    result = default;
                    return false;
                }
                result = new JobId(__parsed);
                return true;
            }
            result = default;
            return false;
        }

        public static bool TryParse(string? s, IFormatProvider? provider, [NotNullWhen(true)] out JobId result)
        {
            if (Guid.TryParse(s, provider, out Guid __parsed))
            {
                var __validation = Validate(__parsed);
                if (__validation != Validation.Ok)
                {
                    result = default;
                    return false;
                }
                result = new JobId(__parsed);
                return true;
            }
            result = default;
            return false;
        }

        public static JobId Parse(ReadOnlySpan<char> input)
        {
            return From(Guid.Parse(input));
        }

        public static JobId Parse(ReadOnlySpan<char> s, IFormatProvider? provider)
        {
            return From(Guid.Parse(s, provider));
        }

        public static JobId Parse(string input)
        {
            return From(Guid.Parse(input));
        }

        public static JobId Parse(string s, IFormatProvider? provider)
        {
            return From(Guid.Parse(s, provider));
        }

        public string ToString([global::System.Diagnostics.CodeAnalysis.StringSyntax("GuidFormat")] string? format, IFormatProvider? provider)
        {
            if (IsInitialized() == false)
            {
                return "[UNINITIALIZED]";
            }
            return Value.ToString(format, provider);
        }

        bool ISpanFormattable.TryFormat(Span<char> destination, out int charsWritten, [StringSyntax(StringSyntaxAttribute.GuidFormat)] ReadOnlySpan<char> format, IFormatProvider? provider)
        {
            charsWritten = 0;

            if (IsInitialized() == false)
            {
                return true;
            }
            return ((ISpanFormattable)Value).TryFormat(destination, out charsWritten, format, provider);
        }

        bool IUtf8SpanFormattable.TryFormat(Span<byte> utf8Destination, out int bytesWritten, [StringSyntax(StringSyntaxAttribute.GuidFormat)] ReadOnlySpan<char> format, IFormatProvider? provider)
        {
            bytesWritten = 0;
            if (IsInitialized() == false)
            {
                return true;
            }

            return ((IUtf8SpanFormattable)Value).TryFormat(utf8Destination, out bytesWritten, format, provider);
        }

        public override int GetHashCode()
        {
            return global::System.Collections.Generic.EqualityComparer<global::System.Guid>.Default.GetHashCode(Value);
        }

        public override string ToString()
        {
            if (IsInitialized() == false)
            {
                return "[UNINITIALIZED]";
            }
            // toString can be used by the debugger, so don't throw here.
            return Value.ToString() ?? "";
        }

        public string ToString(
        [global::System.Diagnostics.CodeAnalysis.StringSyntax("GuidFormat")] string? format)
        {
            if (IsInitialized() == false)
            {
                return "[UNINITIALIZED]";
            }
            // toString can be used by the debugger, so don't throw here.
            return Value.ToString(format) ?? "";
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void EnsureInitialized()
        {
            if (!IsInitialized())
            {
                ThrowHelper.ThrowWhenNotInitialized();
            }
        }

        private class JobIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(JobId);
            }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = (JobId)value;
#nullable disable
                serializer.Serialize(writer, id.Value);
#nullable restore
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var guid = serializer.Deserialize<Guid?>(reader);

                if (guid is null)
                {
                    return null;
                }

                return __Deserialize(guid.Value);
            }
        }

        internal sealed class JobIdDebugView
        {
#pragma warning disable RCS1044 // Remove unnecessary suppression.
#pragma warning disable IDE0051 // Remove unused private members
            private JobIdDebugView(JobId t) { _t = t; }
#pragma warning restore IDE0051 // Remove unused private members
#pragma warning restore RCS1044 // Remove unnecessary suppression.

            private readonly JobId _t;

            public bool IsInitialized => _t.IsInitialized();

            public string UnderlyingType => "System.Guid";

            public string Value
            {
                get
                {
                    return !_t.IsInitialized()
                        ? "[not initialized]"
#nullable disable // This condition should never happen as we have an invariant that stops this
                        : _t._value.ToString();
#nullable restore
                }
            }

            public string Conversions => "NewtonsoftJson";
        }

        private static class ThrowHelper
        {
            [DoesNotReturn]
            internal static void ThrowInvalidOperationException(string message)
            {
                throw new InvalidOperationException(message);
            }

            [DoesNotReturn]
            internal static void ThrowArgumentException(string message, string arg)
            {
                throw new ArgumentException(message, arg);
            }

            [DoesNotReturn]
            internal static void ThrowWhenCreatedWithNull()
            {
                throw new ValueObjectValidationException("Cannot create a value object with null.");
            }

            [DoesNotReturn]
            internal static void ThrowWhenNotInitialized()
            {
                throw new ValueObjectValidationException("Use of uninitialized Value Object.");
            }

            [DoesNotReturn]
            internal static void ThrowWhenNotInitialized(StackTrace stackTrace)
            {
                throw new ValueObjectValidationException("Use of uninitialized Value Object at: " + stackTrace?.ToString());
            }

            [DoesNotReturn]
            internal static void ThrowWhenValidationFails(Validation validation)
            {
                var exceptionToThrow = new ValueObjectValidationException(validation.ErrorMessage);
                if (validation.Data != null)
                {
#nullable disable
                    foreach (var kvp in validation.Data)
                    {
                        exceptionToThrow.Data[kvp.Key] = kvp.Value;
                    }
#nullable restore
                }
                throw exceptionToThrow;
            }
        }
    }
}
