/*
 * Holds the shared unit and precision settings that convert internal values (meters, radians, a
 * pressure base where millibar has factor 1, and Celsius) into display units and format them as
 * text. Linear, angular and pressure units are stored only as numeric factors. The LinearUnits,
 * AngularUnits and PressureUnits enum properties are derived from those factors by tolerance
 * matching, and setting an enum writes the matching factor. Setters that change a value raise
 * DisplayFormatChanged through FireEvent with an action code; a handler that throws is
 * unsubscribed. The CoordinateSystem setter raises no event. Point and vector conversions also
 * apply the optional CoordinateSystem transform.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using Ralronix.CLR.MathLibCS;

namespace Ralronix.CLR.Core
{
    /// <summary>
    /// Carries which setting changed to DisplayFormatChanged handlers.
    /// </summary>
    public class DisplayFormatChangedEventArgs : EventArgs
    {
        private DisplayFormatChangedAction _action;
        public DisplayFormatChangedEventArgs(DisplayFormatChangedAction action)
        {
            _action = action;
        }

        public DisplayFormatChangedAction Action
        {
            get{return _action;}
            set{_action=value;}
        }
    }

    /// <summary>
    /// Sealed settings holder; TheInstance is a shared copy, but the public constructor also lets
    /// callers create separate instances.
    /// </summary>
    public sealed class DisplayFormat
    {
        /// <summary>
        /// Raised by FireEvent after a setting really changes; handlers that throw are removed.
        /// </summary>
        public event EventHandler<DisplayFormatChangedEventArgs> DisplayFormatChanged;
        /// <summary>
        /// Factors that multiply a base pressure value into each unit. Example: 1013.25 × 0.75006 ≈
        /// 760 mmHg.
        /// </summary>
        public static readonly double CONVERSION_MBAR = 1;
        public static readonly double CONVERSION_MMHG = 0.75006;
        public static readonly double CONVERSION_INHG = 0.02953;
        public static readonly double CONVERSION_PA = 100;

        /// <summary>
        /// Factors that multiply meters into each unit. Example: 0.0254 m × 39.37007874 ≈ 1 in.
        /// </summary>
        public static readonly double CONVERSION_METERS = 1;
        public static readonly double CONVERSION_CENTIMETERS = 100;
        public static readonly double CONVERSION_MILLIMETERS = 1000;
        public static readonly double CONVERSION_MICRONS = 1e6;
        public static readonly double CONVERSION_FEET = 3.280839895;
        public static readonly double CONVERSION_INCHES = 39.37007874;
        public static readonly double CONVERSION_YARDS = 1.093613298;

        /// <summary>
        /// Factors that multiply radians into each unit; the arcseconds factor is 3600 × the
        /// degrees factor, about 206264.8.
        /// </summary>
        public static readonly double CONVERSION_RADIANS = 1;
        public static readonly double CONVERSION_DEGREES = 57.29577951308232;
        public static readonly double CONVERSION_MICRORADIANS = 1e6;
        public static readonly double CONVERSION_ARCSECONDS = 60 * 60 * CONVERSION_DEGREES;

        /// <summary>
        /// One decimal place for the trailing minutes or seconds in AngleToDMString and
        /// AngleToDMSString.
        /// </summary>
        public static readonly string DMS_DECIMAL_FORMAT_STRING = "F1";

        // Display format instance
        public static readonly DisplayFormat TheInstance = new DisplayFormat();

        // Linear constants
        private double _conversionFromLinearToUserUnits = 1;

        // Angular constants
        private double _conversionFromAngularToUserUnits = 1;

        // Pressure constants
        private double _conversionFromPressureToUserUnits = 1;

        // Temperature constants
        private TemperatureUnits _tempUnits = TemperatureUnits.Celsius;

        // Display precision
        private int _linearPrecision = 4;
        /// <summary>
        /// These defaults equal what Reset restores, so a new instance and a reset one format
        /// values the same way.
        /// </summary>
        private int _angularPrecision = 6;
        private int _vectorPrecision = 6;
        private int _temperaturePrecision = 2;
        private int _pressurePrecision = 1;

        // Custom units suffix
        private String _strCustomLinearUnitsSuffix = "";
        /// <summary>
        /// Returned by the suffix getters only when the current factor matches none of the named
        /// units.
        /// </summary>
        private String _strCustomAngularUnitsSuffix = "";

        // AsiTransformationMatrix to used when displaying coordinates
        private AsiTransformationMatrix _activeTransform = new AsiTransformationMatrix();


        /// <summary>
        /// Field initializers set every default, so nothing is needed here.
        /// </summary>
        public DisplayFormat()
        {
        }

        // Helper to compare doubles
        private bool ApproxEq(double r1, double r2)
        { return (Math.Abs(r1 - r2) < .000001); } // 1/1000 of a thousandth



        /// <summary>
        /// Derives the unit from the stored linear factor and sets the factor from a unit.
        /// </summary>
        [Category("Linear")]
        [Description("Current linear units")]
        public LinearUnits LinearUnits
        {
            get
            {
                // ApproxEq uses an absolute tolerance of 1e-6 and the first match wins; a factor
                // of 1000.0000004 still reads as Millimeters.
                if (ApproxEq(LinearConversionToUserUnits, CONVERSION_METERS))
                {
                    return LinearUnits.Meters;
                }
                if (ApproxEq(LinearConversionToUserUnits, CONVERSION_CENTIMETERS))
                {
                    return LinearUnits.Centimeters;
                }
                if (ApproxEq(LinearConversionToUserUnits, CONVERSION_MILLIMETERS))
                {
                    return LinearUnits.Millimeters;
                }
                if (ApproxEq(LinearConversionToUserUnits, CONVERSION_MICRONS))
                {
                    return LinearUnits.Microns;
                }
                if (ApproxEq(LinearConversionToUserUnits, CONVERSION_FEET))
                {
                    return LinearUnits.Feet;
                }
                if (ApproxEq(LinearConversionToUserUnits, CONVERSION_INCHES))
                {
                    return LinearUnits.Inches;
                }
                if (ApproxEq(LinearConversionToUserUnits, CONVERSION_YARDS))
                {
                    return LinearUnits.Yards;
                }
                return LinearUnits.Custom;

            }
            set
            {
                // Skips work when the requested unit already matches; the factor setter also
                // ignores unchanged values, so no duplicate event fires.
                if (value == LinearUnits) return;

                switch (value)
                {
                    case LinearUnits.Meters:
                        LinearConversionToUserUnits = CONVERSION_METERS;
                        break;
                    case LinearUnits.Centimeters:
                        LinearConversionToUserUnits = CONVERSION_CENTIMETERS;
                        break;
                    case LinearUnits.Millimeters:
                        LinearConversionToUserUnits = CONVERSION_MILLIMETERS;
                        break;
                    case LinearUnits.Microns:
                        LinearConversionToUserUnits = CONVERSION_MICRONS;
                        break;
                    case LinearUnits.Feet:
                        LinearConversionToUserUnits = CONVERSION_FEET;
                        break;
                    case LinearUnits.Inches:
                        LinearConversionToUserUnits = CONVERSION_INCHES;
                        break;
                    case LinearUnits.Yards:
                        LinearConversionToUserUnits = CONVERSION_YARDS;
                        break;
                    // Custom, or any other value, leaves the factor and unit unchanged with no
                    // event. Assign LinearConversionToUserUnits directly to use a custom factor.
                    default:
                        break;

                }
            }

        }

        /// <summary>
        /// Same pattern as LinearUnits, applied to the angular factor.
        /// </summary>
        [Category("Angular")]
        [Description("Current angular units")]
        public AngularUnits AngularUnits
        {
            get
            {
                if (ApproxEq(AngularConversionToUserUnits, CONVERSION_RADIANS))
                {
                    return AngularUnits.Radians;
                }
                if (ApproxEq(AngularConversionToUserUnits, CONVERSION_DEGREES))
                {
                    return AngularUnits.Degrees;
                }
                if (ApproxEq(AngularConversionToUserUnits, CONVERSION_ARCSECONDS))
                {
                    return AngularUnits.ArcSeconds;
                }
                if (ApproxEq(AngularConversionToUserUnits, CONVERSION_MICRORADIANS))
                {
                    return AngularUnits.Microradians;
                }

                // Reached when the factor matches no named unit within 1e-6.
                return AngularUnits.Custom;
            }
            set
            {
                if (value == AngularUnits) return;

                switch (value)
                {
                    case AngularUnits.Radians:
                        AngularConversionToUserUnits = CONVERSION_METERS;
                        break;
                    case AngularUnits.Degrees:
                        AngularConversionToUserUnits = CONVERSION_DEGREES;
                        break;
                    case AngularUnits.Microradians:
                        AngularConversionToUserUnits = CONVERSION_MICRORADIANS;
                        break;
                    case AngularUnits.ArcSeconds:
                        AngularConversionToUserUnits = CONVERSION_ARCSECONDS;
                        break;
                    default:
                        break;
                }
            }

        }

        /// <summary>
        /// Same pattern as LinearUnits, applied to the pressure factor.
        /// </summary>
        [Category("Pressure")]
        [Description("Current pressure units")]
        public PressureUnits PressureUnits
        {
            get
            {
                // MmHg is tested first, but the four constants are far apart, so order only
                // decides ties that cannot occur.
                if (ApproxEq(PressureConversionToUserUnits, CONVERSION_MMHG))
                {
                    return PressureUnits.MmHg;
                }
                if (ApproxEq(PressureConversionToUserUnits, CONVERSION_INHG))
                {
                    return PressureUnits.InHg;
                }
                if (ApproxEq(PressureConversionToUserUnits, CONVERSION_MBAR))
                {
                    return PressureUnits.Mbar;
                }
                if (ApproxEq(PressureConversionToUserUnits, CONVERSION_PA))
                {
                    return PressureUnits.Pa;
                }

                return PressureUnits.Custom;
            }
            set
            {
                if (value == PressureUnits) return;

                switch (value)
                {
                    case PressureUnits.MmHg:
                        PressureConversionToUserUnits = CONVERSION_MMHG;
                        break;
                    case PressureUnits.InHg:
                        PressureConversionToUserUnits = CONVERSION_INHG;
                        break;
                    case PressureUnits.Mbar:
                        PressureConversionToUserUnits = CONVERSION_MBAR;
                        break;
                    case PressureUnits.Pa:
                        PressureConversionToUserUnits = CONVERSION_PA;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Factor applied to meter values by the linear and point conversions.
        /// </summary>
        [Category("Linear")]
        [Description("Scaling factor from meters to the current linear units (i.e. millimeters = 1000)")]
        public double LinearConversionToUserUnits
        {
            get
            {
                return _conversionFromLinearToUserUnits;
            }
            set
            {
                // Zero is rejected and the field is set only here, so the divisions in
                // UserUnitsToLinearUnits and UserUnitsToPointUnits never divide by zero. Negative
                // values are accepted.
                if (value != _conversionFromLinearToUserUnits && value != 0)
                {
                    _conversionFromLinearToUserUnits = value;
                    FireEvent(DisplayFormatChangedAction.LinearConversionChanged);
                }
            }
        }

        /// <summary>
        /// Optional display transform applied by the point and vector conversions; null turns it
        /// off.
        /// </summary>
        [Browsable(false)]
        public AsiTransformationMatrix CoordinateSystem
        {
            get { return _activeTransform; }
            // Stores the reference as given and raises no DisplayFormatChanged event, so listeners
            // are not told about a new transform.
            set { 
                _activeTransform = value;
            }
        }

        /// <summary>
        /// Converts from units of meters to user units
        /// </summary>
        /// <param name="point">Point in meter units</param>
        /// <returns>Point with X, Y, and Z in current display unit</returns>
        public AsiPoint3D PointUnitsToUserUnits(AsiPoint3D point)
        {
            // The point is first taken from the base frame into the display frame by the inverse
            // transform, then scaled.
            AsiPoint3D origPoint = (null != CoordinateSystem) ? CoordinateSystem.InverseMultiply(point) : point;

            // Example: with no transform and millimeters, (0.001, 0.002, 0) becomes (1, 2, 0).
            origPoint.X *= _conversionFromLinearToUserUnits;
            origPoint.Y *= _conversionFromLinearToUserUnits;
            origPoint.Z *= _conversionFromLinearToUserUnits;

            return origPoint;
        }

        /// <summary>
        /// Converts from user units to units of meters
        /// </summary>
        /// <param name="userUnit">Point with coordinates in current user units</param>
        /// <returns>Point with X, Y, and Z coordinates in meter units</returns>
        public AsiPoint3D UserUnitsToPointUnits(AsiPoint3D userUnit)
        {
            // Reverses PointUnitsToUserUnits in the opposite order: unscale first, then apply the
            // forward transform.
            AsiPoint3D origPoint = userUnit / _conversionFromLinearToUserUnits;
            return (null != CoordinateSystem) ? CoordinateSystem.Multiply(origPoint) : origPoint;
        }

        /// <summary>
        /// Vectors get no unit scaling. The transpose of Matrix stands in for its inverse, which is
        /// exact when Matrix is a pure rotation.
        /// </summary>
        public AsiVector3D VectorUnitsToUserUnits(AsiVector3D vector)
        {
            return (null != CoordinateSystem) ? CoordinateSystem.Matrix.Transpose().Multiply(vector) : vector;
        }

        /// <summary>
        /// Converts a vector from the display coordinate system back to the base coordinate system
        /// </summary>
        /// <param name="userUnit">Vector in the display coordinate system</param>
        /// <returns>Vector in the base coordinate system</returns>
        public AsiVector3D UserUnitsToVectorUnits(AsiVector3D userUnit)
        {
            // Forward direction of VectorUnitsToUserUnits, using Matrix itself.
            return (null != CoordinateSystem) ? CoordinateSystem.Matrix.Multiply(userUnit) : userUnit;
        }

        /// <summary>
        /// Factor applied to radian values by the angular conversions; zero and unchanged values
        /// are ignored, as for the linear factor.
        /// </summary>
        [Category("Angular")]
        [Description("Scaling factor from radians to the current angular units (i.e. degrees = 57.2957...)")]
        public double AngularConversionToUserUnits
        {
            get
            {
                return _conversionFromAngularToUserUnits;
            }
            set
            {
                if (value != _conversionFromAngularToUserUnits && value != 0)
                {
                    _conversionFromAngularToUserUnits = value;
                    FireEvent(DisplayFormatChangedAction.AngularConversionChanged);
                }
            }
        }

        /// <summary>
        /// Temperature is kept as an enum, not a factor, because its conversions need an offset as
        /// well as a scale.
        /// </summary>
        [Category("Temperature/Pressure")]
        [Description("Current temperature units")]
        public TemperatureUnits TemperatureUnits
        {
            get
            {
                return _tempUnits;
            }
            set
            {
                if (_tempUnits != value)
                {
                    _tempUnits = value;
                    FireEvent(DisplayFormatChangedAction.TemperatureUnitsChanged);
                }
            }
        }

        /// <summary>
        /// Factor used by the pressure conversions; zero and unchanged values are ignored, so
        /// UserUnitsToPressureUnits never divides by zero.
        /// </summary>
        [Category("Temperature/Pressure")]
        [Description("Current pressure scaling factor from mmHg to current pressure units")]
        public double PressureConversionToUserUnits
        {
            get
            {
                return _conversionFromPressureToUserUnits;
            }
            set
            {
                if (value != _conversionFromPressureToUserUnits && value != 0)
                {
                    _conversionFromPressureToUserUnits = value;
                    FireEvent(DisplayFormatChangedAction.PressureConversionChanged);
                }
            }
        }

        /// <summary>
        /// Number of digits after the decimal point in the "F" format string built by
        /// FormatLinearToString.
        /// </summary>
        [Category("Linear")]
        [Description("Number of decimal places to show for linear values")]
        public int LinearPrecision
        {
            get
            {
                return _linearPrecision;
            }
            set
            {
                if (_linearPrecision != value)
                {
                    _linearPrecision = value;
                    FireEvent(DisplayFormatChangedAction.LinearPrecisionChanged);
                }
            }
        }

        [Category("Angular")]
        [Description("Number of decimal places to show for angular values")]
        public int AngularPrecision
        {
            get
            {
                return _angularPrecision;
            }
            set
            {
                if (_angularPrecision != value)
                {
                    _angularPrecision = value;
                    FireEvent(DisplayFormatChangedAction.AngularPrecisionChanged);
                }
            }
        }

        [Category("Linear")]
        [Description("Number of decimal places to show for vector values")]
        public int VectorPrecision
        {
            get
            {
                return _vectorPrecision;
            }
            set
            {
                if (_vectorPrecision != value)
                {
                    _vectorPrecision = value;
                    FireEvent(DisplayFormatChangedAction.VectorPrecisionChanged);
                }
            }
        }

        [Category("Temperature/Pressure")]
        [Description("Number of decimal places to show for temperature values")]
        public int TemperaturePrecision
        {
            get
            {
                return _temperaturePrecision;
            }
            set
            {
                if (_temperaturePrecision != value)
                {
                    _temperaturePrecision = value;
                    FireEvent(DisplayFormatChangedAction.TemperaturePrecisionChanged);
                }
            }
        }

        [Category("Temperature/Pressure")]
        [Description("Number of decimal places to show for pressure values")]
        public int PressurePrecision
        {
            get
            {
                return _pressurePrecision;
            }
            set
            {
                if (_pressurePrecision != value)
                {
                    _pressurePrecision = value;
                    FireEvent(DisplayFormatChangedAction.PressurePrecisionChanged);
                }
            }
        }

        // Unit conversion methods
        public double LinearUnitsToUserUnits(double linear)
        {
            // Multiplies by the factor; UserUnitsToLinearUnits divides by it, so each method
            // undoes the other.
            return (linear * _conversionFromLinearToUserUnits);
        }

        public double UserUnitsToLinearUnits(double userUnit)
        {
            return (userUnit / _conversionFromLinearToUserUnits);
        }

        public double AngularUnitsToUserUnits(double angular)
        {
            return (angular * _conversionFromAngularToUserUnits);
        }

        public double UserUnitsToAngularUnits(double userUnit)
        {
            return (userUnit / _conversionFromAngularToUserUnits);
        }

        /// <summary>
        /// Converts from Celsius. Example: 100 gives 212 in Fahrenheit and 373.15 in Kelvin;
        /// Celsius and any unlisted value pass through unchanged.
        /// </summary>
        public double TemperatureUnitsToUserUnits(double temperature)
        {
            switch (_tempUnits)
            {                
                case TemperatureUnits.Fahrenheit :
                    return (temperature * 9.0 / 5.0 + 32);
                case TemperatureUnits.Kelvin :
                    return (temperature + 273.15);
                case TemperatureUnits.Celsius :
                default :
                    return temperature;
            }
        }

        /// <summary>
        /// Inverse of TemperatureUnitsToUserUnits. Example: 212 °F gives 100.
        /// </summary>
        public double UserUnitsToTemperatureUnits(double userUnit)
        {
            switch (_tempUnits)
            {
                case TemperatureUnits.Fahrenheit:
                    return ((userUnit - 32) * 5 / 9);
                case TemperatureUnits.Kelvin:
                    return (userUnit - 273.15);
                case TemperatureUnits.Celsius:
                default:
                    return userUnit;
            }
        }

        /// <summary>
        /// Scales a base pressure by the factor; UserUnitsToPressureUnits divides it back.
        /// </summary>
        public double PressureUnitsToUserUnits(double userUnit)
        {
            return (userUnit * _conversionFromPressureToUserUnits);
        }

        public double UserUnitsToPressureUnits(double userUnit)
        {
            return (userUnit / _conversionFromPressureToUserUnits);
        }

        /// <summary>
        /// Formats as degrees with decimal minutes. It always converts with Math.PI and ignores the
        /// angular factor setting.
        /// </summary>
        public String AngleToDMString(double radians)
        {
            String strRet = "";
            // The sign is taken off first so that the int cast truncates the magnitude. Example:
            // -10.5° gives "-10° 30.0'".
            double angleDegrees = radians * 180.0 / Math.PI;
            if (angleDegrees < 0)
            {
                angleDegrees = -angleDegrees;
                strRet += "-";
            }

            // The int cast drops the fraction, and the remainder times 60 gives the minutes.
            int iDegrees = (int)angleDegrees;
            double dMinutes = (angleDegrees - iDegrees) * 60;


            strRet += iDegrees + "° ";
            strRet += dMinutes.ToString(DMS_DECIMAL_FORMAT_STRING) + "'";

            return strRet;
        }

        /// <summary>
        /// Like AngleToDMString, but splits the minutes again into whole minutes and decimal
        /// seconds.
        /// </summary>
        public String AngleToDMSString(double radians)
        {
            String strRet = "";
            double angleDegrees = radians * 180.0 / Math.PI;
            if (angleDegrees < 0)
            {
                angleDegrees = -angleDegrees;
                strRet += "-";
            }

            int iDegrees = (int)angleDegrees;
            double dMinutes = (angleDegrees - iDegrees) * 60.0;
            int iMinutes = (int)dMinutes;
            // Example: 10.5125° gives 30.75 minutes, so the result is 10° 30' 45.0".
            double dSeconds = (dMinutes - iMinutes) * 60.0;

            


            strRet += iDegrees + "° ";
            strRet += iMinutes + "' ";
            strRet += dSeconds.ToString(DMS_DECIMAL_FORMAT_STRING) + "\"";

            return strRet;
        }


        // Formatting funcations
        public String FormatLinearToString(double linear)
        {
            // Builds a standard "F" format with the configured digits. Example: precision 4 turns
            // 1.23456 into "1.2346", using the current culture's decimal separator.
            String sFormat = "F";
            sFormat = "F" + _linearPrecision;
            return linear.ToString(sFormat);
        }

        public String FormatAngleToString(double angular)
        {
            String sFormat = "F";
            sFormat = "F" + _angularPrecision;
            return angular.ToString(sFormat);
        }
        public String FormatVectorToString(double vector)
        {
            String sFormat = "F";
            sFormat = "F" + _vectorPrecision;
            return vector.ToString(sFormat);
        }
        public String FormatTemperatureToString(double temperature)
        {
            String sFormat = "F";
            sFormat = "F" + _temperaturePrecision;
            return temperature.ToString(sFormat);
        }
        public String FormatPressureToString(double pressure)
        {
            String sFormat = "F";
            sFormat = "F" + _pressurePrecision;
            return pressure.ToString(sFormat);
        }
          
        /// <summary>
        /// Returns a suffix only for the three listed scales; any other value returns an empty
        /// string.
        /// </summary>
        [Category("Temperature/Pressure")]
        [Description("Suffix applied to temperature values")]
        public String TemperatureUnitsSuffix
        {
            get
            {
                switch (TemperatureUnits)
                {
                    case TemperatureUnits.Celsius:
                        return "° C";
                    case TemperatureUnits.Fahrenheit:
                        return "° F";
                    case TemperatureUnits.Kelvin:
                        return " K";
                    default:
                        return "";
                }
            }
        }

        [Category("Temperature/Pressure")]
        [Description("Suffix applied to pressure values")]
        public String PressureUnitsSuffix
        {
            get
            {
                // Compares with ==, so a suffix appears only when the factor equals one of the
                // constants exactly, as it does after setting PressureUnits. Otherwise the suffix
                // is empty.
                if (PressureConversionToUserUnits == CONVERSION_MMHG)
                {
                    return " mmHg";
                }
                if (PressureConversionToUserUnits == CONVERSION_INHG)
                {
                    return " inHg";
                }
                if (PressureConversionToUserUnits == CONVERSION_MBAR)
                {
                    return " mbar";
                }
                if (PressureConversionToUserUnits == CONVERSION_PA)
                {
                    return " Pa";
                }
                return "";
            }
        }


        /// <summary>
        /// Uses the same tolerance tests in the same order as the LinearUnits getter, so the suffix
        /// always agrees with the reported unit.
        /// </summary>
        [Category("Linear")]
        [Description("Suffix applied to pressure values")]
        public String LinearUnitsSuffix
        {
            get
            {
               
                if (ApproxEq(LinearConversionToUserUnits, CONVERSION_METERS))
                {
                    return " m";
                }
                if (ApproxEq(LinearConversionToUserUnits, CONVERSION_CENTIMETERS))
                {
                    return " cm";
                }
                if (ApproxEq(LinearConversionToUserUnits, CONVERSION_MILLIMETERS))
                {
                    return " mm";
                }
                if (ApproxEq(LinearConversionToUserUnits, CONVERSION_MICRONS))
                {
                    return " microns";
                }
                if (ApproxEq(LinearConversionToUserUnits, CONVERSION_FEET))
                {
                    return " ft";
                }
                if (ApproxEq(LinearConversionToUserUnits, CONVERSION_INCHES))
                {
                    return " in";
                }
                if (ApproxEq(LinearConversionToUserUnits, CONVERSION_YARDS))
                {
                    return " yards";
                }

                return _strCustomLinearUnitsSuffix;
            }
        }

        /// <summary>
        /// Uses the same tolerance tests as the AngularUnits getter; the named factors are far
        /// apart, so the different check order gives the same answer.
        /// </summary>
        [Category("Angular")]
        [Description("Suffix applied to angular values")]
        public String AngularUnitsSuffix
        {
            get
            {
                if (ApproxEq(AngularConversionToUserUnits, CONVERSION_RADIANS))
                {
                    return " rad";
                }
                if (ApproxEq(AngularConversionToUserUnits, CONVERSION_DEGREES))
                {
                    return " deg";
                }
                if (ApproxEq(AngularConversionToUserUnits, CONVERSION_MICRORADIANS))
                {
                    return " urad";
                }
                if (ApproxEq(AngularConversionToUserUnits, CONVERSION_ARCSECONDS))
                {
                    return " arcs";
                }

                return _strCustomAngularUnitsSuffix;
            }
        }

        /// <summary>
        /// Setting this raises the CustomLinear event, but the text only shows when the linear
        /// factor matches no named unit.
        /// </summary>
        public string CustomLinearUnitsSuffix
        {
            get
            {
                return _strCustomLinearUnitsSuffix;
            }
            set
            {
                if (_strCustomLinearUnitsSuffix != value)
                {
                    _strCustomLinearUnitsSuffix = value;
                    FireEvent(DisplayFormatChangedAction.CustomLinear);
                }
            }
        }
        /// <summary>
        /// Subscribe and invoke delegates
        /// </summary>
        /// <param name="action">New settings have all been applied</param>
        private void FireEvent(DisplayFormatChangedAction action)
        {
            // Calls each subscriber in turn with the action code; a subscriber that throws does
            // not stop the others.
            if (null != DisplayFormatChanged)
            {
                // make a copy of the delegate in case a function unsubscribes during the event handling
                // which might change the number of delagates and screw up the foreach
                Delegate[] temp = DisplayFormatChanged.GetInvocationList();
                // Walks the snapshot array, so handlers added or removed during the loop do not
                // affect this round.
                IEnumerator enumerator = temp.GetEnumerator();
                while (enumerator.MoveNext())
                {

                  EventHandler<DisplayFormatChangedEventArgs> ev =
                        (EventHandler<DisplayFormatChangedEventArgs>)enumerator.Current;

                    try
                    {
                        // Each handler gets fresh event args, because Action has a setter and one
                        // handler's change must not reach the next.
                        ev(this, new DisplayFormatChangedEventArgs(action));
                    }
                    catch (Exception)
                    {
                        // if there is a bad subscriber just drop it from the notify list
                        DisplayFormatChanged -= ev;
                    }

                }
            }
        }

        /// <summary>
        /// Clear the existing units and use defaults
        /// </summary>
        public void Reset()
        {
            // Goes through the property setters, so events fire only for values that actually
            // change. The custom suffix and CoordinateSystem are left as they are.
            LinearConversionToUserUnits = 1;
            AngularConversionToUserUnits = 1;
            PressureConversionToUserUnits = 1;
            TemperatureUnits = TemperatureUnits.Celsius;

            LinearPrecision = 4;
            AngularPrecision = 6;
            VectorPrecision = 6;
            PressurePrecision = 1;
            TemperaturePrecision = 2;
        }

        /// <summary>
        /// Drops every subscriber at once, with no notification; on TheInstance this affects every
        /// listener in the process.
        /// </summary>
        public void ClearChangedEventHandlers()
        {
            DisplayFormatChanged = null;
        }

        /// <summary>
        /// Static helper that ignores the instance's temperature setting. Example: 37 °C gives 98.6
        /// °F.
        /// </summary>
        public static double CelsiusToFahrenheit(double rC)
        {
            return (rC * 9.0 / 5.0 + 32);
        }

        /// <summary>
        /// Inverse of CelsiusToFahrenheit. Example: 98.6 °F gives 37 °C.
        /// </summary>
        public static double FahrenheitToCelsius(double rF)
        {
            return (rF - 32) * 5.0 / 9.0;
        }

    } // End of class DisplayFormat
} // End of namespace
