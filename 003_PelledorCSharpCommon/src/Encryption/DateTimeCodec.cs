/*
 * Turns a nullable DateTime into day.month.year hour:minute:second text and parses that text back,
 * with null and empty text standing for each other. Parts are written without leading zeros, and
 * anything below a second is dropped, so a round trip loses milliseconds.
 */
using System;
using System.Security.Cryptography;

namespace Pelledor.CSharpCommon.Encryption
{
    /// <summary>
    /// This class provides an encode/decode from a date time to a input and vice-versa.
    /// </summary>
    public class DateTimeCodec : Codec<String, Nullable<DateTime>>
    {
        private const String DATE_FORMAT = "{0}.{1}.{2} {3}:{4}:{5}";

        public override string Encode(DateTime? input)
        {
            if (!input.HasValue)
                return String.Empty;

            DateTime date = input.Value;
            return String.Format(DATE_FORMAT, date.Day, date.Month, date.Year, date.Hour, date.Minute, date.Second);
        }

        public override DateTime? Decode(string input)
        {
            if (String.IsNullOrEmpty(input))
                return null;

            // Exactly one space must separate date and time; a second space, or none, gives a
            // length other than 2 and throws.
            string[] date_hour_split = input.Split(' ');
            if(date_hour_split.Length != 2)
                throw new ArgumentException("date time format not valid : " + input);

            string[] digits_date = date_hour_split[0].Split('.');
            string[] digits_hour = date_hour_split[1].Split(':');  
            int[] date = new int[3];
            int[] hour = new int[3];

            if(digits_date.Length != 3 || digits_hour.Length != 3)
                throw new ArgumentException("date time format not valid : " + input);
            
            int convert_date;
            int convert_hours;
            for (int i = 0; i < 3; i++)
            {
                if (!int.TryParse(digits_date[i], out convert_date) || !int.TryParse(digits_hour[i], out convert_hours))
                    throw new ArgumentException("date time format not valid : " + input); 

                date[i] = convert_date;
                hour[i] = convert_hours;
            }

            // Date parts were read as day, month, year, so index 2 is the year; values that parse
            // but are out of range, such as month 13, make the DateTime constructor throw.
            return new DateTime(date[2], date[1], date[0], hour[0], hour[1], hour[2]);
        }
    }

}
