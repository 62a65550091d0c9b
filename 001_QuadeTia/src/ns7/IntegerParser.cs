using System.Globalization;

namespace ns7
{
    /// <summary>
    /// Reads an integer out of an attribute value.
    /// </summary>
    internal static class IntegerParser
    {
        /// <summary>
        /// The value's text as an integer ("2" gives 2), or null when it is null or not an integer.
        /// </summary>
        public static int? ConvertToInt(object value)
        {
            int result;
            if (value != null && int.TryParse(value.ToString().Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return null;
        }
    }
}
