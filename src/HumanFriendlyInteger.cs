using System;
using System.Collections.Generic;

namespace MultiplicationTables
{
    /// <summary>
    /// Spells a number in lowercase English words, for example 21 as "twenty-one" and -3 as
    /// "minus three".
    /// </summary>
    public static class HumanFriendlyInteger
    {
        private static readonly string[] ones = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten",
            "eleven", "twelve", "thirteen", "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen" };
        private static readonly string[] tens = { "", "", "twenty", "thirty", "forty", "fifty", "sixty", "seventy", "eighty", "ninety" };
        private static readonly string[] thousands = { "", " thousand", " million", " billion" };

        public static string ToReadableInteger(int number)
        {
            if (number == 0)
                return ones[0];

            // Read as long, so int.MinValue has a positive value too.
            long value = Math.Abs((long)number);
            var groups = new List<string>();
            for (var i = 0; value > 0; i++, value /= 1000)
            {
                if (value % 1000 > 0)
                {
                    groups.Insert(0, ReadGroup((int)(value % 1000)) + thousands[i]);
                }
            }
            return (number < 0 ? "minus " : "") + string.Join(" ", groups);
        }

        /// <summary>
        /// Spells a number from 1 to 999, for example 105 as "one hundred five".
        /// </summary>
        private static string ReadGroup(int number)
        {
            var words = new List<string>();
            if (number >= 100)
            {
                words.Add(ones[number / 100] + " hundred");
                number %= 100;
            }
            if (number >= 20)
            {
                words.Add(tens[number / 10] + (number % 10 > 0 ? "-" + ones[number % 10] : ""));
            }
            else if (number > 0)
            {
                words.Add(ones[number]);
            }
            return string.Join(" ", words);
        }
    }
}
