/*
 * Keeps process-wide unit settings for length, angle and temperature, each as a default unit that
 * values are held in and a target unit they are shown in. Setting a target unit works out the
 * conversion from the current default and stores it: a factor for length and angle, a conversion
 * function for temperature. The Convert methods multiply by the factor and the UnConvert methods
 * divide by it. Because only the target setters compute the conversion, the default must be set
 * first, and after changing a default the target has to be set again.
 */
namespace Ralronix.Core.Util
{
    public class UnitManager
    {
        public enum Unit
        {
            meter,
            milimeter,
            feet,
            inch
        }
        public enum UnitAng
        {
            radians,
            degree
        }
        public enum UnitTemp
        {
            Celsius,
            Fahrenheit
        }

        /// <summary>
        /// Until a target setter runs, every pair is identity: feet to feet, radians to radians,
        /// Celsius to Celsius.
        /// </summary>
        private static Unit _defaultUnit = Unit.feet;
        private static Unit _TargetUnit = Unit.feet;
        private static UnitAng _defaultUnitAng = UnitAng.radians;
        private static UnitAng _TargetUnitAng = UnitAng.radians;
        private static UnitTemp _defaultUnitTemp = UnitTemp.Celsius;
        private static UnitTemp _TargetUnitTemp = UnitTemp.Celsius;
        /// <summary>
        /// Length factor from default to target; with default feet and target inch it is 12, so
        /// UnitConvert(2) gives 24 and UnitUnConvert(24) gives 2.
        /// </summary>
        private static double _Coff = 1.0;
        private static double _CoffAng = 1.0;
        /// <summary>
        /// Temperature conversion chosen by TargetUnitTemp, starting as the Celsius-to-Celsius
        /// identity.
        /// </summary>
        private static TempConvert _CoffTemp = new TempConvert(C2C);

        /// <summary>
        /// Stores the unit only; _Coff keeps its old value until TargetUnit is set again.
        /// </summary>
        public static Unit DefaultUnit
        {
            get { return UnitManager._defaultUnit; }
            set { UnitManager._defaultUnit = value; }
        }
        public static UnitAng DefaultUnitAng
        {
            get { return UnitManager._defaultUnitAng; }
            set { UnitManager._defaultUnitAng = value; }
        }
        public static UnitTemp DefaultUnitTemp
        {
            get { return UnitManager._defaultUnitTemp; }
            set { UnitManager._defaultUnitTemp = value; }
        }
        public static UnitTemp TargetUnitTemp
        {
            // Write-only; picks one of four functions from the default and target pair, e.g.
            // default Celsius with target Fahrenheit gives C2F.
            set
            {
                UnitManager._TargetUnitTemp = value;
                if (UnitManager._defaultUnitTemp == UnitTemp.Celsius)
                {
                    if (UnitManager._TargetUnitTemp == UnitTemp.Celsius)
                    {
                        _CoffTemp = new TempConvert(UnitManager.C2C);
                    }
                    else
                    {
                        _CoffTemp = new TempConvert(UnitManager.C2F);
                    }
                }
                else if (UnitManager._defaultUnitTemp == UnitTemp.Fahrenheit)
                {
                    if (UnitManager._TargetUnitTemp == UnitTemp.Celsius)
                    {
                        _CoffTemp = new TempConvert(UnitManager.F2C);
                    }
                    else
                    {
                        _CoffTemp = new TempConvert(UnitManager.F2F);
                    }
                }
            }
        }

        public static UnitAng TargetUnitAng
        {
            set
            {
                UnitManager._TargetUnitAng = value;

                // Degrees to radians multiplies by pi over 180, so 90 becomes about 1.5708;
                // radians to degrees uses 180 over pi.
                if (_defaultUnitAng == UnitAng.degree)
                {
                    if (_TargetUnitAng == UnitAng.degree)
                    {
                        UnitManager._CoffAng = 1.0;
                    }
                    else
                    {
                        UnitManager._CoffAng = 0.017453292519943295;
                    }
                }
                else if (UnitManager._defaultUnitAng == UnitAng.radians)
                {
                    if (UnitManager._TargetUnitAng == UnitAng.radians)
                    {
                        UnitManager._CoffAng = 1.0;
                    }
                    else
                    {                        
                        UnitManager._CoffAng = 57.29577951308232;
                    }
                }
            }
        }

        public static Unit TargetUnit
        {
            get { return _TargetUnit; }
            set
            {
                UnitManager._TargetUnit = value;

                // Each branch sets how many target units make one default unit; feet to meter is
                // 0.3048, so 10 ft converts to 3.048 m.
                if (_defaultUnit == Unit.feet)
                {
                    if (_TargetUnit == Unit.feet)
                    {
                        UnitManager._Coff = 1.0;
                    }
                    else if (_TargetUnit == Unit.inch)
                    {
                        UnitManager._Coff = 12.0;
                    }
                    else if (_TargetUnit == Unit.meter)
                    {
                        UnitManager._Coff = 0.3048;
                    }
                    else
                    {
                        UnitManager._Coff = 304.8;
                    }
                }
                else if (_defaultUnit == Unit.inch)
                {
                    if (_TargetUnit == Unit.feet)
                    {
                        // Inch to feet is a twelfth, so 24 in converts to 2 ft.
                        UnitManager._Coff = 1 / 12.0;
                    }
                    else if (_TargetUnit == Unit.inch)
                    {
                        UnitManager._Coff = 1.0;
                    }
                    else if (_TargetUnit == Unit.meter)
                    {
                        UnitManager._Coff = 0.0254;
                    }
                    else
                    {
                        UnitManager._Coff = 25.4;
                    }
                }
                else if (_defaultUnit == Unit.meter)
                {
                    if (_TargetUnit == Unit.feet)
                    {
                        UnitManager._Coff = 3.2808399;
                    }
                    else if (_TargetUnit == Unit.inch)
                    {
                        UnitManager._Coff = 39.3700787;
                    }
                    else if (_TargetUnit == Unit.meter)
                    {
                        UnitManager._Coff = 1.0;
                    }
                    else
                    {
                        // Meter to millimeter is 1000; the millimeter branch below uses the
                        // inverse, 1/1000.
                        UnitManager._Coff = 1000;
                    }
                }
                else
                {
                    // Reached for milimeter and for any value outside the enum; millimeter to inch
                    // is 0.0393700787, so 254 mm converts to about 10 in.
                    if (_TargetUnit == Unit.feet)
                    {
                        UnitManager._Coff = 0.0032808399;
                    }
                    else if (_TargetUnit == Unit.inch)
                    {
                        UnitManager._Coff = 0.0393700787;
                    }
                    else if (_TargetUnit == Unit.meter)
                    {
                        UnitManager._Coff = 1 / 1000.0;
                    }
                    else
                    {
                        UnitManager._Coff = 1.0;
                    }
                }

            }
        }


        #region ***********Static Member***********

        public static double UnitConvert(double valueIn)
        {
            return valueIn * UnitManager._Coff;
        }

        public static string UnitConvertString(double valueIn)
        {
            // ToString uses the current culture, so the decimal separator can differ from the
            // invariant text Position3D.Parse reads.
            return (valueIn * UnitManager._Coff).ToString();
        }

        public static double UnitUnConvert(double valueIn)
        {
            // Undoes UnitConvert, taking a target-unit value back to the default unit; every
            // factor the setter assigns is non-zero, so this never divides by zero.
            return valueIn / UnitManager._Coff;
        }

        public static string UnitUnConvertString(double valueIn)
        {
            return (valueIn / UnitManager._Coff).ToString();
        }

        public static double UnitConvertAng(double valueIn)
        {
            // Angles use their own factor, set only by TargetUnitAng and independent of the length
            // factor.
            return valueIn * UnitManager._CoffAng;
        }

        public static string UnitConvertStringAng(double valueIn)
        {
            return (valueIn * UnitManager._CoffAng).ToString();
        }

        public static double UnitUnConvertAng(double valueIn)
        {
            return valueIn / UnitManager._CoffAng;
        }

        public static string UnitUnConvertStringAng(double valueIn)
        {
            return (valueIn / UnitManager._CoffAng).ToString();
        }

        public static string GetTargetUnit()
        {
            if (_TargetUnit == Unit.feet)
            {
                return "[ft]";
            }
            else if (_TargetUnit == Unit.inch)
            {
                return "[in]";
            }
            else if (_TargetUnit == Unit.meter)
            {
                return "[m]";
            }
            else if (_TargetUnit == Unit.milimeter)
            {
                return "[mm]";
            }
            else
            {
                // Reached only for a value outside the Unit enum, since all four members are
                // checked above.
                return "[n/a]";
            }
        }

        public static string GetTargetUnitAng()
        {
            if (_TargetUnitAng == UnitAng.degree)
            {
                return "[°]";
            }
            else if (_TargetUnitAng == UnitAng.radians)
            {
                return "[rad]";
            }
            else
            {
                // Reached only for a value outside the UnitAng enum.
                return "[n/a]";
            }
        }

        #endregion

        #region ***********UnitConvert***********

        private static double F2C(double datain)
        {
            // 212 °F gives (5/9) × 180 = 100 °C; C2F maps 100 back to 1.8 × 100 + 32 = 212.
            return (5.0 / 9.0) * (datain - 32);
        }

        private static double C2F(double datain)
        {
            return 1.8 * datain + 32;
        }

        private static double F2F(double datain)
        {
            return datain;
        }

        private static double C2C(double datain)
        {
            return datain;
        }

        #endregion
    }
}
