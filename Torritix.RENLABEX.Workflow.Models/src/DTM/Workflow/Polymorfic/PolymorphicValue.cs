/*
 * Holds either a member of enum TEnum or a plain TValue, and records which one through
 * ValueSource. Instances come from the constructors, the implicit conversions or a JSON token; for
 * a token, a string naming an enum member wins over value parsing. RegisterEnumValue maps enum
 * members to values on a single instance, and Value, AsValueOrDefault, equality, hashing and
 * WriteJson then see the mapped value, so mappings must be registered before those are read.
 * WriteJson writes dates and time spans in the same fixed formats that the token constructor
 * reads.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

using IoJsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace Torritix.DTM.Workflow.Polymorfic
{
	[Serializable]
	internal class PolymorphicValue<TEnum, TValue> : IPolymorphicValue
		where TEnum : struct, Enum
	{
		/// <summary>
		/// K appends the offset, or Z for UTC values, so RoundtripKind can restore the kind when
		/// reading.
		/// </summary>
		private const string DateTimeFormat = "yyyy-MM-dd HH:mm:ssK";
		private const string TimeSpanFormat = "c";

		private readonly JsonSerializer _defaultSerializer;
		private readonly StringEnumConverter _enumStringConverter = new StringEnumConverter();
		/// <summary>
		/// Empty until RegisterEnumValue fills it; members without an entry resolve to themselves.
		/// </summary>
		private readonly Dictionary<TEnum, TValue> _enumMappings = new Dictionary<TEnum, TValue>();
		private readonly ValueSource _source;
		private readonly TEnum? _enumStored;
		private readonly TValue? _valueStored;

		public bool IsEnum => _source == ValueSource.Enum;
		public bool IsValue => _source == ValueSource.Value;

		/// <summary>
		/// For an enum source this yields the mapped TValue if one is registered and non-null,
		/// otherwise the boxed enum member, so the runtime type of Value varies.
		/// </summary>
		public object? Value
			=> (_source) switch
			{
				ValueSource.Enum => _enumStored != null && _enumMappings.TryGetValue(_enumStored.Value, out var mapped) && mapped != null ? mapped : _enumStored,
				ValueSource.Value => _valueStored,
				_ => default(TValue?)
			};

		[SuppressMessage("Style", "IDE0290:Use primary constructor", Justification = "<Pending>")]
		private PolymorphicValue(IoJsonSerializer? serializer)
		{
			_defaultSerializer = serializer ?? IoJsonSerializer.CreateDefault();
			if (Nullable.GetUnderlyingType(typeof(TEnum)) != null)
			{
				throw new InvalidOperationException($"TEnum '{typeof(TEnum)}' cannot be nullable.");
			}
		}

		/// <summary>
		/// Leaves _source at Unknown, so IsEnum and IsValue are both false and Value is default.
		/// </summary>
		public PolymorphicValue()
			: this(IoJsonSerializer.CreateDefault())
		{}

		public PolymorphicValue(TEnum enumValue)
			: this()
		{
			_enumStored = enumValue;
			_source = ValueSource.Enum;
		}

		public PolymorphicValue(TValue? value)
			: this()
		{
			_valueStored = value;
			_source = ValueSource.Value;
		}

		public PolymorphicValue(JToken token)
			: this(serializer: null, token)
		{}

		public PolymorphicValue(IoJsonSerializer? serializer, JToken token)
			: this(serializer)
		{
			// A JSON null counts as a value source holding default.
			if (token.Type == JTokenType.Null)
			{
				_valueStored = default;
				_source = ValueSource.Value;
				return;
			}

			if (token.Type == JTokenType.String)
			{
				var str = token.ToString();
				// Matching is case-insensitive and Enum.TryParse also takes numeric strings, so
				// with TValue int the JSON string "5" becomes enum member 5, not the value 5.
				if (Enum.TryParse<TEnum>(str, ignoreCase: true, out var parsedEnum))
				{
					_enumStored = parsedEnum;
					_source = ValueSource.Enum;
					return;
				}

				// Only these three types get format parsing; a string that fails its format falls
				// through to ToObject below.
				if (typeof(TValue) == typeof(DateTime))
				{
					if (DateTime.TryParseExact(str, DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var dt))
					{
						_valueStored = (TValue)(object)dt;
						_source = ValueSource.Value;
						return;
					}
				}
				else if (typeof(TValue) == typeof(DateTimeOffset))
				{
					if (DateTimeOffset.TryParseExact(str, DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var dto))
					{
						_valueStored = (TValue)(object)dto;
						_source = ValueSource.Value;
						return;
					}
				}
				else if (typeof(TValue) == typeof(TimeSpan))
				{
					if (TimeSpan.TryParseExact(str, TimeSpanFormat, CultureInfo.InvariantCulture, out var ts))
					{
						_valueStored = (TValue)(object)ts;
						_source = ValueSource.Value;
						return;
					}
				}

				_valueStored = token.ToObject<TValue>();
				_source = ValueSource.Value;
				return;
			}

			// Numbers, booleans, objects and arrays are converted with the given serializer or a
			// default one.
			_valueStored = token.ToObject<TValue>(_defaultSerializer);
			_source = ValueSource.Value;
		}

		/// <summary>
		/// A null value is ignored, leaving any earlier mapping in place; a repeated member
		/// overwrites its mapping.
		/// </summary>
		public void RegisterEnumValue(TEnum enumValue, TValue? value)
		{
			if (value == null)
			{
				return;
			}

			_enumMappings[enumValue] = value;
		}


		public TEnum AsEnum()
		{
			var enumValue = AsEnumOrNull();
			if (!enumValue.HasValue)
			{
				throw new InvalidCastException("This polymorphic value was not set from an enum.");
			}

			return enumValue.GetValueOrDefault();
		}

		/// <summary>
		/// Null for value-sourced and Unknown instances; a mapping never turns a value back into an
		/// enum.
		/// </summary>
		public TEnum? AsEnumOrNull() => IsEnum && _enumStored != null ? _enumStored : default(TEnum?);

		public TValue AsValue(bool validatePropertyAssignment = true)
		{
			var value = AsValueOrDefault(validatePropertyAssignment);
			// Throws for an option with no mapping or with validatePropertyAssignment false, and for a stored
			// null.
			if (value == null)
			{
				throw new InvalidCastException("This polymorphic value was not set from a value.");
			}

			return value;
		}

		/// <summary>
		/// A stored value is returned as is; an enum source yields its mapped value only when
		/// validatePropertyAssignment is true. Example: member A mapped to 10 gives 10, or default
		/// with false.
		/// </summary>
		public TValue? AsValueOrDefault(bool validatePropertyAssignment = true)
			=> (IsValue) switch
			{
				true => _valueStored,
				false when validatePropertyAssignment && IsEnum && _enumStored != null && _enumMappings.TryGetValue(_enumStored.Value, out var mapped) => mapped,
				_ => default(TValue?)
			};

		public override bool Equals(object? obj)
		{
			if (obj == null)
			{
				return Value == null;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			// A bare TEnum is compared with the stored member, ignoring mappings, and a bare
			// TValue with the stored value; anything else is compared with the resolved Value.
			return obj switch
			{
				PolymorphicValue<TEnum, TValue> other => Equals(other),
				TEnum enumValue when IsEnum => EqualityComparer<TEnum?>.Default.Equals(_enumStored!.Value, enumValue),
				TValue value when IsValue => EqualityComparer<TValue?>.Default.Equals(_valueStored, value),
				_ => Value?.Equals(obj) ?? false
			};
		}

		/// <summary>
		/// Compares resolved Values, so member A mapped to 10 equals an instance built from 10; two
		/// distinct instances with null Value are unequal.
		/// </summary>
		public bool Equals(PolymorphicValue<TEnum, TValue>? other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return Value?.Equals(other.Value) ?? false;
		}

		/// <summary>
		/// Hashes the resolved Value for an enum source, matching Equals, which treats a mapped
		/// enum and its value as equal.
		/// </summary>
		public override int GetHashCode()
		{
			if (IsEnum && _enumStored != null)
			{
				return Value!.GetHashCode();
			}

			if (IsValue && _valueStored != null)
			{
				return _valueStored.GetHashCode();
			}

			return 0;
		}

		/// <summary>
		/// Writes the resolved Value, so a mapped enum is written as its value and an unmapped one
		/// as its name.
		/// </summary>
		public void WriteJson(JsonWriter writer, IoJsonSerializer serializer)
		{
			if (Value == null)
			{
				writer.WriteNull();
				return;
			}

			switch (Value)
			{
				case DateTime dt:
					writer.WriteValue(dt.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
					break;
				case DateTimeOffset dto:
					writer.WriteValue(dto.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
					break;
				case TimeSpan ts:
					writer.WriteValue(ts.ToString(TimeSpanFormat, CultureInfo.InvariantCulture));
					break;
				case Enum enumValue:
					_enumStringConverter.WriteJson(writer, enumValue, serializer);
					break;
				default:
					serializer.Serialize(writer, Value);
					break;
			}
		}

		/// <summary>
		/// Throws InvalidCastException unless the instance came from an enum.
		/// </summary>
		public static explicit operator TEnum(PolymorphicValue<TEnum, TValue> polymorphic)
			=> polymorphic.AsEnum();

		public static explicit operator TEnum?(PolymorphicValue<TEnum, TValue> polymorphic)
			=> polymorphic.AsEnumOrNull();

		public static explicit operator TValue?(PolymorphicValue<TEnum, TValue> polymorphic)
			=> polymorphic.AsValueOrDefault();

		public static implicit operator PolymorphicValue<TEnum, TValue>(TEnum enumValue)
			=> new PolymorphicValue<TEnum, TValue>(enumValue);

		public static implicit operator PolymorphicValue<TEnum, TValue>(TValue value)
			=> new PolymorphicValue<TEnum, TValue>(value);

		public static bool operator ==(PolymorphicValue<TEnum, TValue> left, object? right)
			=> (left is null && right is null) || (left is not null && left.Equals(right));

		public static bool operator !=(PolymorphicValue<TEnum, TValue> left, object? right)
			=> !(left == right);

		/// <summary>
		/// True only for an enum-sourced instance holding that member; a null left gives false.
		/// </summary>
		public static bool operator ==(PolymorphicValue<TEnum, TValue> left, TEnum right)
			=> left is not null && left.Equals(right);

		public static bool operator !=(PolymorphicValue<TEnum, TValue> left, TEnum right)
			=> !(left == right);

		public static bool operator ==(PolymorphicValue<TEnum, TValue> left, TValue right)
			=> (left is null && right is null) || (left is not null && left.Equals(right));

		public static bool operator !=(PolymorphicValue<TEnum, TValue> left, TValue right)
			=> !(left == right);

		private enum ValueSource
		{
			Unknown,
			Enum,
			Value
		}
	}
}
