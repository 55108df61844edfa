/*
 * Reads numbers from config text: invariant culture, 0 for empty or unreadable text, and an int
 * read from decimal text drops the fraction.
 */
using System.Globalization;

namespace MellaZo
{
    public static class MyConvert
    {
        public static int StringToInt(this string str)
        {
            int i;
            if (int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
            {
                return i;
            }
            double d;
            if (double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return (int)d;
            }
            return 0;
        }

        public static float StringToFloat(string str)
        {
            float f;
            if (float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
            {
                return f;
            }
            return 0;
        }
    }
}
