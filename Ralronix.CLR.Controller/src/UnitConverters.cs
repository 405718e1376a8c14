using System;
using System.ComponentModel;
using System.Globalization;
using Ralronix.CLR.Core;

namespace Ralronix.CLR.Controller
{
    /// <summary>
    /// Shows an angle held in radians in the user's angular units of
    /// <see cref="DisplayFormat.TheInstance"/>, and reads typed text back into radians.
    /// </summary>
    public class AngleConverter : DoubleConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is double)
                return DisplayFormat.TheInstance.FormatAngleToString(DisplayFormat.TheInstance.AngularUnitsToUserUnits((double)value));
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
                return DisplayFormat.TheInstance.UserUnitsToAngularUnits((double)base.ConvertFrom(context, culture, value));
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Shows a length held in meters in the user's linear units of
    /// <see cref="DisplayFormat.TheInstance"/>, and reads typed text back into meters.
    /// </summary>
    public class LinearConverter : DoubleConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is double)
                return DisplayFormat.TheInstance.FormatLinearToString(DisplayFormat.TheInstance.LinearUnitsToUserUnits((double)value));
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
                return DisplayFormat.TheInstance.UserUnitsToLinearUnits((double)base.ConvertFrom(context, culture, value));
            return base.ConvertFrom(context, culture, value);
        }
    }
}
