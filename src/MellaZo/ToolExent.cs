/*
 * Conversions the game shows and saves with: the saved date (SaveTime, year, month and day) to and
 * from DateTime, dates as the game writes them ("考拉" and the year counted from 1900), numbers with
 * the Chinese units of ten thousand (万, 亿, ...), and the Description of an enum value.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using SaveDataPacket;

namespace MellaZo
{
    public static class ToolExent
    {
        public static DateTime ToDateTime(this SaveTime time)
        {
            return new DateTime(time.Year, time.Month, time.Day);
        }

        public static SaveTime toSaveTime(this DateTime date)
        {
            return new SaveTime() { Year = date.Year, Month = date.Month, Day = date.Day };
        }

        public static SaveTime SaveTimeParse(this DateTime date)
        {
            return toSaveTime(date);
        }

        /// <summary>
        /// 考拉Y年M月D日
        /// </summary>
        public static string ToCnString(this DateTime date)
        {
            return "考拉" + (date.Year - Unit.offsetYear) + "年" + date.Month + "月" + date.Day + "日";
        }

        /// <summary>
        /// format 0: M月D日; 1: 考拉Y年M月D日
        /// </summary>
        public static string ToString(this SaveTime time, int format)
        {
            string str = time.Month + "月" + time.Day + "日";
            if (format == 1)
            {
                str = "考拉" + (time.Year - Unit.offsetYear) + "年" + str;
            }
            return str;
        }

        public static string ToUnitString(this int num, string format = "")
        {
            return ToUnitString((double)num, format);
        }

        public static string ToUnitString(this long num, string format = "")
        {
            return ToUnitString((double)num, format);
        }

        public static string ToUnitString(this float num, string format = "")
        {
            return ToUnitString((double)num, format);
        }

        /// <summary>
        /// From ten thousand on, in the largest unit of Unit.ScaleUnit that keeps the number at one or
        /// more. format is a .NET number format for the number shown; empty means at most two decimals.
        /// </summary>
        public static string ToUnitString(this double num, string format = "")
        {
            if (string.IsNullOrEmpty(format))
            {
                format = "0.##";
            }
            int unit = -1;
            while (Math.Abs(num) >= 10000 && unit < Unit.ScaleUnit.Length - 1)
            {
                num /= 10000;
                unit++;
            }
            return num.ToString(format, CultureInfo.InvariantCulture) + (unit < 0 ? string.Empty : Unit.ScaleUnit[unit]);
        }

        /// <summary>
        /// The value's [Description], else its name.
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute description = field == null ? null : field.GetCustomAttribute<DescriptionAttribute>();
            return description == null ? value.ToString() : description.Description;
        }
    }
}
