using System;
using System.Globalization;

namespace TELVEVIO.InfoPlatform.Core.Conversion
{
    /// <summary>
    /// Converts values to the types that properties keep them in. Text is read with the invariant
    /// culture.
    /// </summary>
    public static class ValueConverter
    {
        /// <summary>
        /// The trimmed text, or null for null, empty or white space.
        /// </summary>
        public static string TrimAndEnsureNonEmptyOrNull(this string value)
        {
            return string.IsNullOrWhiteSpace(value) ? null : value.Trim();
        }

        internal static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (value is string text && type == typeof(TimeSpan))
            {
                return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            }
            if (value is string dateText && type == typeof(DateTime))
            {
                return DateTime.Parse(dateText, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
