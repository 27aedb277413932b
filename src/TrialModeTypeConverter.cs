/*
 * Lets XAML set Game.TrialMode from text by parsing the string into a TrialMode value.
 */
using System;
using System.ComponentModel;

namespace MultiplicationTables
{
    public class TrialModeTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType.Equals(typeof(string));
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType.Equals(typeof(string));
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Parsing ignores case, so "time" yields Time; a name outside the enum makes
            // Enum.Parse throw.
            return Enum.Parse(typeof(TrialMode), value.ToString(), true);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Conversion to string is left to the base converter.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
