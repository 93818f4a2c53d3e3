using System.ComponentModel;
using System.Globalization;
using Newtonsoft.Json;

namespace Torritix.MMF.BraveLix.Server.Converters
{
    /// <summary>
    /// Lets string values bind to enum type T by reusing Newtonsoft's enum parsing, so custom
    /// member names are honoured.
    /// </summary>
    public class CustomEnumConverter<T> : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object? ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Handle null or empty string
            if (string.IsNullOrEmpty(value as string))
                return null;

            // Wrap the value in quotes to form a valid JSON string
            string jsonValue = $"\"{value?.ToString()}\"";

            // Use Newtonsoft.Json to deserialize the value
            return JsonConvert.DeserializeObject<T>(jsonValue);
        }
    }

}
