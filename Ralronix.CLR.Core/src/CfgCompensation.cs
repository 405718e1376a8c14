/*
 * Exposes one compensation configuration as typed double properties over string values held by the
 * base CfgGeneric section/key indexer, grouped into sections such as Environment, Scanner Model
 * and the two SSG models. Each getter parses the stored text with the invariant culture through
 * SafeParseDouble, so unreadable text reads as NaN. Each setter formats the value in a per-section
 * format (R, F6, F9 or E6), and that format decides how much precision survives a write. Three
 * bulk paths reuse those setters and getters. FillFromRawDataDictionary copies named values from a
 * raw dictionary through the s_strRawToProp table and reflection. XmlSerialize writes every public
 * double property as an XML attribute, and XmlDeserialize reads those attributes back the same
 * way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Xml;


namespace Ralronix.CLR.Core
{
	/// <summary>
	/// Takes its section/key string storage from CfgGeneric and tags itself as
	/// ConfigType.CFG_COMPENSATION through the constructor. Every typed property below is a view
	/// over that storage rather than a field of its own. Two properties that use the same section
	/// and key therefore show the same value, as the SelfTestConstants aggregate and the separate
	/// self-test threshold properties do.
	/// </summary>
	public class CfgCompensation : CfgGeneric
	{
        /// <summary>
        /// XML format number returned by Version and written as the Version attribute.
        /// XmlDeserialize parses that attribute as an integer, so it must be present and numeric in
        /// any XML this class reads.
        /// </summary>
        private const int c_nVerNum = 1;
        /// <summary>
        /// Maps raw calibration names (column 0) to property names of this class (column 1).
        /// FillFromRawDataDictionary lowercases column 0 before the lookup, so mixed-case rows such
        /// as "A3_a3" and "B_plus" are matched as "a3_a3" and "b_plus". Column 1 must match a
        /// public property name exactly, because reflection looks it up case-sensitively, and a row
        /// that matches no property is skipped. Properties with no row, such as D2_A2, D2_B2, A2_A1
        /// and A2_B1, are not set from raw data. The declared size of 107 must equal the row count
        /// or the initializer does not compile.
        /// </summary>
        private static string[,] s_strRawToProp = new string[107,2] 
        {
            {"a1", "A1"},
            {"a1_s", "A1_s"},
            {"a1_a1", "A1_A1"},
            {"a1_b1", "A1_B1"},
            {"a1_a2", "A1_A2"},
            {"a1_b2", "A1_B2"},
            {"a1_a2_s", "A1_A2_s"},
            {"a1_b2_s", "A1_B2_s"},
            {"a1_a3", "A1_A3"},
            {"a1_b3", "A1_B3"},
            {"a1_a4", "A1_A4"},
            {"a1_b4", "A1_B4"},
            {"a1_a5", "A1_A5"},
            {"a1_b5", "A1_B5"},
            {"a1_a6", "A1_A6"},
            {"a1_b6", "A1_B6"},
            {"a1_a7", "A1_A7"},
            {"a1_b7", "A1_B7"},
            {"a1_a8", "A1_A8"},
            {"a1_b8", "A1_B8"},
            {"a1_a9", "A1_A9"},
            {"a1_b9", "A1_B9"},
            {"a2_a3", "A2_A3"},
            {"a2_b3", "A2_B3"},
            {"a2_a5", "A2_A5"},
            {"a2_b5", "A2_B5"},
            {"a2_a7", "A2_A7"},
            {"a2_b7", "A2_B7"},
            {"a2_a9", "A2_A9"},
            {"a2_b9", "A2_B9"},
            {"a2", "A2"},
            {"a2_s", "A2_s"},
            {"a3", "A3"},
            {"a3_s", "A3_s"},
            {"a3_a1", "A3_A1"},
            {"a3_b1", "A3_B1"},
            {"a3_a2", "A3_A2"},
            {"a3_b2", "A3_B2"},
            {"a3_a2_s", "A3_A2_s"},
            {"a3_b2_s", "A3_B2_s"},
            {"A3_a3", "A3_A3"},
            {"A3_b3", "A3_B3"},
            {"A3_a4", "A3_A4"},
            {"A3_b4", "A3_B4"},
            {"A3_a5", "A3_A5"},
            {"A3_b5", "A3_B5"},
            {"A3_a6", "A3_A6"},
            {"A3_b6", "A3_B6"},
            {"A3_a7", "A3_A7"},
            {"A3_b7", "A3_B7"},
            {"A3_a8", "A3_A8"},
            {"A3_b8", "A3_B8"},
            {"A3_a9", "A3_A9"},
            {"A3_b9", "A3_B9"},
            {"Ax", "Ax"},
            {"Ay", "Ay"},
            {"ax_s", "Ax_s"},
            {"ay_s", "Ay_s"},
            {"d1", "D1"},
            {"d2", "D2"},
            {"d2_s", "D2_s"},
            {"D2_a1", "D2_A1"},
            {"D2_b1", "D2_B1"},
            {"x0", "X0"},
            {"y0", "Y0"},
            {"Az_AzC", "Az_AzC"},
            {"Az_AzS", "Az_AzS"},
            {"Az_AzC_s", "Az_AzC_s"},
            {"Az_AzS_s", "Az_AzS_s"},
            {"Az_2AzC", "Az_2AzC"},
            {"Az_2AzS", "Az_2AzS"},
            {"Az_3AzC", "Az_3AzC"},
            {"Az_3AzS", "Az_3AzS"},
            {"Az_4AzC", "Az_4AzC"},
            {"Az_4AzS", "Az_4AzS"},
            {"Az_5AzC", "Az_5AzC"},
            {"Az_5AzS", "Az_5AzS"},
            {"Az_6AzC", "Az_6AzC"},
            {"Az_6AzS", "Az_6AzS"},
            {"Az_7AzC", "Az_7AzC"},
            {"Az_7AzS", "Az_7AzS"},
            {"Az_8AzC", "Az_8AzC"},
            {"Az_8AzS", "Az_8AzS"},
            {"Az_9AzC", "Az_9AzC"},
            {"Az_9AzS", "Az_9AzS"},

            {"El_2AzC", "El_2AzC"},
            {"El_2AzS", "El_2AzS"},
            {"El_2AzC_s", "El_2AzC_s"},
            {"El_2AzS_s", "El_2AzS_s"},
            {"El_4AzC", "El_4AzC"},
            {"El_4AzS", "El_4AzS"},
            {"El_6AzC", "El_6AzC"},
            {"El_6AzS", "El_6AzS"},
            {"El_8AzC", "El_8AzC"},
            {"El_8AzS", "El_8AzS"},
            {"El_ElS", "El_ElS"},
            {"El_ElC", "El_ElC"},
            {"El_ElS_s", "El_ElS_s"},
            {"El_ElC_s", "El_ElC_s"},
            {"B_plus", "B_Plus"},
            {"A_plus", "A_Plus"},
            {"D_plus", "D_Plus"},
            {"B_minus", "B_Minus"},
            {"A_minus", "A_Minus"},
            {"C_minus", "C_Minus"},
            {"D_minus", "D_Minus"},
            {"Tc", "Tc"}
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="CfgCompensation"/> class.
        /// </summary>
        public CfgCompensation(uint maj, uint min, uint rev)
            : base(ConfigType.CFG_COMPENSATION, maj, min, rev)
        {
        }

        #region Core Items

        //Version number 
        public uint MajorVersion { get { return _majorVersion; } }

        /// <summary>
        /// MinorVersion and Revision, like MajorVersion, only read fields kept by CfgGeneric. They
        /// are independent of the XML format number returned by Version.
        /// </summary>
        public uint MinorVersion { get { return _minorVersion; } }

        /// <summary>
        /// These three version properties are uint, not double, so XmlSerialize leaves them out; it
        /// only writes properties of type double.
        /// </summary>
        public uint Revision { get { return _revisionVersion; } }


        #region Self test constants

        /// <summary>
        /// Builds a SelfTestConstants object from the Self test constants section plus the first
        /// fiber length, and writes one back across the same keys. A new object is built on every
        /// get, so changing a field of the returned instance stores nothing until the whole object
        /// is assigned back. The keys are the ones used by MirrorStdThreshold,
        /// MirrorQualityThreshold, RefArmQualityThreshold, MirrorOffsetThreshold and
        /// CurrentMirrorOffset. Because this property is not a double, it reaches XML only through
        /// those five separate properties.
        /// </summary>
        public Ralronix.CLR.Core.SelfTestConstants SelfTestConstants
        {
            // Each value goes through SafeParseDouble, so text that is not a number gives NaN in
            // that field instead of throwing while the object is built.
            get
            {
                Ralronix.CLR.Core.SelfTestConstants stc = new Ralronix.CLR.Core.SelfTestConstants();
                // Stored key names differ from the field names: OffsetStdDevThreshold comes from
                // MirrorStdThreshold and OffsetDeltaThreshold comes from MirrorOffsetThreshold.
                // The setter below uses the same pairing, so changing one side alone would break
                // the round trip.
                stc.OffsetStdDevThreshold = this.SafeParseDouble(this["Self test constants", "MirrorStdThreshold"]);
                stc.MeanQualityThreshold = this.SafeParseDouble(this["Self test constants", "MirrorQualityThreshold"]);
                stc.RefArmQualityThreshold = this.SafeParseDouble(this["Self test constants", "RefArmQualityThreshold"]);
                stc.OffsetDeltaThreshold = this.SafeParseDouble(this["Self test constants", "MirrorOffsetThreshold"]);

                // RefArmNominal is read from the raw Hardware FiberLengths text, not from the
                // FiberLengths property. A bad first entry therefore gives NaN here, where
                // FiberLengths would give 0.
                string strFiberLength = this["Hardware", "FiberLengths"];
                int nIndex = strFiberLength.IndexOf(',');
                // With no comma the list holds a single length, so the whole string is taken. For
                // "12.5,30.0" the comma is at index 4, and Substring(0, 4) gives "12.5".
                if (nIndex < 0)
                {
                    nIndex = strFiberLength.Length;
                }
                // A non-numeric first entry, as in "x,30", makes RefArmNominal NaN. Later entries
                // never affect this value.
                stc.RefArmNominal = this.SafeParseDouble(strFiberLength.Substring(0, nIndex));
                
                // CurrentMirrorOffset lives in the same section as the thresholds, and the
                // CurrentMirrorOffset property reads this same key.
                stc.MirrorOffset = this.SafeParseDouble(this["Self test constants", "CurrentMirrorOffset"]);

                return stc;
            }
            // Thresholds and the mirror offset are written in the round-trip "R" format, so
            // reading them back through SafeParseDouble returns exactly the doubles that were
            // assigned.
            set
            {
                this["Self test constants", "MirrorStdThreshold"] = value.OffsetStdDevThreshold.ToString("R", CultureInfo.InvariantCulture);
                this["Self test constants", "MirrorQualityThreshold"] = value.MeanQualityThreshold.ToString("R", CultureInfo.InvariantCulture);
                this["Self test constants", "RefArmQualityThreshold"] = value.RefArmQualityThreshold.ToString("R", CultureInfo.InvariantCulture);
                this["Self test constants", "MirrorOffsetThreshold"] = value.OffsetDeltaThreshold.ToString("R", CultureInfo.InvariantCulture);

                // Only the first fiber length is replaced: the list is read, element 0 is
                // overwritten, and the whole list is written back. That rewrite also reformats
                // every other entry to nine decimals and turns any entry that failed to parse into
                // 0. For example, "12.5,abc" with RefArmNominal 13 becomes
                // "13.000000000,0.000000000". Unlike the thresholds, RefArmNominal is kept only to
                // nine decimal places.
                double[] fibers = this.FiberLengths;
                if (fibers.Length > 0)
                {
                    fibers[0] = value.RefArmNominal;
                    this.FiberLengths = fibers;
                }
                this["Self test constants", "CurrentMirrorOffset"] = value.MirrorOffset.ToString("R", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Parses with NumberStyles.Float and the invariant culture. It accepts a leading sign,
        /// surrounding white space, a '.' decimal point and an exponent such as "1.5E-06", but not
        /// a thousands separator or a ',' decimal, so "1,5" returns NaN. Empty or null text also
        /// returns NaN. Callers must test the result with double.IsNaN, because NaN compares
        /// unequal to everything, itself included.
        /// </summary>
        private double SafeParseDouble (string str)
        {
            double d = 0;
            if (double.TryParse(str, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return d;
            }
            else
            {
                // The NaN result survives a later write in the "R", E6, F6 or F9 formats as the
                // text "NaN", which this method reads back as NaN.
                return double.NaN;
            }
        }

        #endregion // Self test constants

        #region Hardware

        /// <summary>
        /// Presents the Hardware FiberLengths key, a comma-separated list, as an array of doubles.
        /// Being double[] rather than double, it is left out of XmlSerialize and XmlDeserialize.
        /// </summary>
        public double[] FiberLengths
        {
            get
            {
                string strFiberLength = this["Hardware", "FiberLengths"];

                // Substring(0, Length) spans the whole string, so the split below sees the stored
                // text unchanged.
                string strFiberLengthLocal = strFiberLength.Substring(0, strFiberLength.Length);
                // Splitting gives one element per comma plus one: "12.5,30.0" gives two, and an
                // empty string gives a single empty element, which parses to 0.
                string[] fibers = strFiberLengthLocal.Split(',');

                double[] fiberLength = new double[fibers.Length];

                for (int i = 0; i < fibers.Length; i++)
                {
                    // The TryParse result is not checked. A failed parse leaves that element at 0,
                    // not NaN as SafeParseDouble would, so "12.5,abc" reads as {12.5, 0}. Spaces
                    // around an entry, as in "12.5, 30.0", are accepted by NumberStyles.Float.
                    double.TryParse(fibers[i], NumberStyles.Float, CultureInfo.InvariantCulture, out fiberLength[i]);
                }
                return fiberLength;
            }
            set
            {
                // Joins the values with commas and no spaces, each fixed to nine decimals in the
                // invariant culture. An empty array stores an empty string, which reads back as
                // the one-element array {0}.
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < value.Length; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(",");
                    }
                    // F9 is fixed-point: 12.5 becomes "12.500000000", while 1E-10 becomes
                    // "0.000000000" and reads back as 0.
                    sb.Append(value[i].ToString("F9", CultureInfo.InvariantCulture));
                }
                this["Hardware", "FiberLengths"] = sb.ToString();
            }
        }
        #endregion // Hardware

        #region Environment

        /// <summary>
        /// Environment values use the round-trip "R" format, so any double, however small or large,
        /// reads back exactly as assigned.
        /// </summary>
        public double StandardPressure { get { return this.SafeParseDouble(this["Environment", "StandardPressure"]); } set { this["Environment", "StandardPressure"] = value.ToString("R", CultureInfo.InvariantCulture); } }

        public double StandardTemperature { get { return this.SafeParseDouble(this["Environment", "StandardTemperature"]); } set { this["Environment", "StandardTemperature"] = value.ToString("R", CultureInfo.InvariantCulture); } }

        public double StandardHumidity { get { return this.SafeParseDouble(this["Environment", "StandardHumidity"]); } set { this["Environment", "StandardHumidity"] = value.ToString("R", CultureInfo.InvariantCulture); } }

        public double StandardHeadTemperature { get { return this.SafeParseDouble(this["Environment", "StandardHeadTemperature"]); } set { this["Environment", "StandardHeadTemperature"] = value.ToString("R", CultureInfo.InvariantCulture); } }

        /// <summary>
        /// The Calibration group uses its own keys, separate from the Standard group. Each value is
        /// converted independently, and nothing here relates a Calibration value to its Standard
        /// counterpart.
        /// </summary>
        public double CalibrationPressure { get { return this.SafeParseDouble(this["Environment", "CalibrationPressure"]); } set { this["Environment", "CalibrationPressure"] = value.ToString("R", CultureInfo.InvariantCulture); } }

        public double CalibrationTemperature { get { return this.SafeParseDouble(this["Environment", "CalibrationTemperature"]); } set { this["Environment", "CalibrationTemperature"] = value.ToString("R", CultureInfo.InvariantCulture); } }

        public double CalibrationHumidity { get { return this.SafeParseDouble(this["Environment", "CalibrationHumidity"]); } set { this["Environment", "CalibrationHumidity"] = value.ToString("R", CultureInfo.InvariantCulture); } }

        public double CalibrationHeadTemperature { get { return this.SafeParseDouble(this["Environment", "CalibrationHeadTemperature"]); } set { this["Environment", "CalibrationHeadTemperature"] = value.ToString("R", CultureInfo.InvariantCulture); } }
        #endregion // Environment

        #region Structure Characteristics

        /// <summary>
        /// Lengths and elevations are stored with F6, six fixed decimals, so 1.23456789 comes back
        /// as 1.234568 after a write.
        /// </summary>
        public double HeadLength { get { return this.SafeParseDouble(this["Structure Characteristics", "HeadLength"]); } set { this["Structure Characteristics", "HeadLength"] = value.ToString("F6", CultureInfo.InvariantCulture); } }

        /// <summary>
        /// Thermal expansion coefficients use E6 rather than F6 because their values are tiny.
        /// Under F6, 1.2E-05 would be stored as "0.000012" and 1.2E-07 as "0.000000". E6 stores
        /// "1.200000E-005" and keeps seven significant digits.
        /// </summary>
        public double HeadThermalExpansion { get { return this.SafeParseDouble(this["Structure Characteristics", "HeadThermalExpansion"]); } set { this["Structure Characteristics", "HeadThermalExpansion"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        /// <summary>
        /// HeadMinElevation and HeadMaxElevation are independent keys, and no ordering between them
        /// is checked here.
        /// </summary>
        public double HeadMinElevation { get { return this.SafeParseDouble(this["Structure Characteristics", "HeadMinElevation"]); } set { this["Structure Characteristics", "HeadMinElevation"] = value.ToString("F6", CultureInfo.InvariantCulture); } }

        public double HeadMaxElevation { get { return this.SafeParseDouble(this["Structure Characteristics", "HeadMaxElevation"]); } set { this["Structure Characteristics", "HeadMaxElevation"] = value.ToString("F6", CultureInfo.InvariantCulture); } }

        /// <summary>
        /// OutsideFiberLength is a single value in Structure Characteristics, separate from the
        /// Hardware FiberLengths list, and is kept to six decimals rather than nine.
        /// </summary>
        public double OutsideFiberLength { get { return this.SafeParseDouble(this["Structure Characteristics", "OutsideFiberLength"]); } set { this["Structure Characteristics", "OutsideFiberLength"] = value.ToString("F6", CultureInfo.InvariantCulture); } }

        public double FiberThermalExpansion { get { return this.SafeParseDouble(this["Structure Characteristics", "FiberThermalExpansion"]); } set { this["Structure Characteristics", "FiberThermalExpansion"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        #endregion // Structure Characteristics

        #region Hardware

        /// <summary>
        /// These Hardware values use F9, nine fixed decimals. Any value smaller in magnitude than
        /// 5E-10 is written as 0.000000000 and reads back as 0.
        /// </summary>
        public double SampleFrequency { get { return this.SafeParseDouble(this["Hardware", "SampleFrequency"]); } set { this["Hardware", "SampleFrequency"] = value.ToString("F9", CultureInfo.InvariantCulture); } }

        public double HzPerMeter { get { return this.SafeParseDouble(this["Hardware", "HzPerMeter"]); } set { this["Hardware", "HzPerMeter"] = value.ToString("F9", CultureInfo.InvariantCulture); } }

        /// <summary>
        /// ReferenceArmFrequency is its own key. Writing it does not change the first FiberLengths
        /// entry that SelfTestConstants reports as RefArmNominal, and writing that entry does not
        /// change this key.
        /// </summary>
        public double ReferenceArmFrequency { get { return this.SafeParseDouble(this["Hardware", "ReferenceArmFrequency"]); } set { this["Hardware", "ReferenceArmFrequency"] = value.ToString("F9", CultureInfo.InvariantCulture); } }

        #endregion // Hardware

        #region Scanner Model

        /// <summary>
        /// Every Scanner Model coefficient is stored in E6 exponent format, which keeps seven
        /// significant digits at any magnitude. For example, 0.000123456789 is written as
        /// "1.234568E-004" and reads back as 0.0001234568. Only the first write rounds; later
        /// read-write cycles store the same text again.
        /// </summary>
        public double A1 { get { return this.SafeParseDouble(this["Scanner Model", "A1"]); } set { this["Scanner Model", "A1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A2 { get { return this.SafeParseDouble(this["Scanner Model", "A2"]); } set { this["Scanner Model", "A2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

       public double A3 { get { return this.SafeParseDouble(this["Scanner Model", "A3"]); } set { this["Scanner Model", "A3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Ax { get { return this.SafeParseDouble(this["Scanner Model", "Ax"]); } set { this["Scanner Model", "Ax"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Ay { get { return this.SafeParseDouble(this["Scanner Model", "Ay"]); } set { this["Scanner Model", "Ay"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        /// <summary>
        /// D1 and D2 here belong to the Scanner Model section. The same key names under SSG
        /// Kinematics Model are separate values, reached through ScannerModelSSG_D1 and
        /// ScannerModelSSG_D2.
        /// </summary>
        public double D1 { get { return this.SafeParseDouble(this["Scanner Model", "D1"]); } set { this["Scanner Model", "D1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double D2 { get { return this.SafeParseDouble(this["Scanner Model", "D2"]); } set { this["Scanner Model", "D2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double X0 { get { return this.SafeParseDouble(this["Scanner Model", "X0"]); } set { this["Scanner Model", "X0"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Y0 { get { return this.SafeParseDouble(this["Scanner Model", "Y0"]); } set { this["Scanner Model", "Y0"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        /// <summary>
        /// Properties ending in _s have their own keys. The raw table maps names such as "a1_s" and
        /// "ax_s" to them, so they are filled from raw data like the base coefficients.
        /// </summary>
        public double A1_s { get { return this.SafeParseDouble(this["Scanner Model", "A1_s"]); } set { this["Scanner Model", "A1_s"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A2_s { get { return this.SafeParseDouble(this["Scanner Model", "A2_s"]); } set { this["Scanner Model", "A2_s"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_s { get { return this.SafeParseDouble(this["Scanner Model", "A3_s"]); } set { this["Scanner Model", "A3_s"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Ax_s { get { return this.SafeParseDouble(this["Scanner Model", "Ax_s"]); } set { this["Scanner Model", "Ax_s"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Ay_s { get { return this.SafeParseDouble(this["Scanner Model", "Ay_s"]); } set { this["Scanner Model", "Ay_s"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double D2_s { get { return this.SafeParseDouble(this["Scanner Model", "D2_s"]); } set { this["Scanner Model", "D2_s"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_A1 { get { return this.SafeParseDouble(this["Scanner Model", "A1_A1"]); } set { this["Scanner Model", "A1_A1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_B1 { get { return this.SafeParseDouble(this["Scanner Model", "A1_B1"]); } set { this["Scanner Model", "A1_B1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_A2 { get { return this.SafeParseDouble(this["Scanner Model", "A1_A2"]); } set { this["Scanner Model", "A1_A2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_B2 { get { return this.SafeParseDouble(this["Scanner Model", "A1_B2"]); } set { this["Scanner Model", "A1_B2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_A2_s { get { return this.SafeParseDouble(this["Scanner Model", "A1_A2_s"]); } set { this["Scanner Model", "A1_A2_s"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_B2_s { get { return this.SafeParseDouble(this["Scanner Model", "A1_B2_s"]); } set { this["Scanner Model", "A1_B2_s"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_A3 { get { return this.SafeParseDouble(this["Scanner Model", "A1_A3"]); } set { this["Scanner Model", "A1_A3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_B3 { get { return this.SafeParseDouble(this["Scanner Model", "A1_B3"]); } set { this["Scanner Model", "A1_B3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_A4 { get { return this.SafeParseDouble(this["Scanner Model", "A1_A4"]); } set { this["Scanner Model", "A1_A4"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_B4 { get { return this.SafeParseDouble(this["Scanner Model", "A1_B4"]); } set { this["Scanner Model", "A1_B4"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_A5 { get { return this.SafeParseDouble(this["Scanner Model", "A1_A5"]); } set { this["Scanner Model", "A1_A5"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_B5 { get { return this.SafeParseDouble(this["Scanner Model", "A1_B5"]); } set { this["Scanner Model", "A1_B5"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_A6 { get { return this.SafeParseDouble(this["Scanner Model", "A1_A6"]); } set { this["Scanner Model", "A1_A6"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_B6 { get { return this.SafeParseDouble(this["Scanner Model", "A1_B6"]); } set { this["Scanner Model", "A1_B6"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_A7 { get { return this.SafeParseDouble(this["Scanner Model", "A1_A7"]); } set { this["Scanner Model", "A1_A7"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_B7 { get { return this.SafeParseDouble(this["Scanner Model", "A1_B7"]); } set { this["Scanner Model", "A1_B7"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_A8 { get { return this.SafeParseDouble(this["Scanner Model", "A1_A8"]); } set { this["Scanner Model", "A1_A8"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_B8 { get { return this.SafeParseDouble(this["Scanner Model", "A1_B8"]); } set { this["Scanner Model", "A1_B8"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_A9 { get { return this.SafeParseDouble(this["Scanner Model", "A1_A9"]); } set { this["Scanner Model", "A1_A9"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A1_B9 { get { return this.SafeParseDouble(this["Scanner Model", "A1_B9"]); } set { this["Scanner Model", "A1_B9"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        /// <summary>
        /// A2_A1 and A2_B1 have no row in s_strRawToProp, so FillFromRawDataDictionary leaves them
        /// unchanged. XmlDeserialize still sets them, because it covers every public double
        /// property.
        /// </summary>
        public double A2_A1 { get { return this.SafeParseDouble(this["Scanner Model", "A2_A1"]); } set { this["Scanner Model", "A2_A1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A2_B1 { get { return this.SafeParseDouble(this["Scanner Model", "A2_B1"]); } set { this["Scanner Model", "A2_B1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A2_A3 { get { return this.SafeParseDouble(this["Scanner Model", "A2_A3"]); } set { this["Scanner Model", "A2_A3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A2_B3 { get { return this.SafeParseDouble(this["Scanner Model", "A2_B3"]); } set { this["Scanner Model", "A2_B3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A2_A5 { get { return this.SafeParseDouble(this["Scanner Model", "A2_A5"]); } set { this["Scanner Model", "A2_A5"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A2_B5 { get { return this.SafeParseDouble(this["Scanner Model", "A2_B5"]); } set { this["Scanner Model", "A2_B5"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A2_A7 { get { return this.SafeParseDouble(this["Scanner Model", "A2_A7"]); } set { this["Scanner Model", "A2_A7"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A2_B7 { get { return this.SafeParseDouble(this["Scanner Model", "A2_B7"]); } set { this["Scanner Model", "A2_B7"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A2_A9 { get { return this.SafeParseDouble(this["Scanner Model", "A2_A9"]); } set { this["Scanner Model", "A2_A9"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A2_B9 { get { return this.SafeParseDouble(this["Scanner Model", "A2_B9"]); } set { this["Scanner Model", "A2_B9"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_A1 { get { return this.SafeParseDouble(this["Scanner Model", "A3_A1"]); } set { this["Scanner Model", "A3_A1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_B1 { get { return this.SafeParseDouble(this["Scanner Model", "A3_B1"]); } set { this["Scanner Model", "A3_B1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_A2 { get { return this.SafeParseDouble(this["Scanner Model", "A3_A2"]); } set { this["Scanner Model", "A3_A2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_B2 { get { return this.SafeParseDouble(this["Scanner Model", "A3_B2"]); } set { this["Scanner Model", "A3_B2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_A2_s { get { return this.SafeParseDouble(this["Scanner Model", "A3_A2_s"]); } set { this["Scanner Model", "A3_A2_s"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_B2_s { get { return this.SafeParseDouble(this["Scanner Model", "A3_B2_s"]); } set { this["Scanner Model", "A3_B2_s"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_A3 { get { return this.SafeParseDouble(this["Scanner Model", "A3_A3"]); } set { this["Scanner Model", "A3_A3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_B3 { get { return this.SafeParseDouble(this["Scanner Model", "A3_B3"]); } set { this["Scanner Model", "A3_B3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_A4 { get { return this.SafeParseDouble(this["Scanner Model", "A3_A4"]); } set { this["Scanner Model", "A3_A4"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_B4 { get { return this.SafeParseDouble(this["Scanner Model", "A3_B4"]); } set { this["Scanner Model", "A3_B4"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_A5 { get { return this.SafeParseDouble(this["Scanner Model", "A3_A5"]); } set { this["Scanner Model", "A3_A5"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_B5 { get { return this.SafeParseDouble(this["Scanner Model", "A3_B5"]); } set { this["Scanner Model", "A3_B5"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_A6 { get { return this.SafeParseDouble(this["Scanner Model", "A3_A6"]); } set { this["Scanner Model", "A3_A6"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_B6 { get { return this.SafeParseDouble(this["Scanner Model", "A3_B6"]); } set { this["Scanner Model", "A3_B6"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_A7 { get { return this.SafeParseDouble(this["Scanner Model", "A3_A7"]); } set { this["Scanner Model", "A3_A7"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_B7 { get { return this.SafeParseDouble(this["Scanner Model", "A3_B7"]); } set { this["Scanner Model", "A3_B7"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_A8 { get { return this.SafeParseDouble(this["Scanner Model", "A3_A8"]); } set { this["Scanner Model", "A3_A8"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_B8 { get { return this.SafeParseDouble(this["Scanner Model", "A3_B8"]); } set { this["Scanner Model", "A3_B8"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_A9 { get { return this.SafeParseDouble(this["Scanner Model", "A3_A9"]); } set { this["Scanner Model", "A3_A9"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A3_B9 { get { return this.SafeParseDouble(this["Scanner Model", "A3_B9"]); } set { this["Scanner Model", "A3_B9"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double D2_A1 { get { return this.SafeParseDouble(this["Scanner Model", "D2_A1"]); } set { this["Scanner Model", "D2_A1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double D2_B1 { get { return this.SafeParseDouble(this["Scanner Model", "D2_B1"]); } set { this["Scanner Model", "D2_B1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        /// <summary>
        /// D2_A2 and D2_B2 are likewise absent from the raw table; only D2_A1 and D2_B1 are filled
        /// from raw data.
        /// </summary>
        public double D2_A2 { get { return this.SafeParseDouble(this["Scanner Model", "D2_A2"]); } set { this["Scanner Model", "D2_A2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double D2_B2 { get { return this.SafeParseDouble(this["Scanner Model", "D2_B2"]); } set { this["Scanner Model", "D2_B2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        /// <summary>
        /// The Az_ coefficients come in C and S pairs, each an independent key in E6. The raw table
        /// covers Az_AzC and Az_AzS with their _s variants, and Az_2AzC through Az_9AzS.
        /// </summary>
        public double Az_AzC { get { return this.SafeParseDouble(this["Scanner Model", "Az_AzC"]); } set { this["Scanner Model", "Az_AzC"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Az_AzS { get { return this.SafeParseDouble(this["Scanner Model", "Az_AzS"]); } set { this["Scanner Model", "Az_AzS"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Az_AzC_s { get { return this.SafeParseDouble(this["Scanner Model", "Az_AzC_s"]); } set { this["Scanner Model", "Az_AzC_s"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Az_AzS_s { get { return this.SafeParseDouble(this["Scanner Model", "Az_AzS_s"]); } set { this["Scanner Model", "Az_AzS_s"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Az_2AzC { get { return this.SafeParseDouble(this["Scanner Model", "Az_2AzC"]); } set { this["Scanner Model", "Az_2AzC"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Az_2AzS { get { return this.SafeParseDouble(this["Scanner Model", "Az_2AzS"]); } set { this["Scanner Model", "Az_2AzS"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Az_3AzC { get { return this.SafeParseDouble(this["Scanner Model", "Az_3AzC"]); } set { this["Scanner Model", "Az_3AzC"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Az_3AzS { get { return this.SafeParseDouble(this["Scanner Model", "Az_3AzS"]); } set { this["Scanner Model", "Az_3AzS"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Az_4AzC { get { return this.SafeParseDouble(this["Scanner Model", "Az_4AzC"]); } set { this["Scanner Model", "Az_4AzC"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Az_4AzS { get { return this.SafeParseDouble(this["Scanner Model", "Az_4AzS"]); } set { this["Scanner Model", "Az_4AzS"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Az_5AzC { get { return this.SafeParseDouble(this["Scanner Model", "Az_5AzC"]); } set { this["Scanner Model", "Az_5AzC"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Az_5AzS { get { return this.SafeParseDouble(this["Scanner Model", "Az_5AzS"]); } set { this["Scanner Model", "Az_5AzS"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Az_6AzC { get { return this.SafeParseDouble(this["Scanner Model", "Az_6AzC"]); } set { this["Scanner Model", "Az_6AzC"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Az_6AzS { get { return this.SafeParseDouble(this["Scanner Model", "Az_6AzS"]); } set { this["Scanner Model", "Az_6AzS"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Az_7AzC { get { return this.SafeParseDouble(this["Scanner Model", "Az_7AzC"]); } set { this["Scanner Model", "Az_7AzC"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Az_7AzS { get { return this.SafeParseDouble(this["Scanner Model", "Az_7AzS"]); } set { this["Scanner Model", "Az_7AzS"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Az_8AzC { get { return this.SafeParseDouble(this["Scanner Model", "Az_8AzC"]); } set { this["Scanner Model", "Az_8AzC"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Az_8AzS { get { return this.SafeParseDouble(this["Scanner Model", "Az_8AzS"]); } set { this["Scanner Model", "Az_8AzS"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Az_9AzC { get { return this.SafeParseDouble(this["Scanner Model", "Az_9AzC"]); } set { this["Scanner Model", "Az_9AzC"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double Az_9AzS { get { return this.SafeParseDouble(this["Scanner Model", "Az_9AzS"]); } set { this["Scanner Model", "Az_9AzS"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        /// <summary>
        /// The El_ coefficients use the same E6 storage. The raw table fills El_2AzC through
        /// El_8AzS, El_ElS and El_ElC, and the _s variants of El_2AzC, El_2AzS, El_ElS and El_ElC.
        /// </summary>
        public double El_2AzC { get { return this.SafeParseDouble(this["Scanner Model", "El_2AzC"]); } set { this["Scanner Model", "El_2AzC"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double El_2AzS { get { return this.SafeParseDouble(this["Scanner Model", "El_2AzS"]); } set { this["Scanner Model", "El_2AzS"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double El_2AzC_s { get { return this.SafeParseDouble(this["Scanner Model", "El_2AzC_s"]); } set { this["Scanner Model", "El_2AzC_s"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double El_2AzS_s { get { return this.SafeParseDouble(this["Scanner Model", "El_2AzS_s"]); } set { this["Scanner Model", "El_2AzS_s"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double El_4AzC { get { return this.SafeParseDouble(this["Scanner Model", "El_4AzC"]); } set { this["Scanner Model", "El_4AzC"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double El_4AzS { get { return this.SafeParseDouble(this["Scanner Model", "El_4AzS"]); } set { this["Scanner Model", "El_4AzS"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double El_6AzC { get { return this.SafeParseDouble(this["Scanner Model", "El_6AzC"]); } set { this["Scanner Model", "El_6AzC"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double El_6AzS { get { return this.SafeParseDouble(this["Scanner Model", "El_6AzS"]); } set { this["Scanner Model", "El_6AzS"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double El_8AzC { get { return this.SafeParseDouble(this["Scanner Model", "El_8AzC"]); } set { this["Scanner Model", "El_8AzC"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double El_8AzS { get { return this.SafeParseDouble(this["Scanner Model", "El_8AzS"]); } set { this["Scanner Model", "El_8AzS"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double El_ElS { get { return this.SafeParseDouble(this["Scanner Model", "El_ElS"]); } set { this["Scanner Model", "El_ElS"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double El_ElC { get { return this.SafeParseDouble(this["Scanner Model", "El_ElC"]); } set { this["Scanner Model", "El_ElC"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double El_ElS_s { get { return this.SafeParseDouble(this["Scanner Model", "El_ElS_s"]); } set { this["Scanner Model", "El_ElS_s"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double El_ElC_s { get { return this.SafeParseDouble(this["Scanner Model", "El_ElC_s"]); } set { this["Scanner Model", "El_ElC_s"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        /// <summary>
        /// These values are stored under keys containing '+' or '-', such as "A+", which cannot
        /// appear in a C# identifier, so the property names differ from the keys here. The raw
        /// table maps "A_plus" to A_Plus, and XML uses the property name A_Plus as the attribute
        /// name.
        /// </summary>
        public double A_Plus { get { return this.SafeParseDouble(this["Scanner Model", "A+"]); } set { this["Scanner Model", "A+"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double B_Plus { get { return this.SafeParseDouble(this["Scanner Model", "B+"]); } set { this["Scanner Model", "B+"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double D_Plus { get { return this.SafeParseDouble(this["Scanner Model", "D+"]); } set { this["Scanner Model", "D+"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double A_Minus { get { return this.SafeParseDouble(this["Scanner Model", "A-"]); } set { this["Scanner Model", "A-"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double B_Minus { get { return this.SafeParseDouble(this["Scanner Model", "B-"]); } set { this["Scanner Model", "B-"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double C_Minus { get { return this.SafeParseDouble(this["Scanner Model", "C-"]); } set { this["Scanner Model", "C-"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        public double D_Minus { get { return this.SafeParseDouble(this["Scanner Model", "D-"]); } set { this["Scanner Model", "D-"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        /// <summary>
        /// Tc is the last Scanner Model entry; the raw table fills it from the lowercased name
        /// "tc".
        /// </summary>
        public double Tc { get { return this.SafeParseDouble(this["Scanner Model", "Tc"]); } set { this["Scanner Model", "Tc"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        #endregion // Scanner Model

        #region MercuryEncoderCorrection

        /// <summary>
        /// MercuryEncoderCorrection values use E6 like Scanner Model. They have no row in the raw
        /// table, so FillFromRawDataDictionary does not touch them.
        /// </summary>
        public double AZ_K { get { return this.SafeParseDouble(this["MercuryEncoderCorrection", "AZ_K"]); } set { this["MercuryEncoderCorrection", "AZ_K"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double EL_K { get { return this.SafeParseDouble(this["MercuryEncoderCorrection", "EL_K"]); } set { this["MercuryEncoderCorrection", "EL_K"] = value.ToString("E6", CultureInfo.InvariantCulture); } }


        #endregion // MercuryEncoderCorrection

        #region IR-Red laser alignment
        /// <summary>
        /// The IR-Red alignment pair is stored in the round-trip "R" format, so both values read
        /// back exactly.
        /// </summary>
        public double AngularOffset { get { return this.SafeParseDouble(this["IR-Red laser alignment", "AngularOffset"]); } set { this["IR-Red laser alignment", "AngularOffset"] = value.ToString("R", CultureInfo.InvariantCulture); } }
        public double PhaseAngle { get { return this.SafeParseDouble(this["IR-Red laser alignment", "PhaseAngle"]); } set { this["IR-Red laser alignment", "PhaseAngle"] = value.ToString("R", CultureInfo.InvariantCulture); } }

       

        #endregion // IR-Red laser alignment

        #region Self test constants
        /// <summary>
        /// These five properties read and write the same keys as the SelfTestConstants property.
        /// Each is a double, so unlike SelfTestConstants they are included in XmlSerialize and
        /// XmlDeserialize.
        /// </summary>
        public double MirrorQualityThreshold { get { return this.SafeParseDouble(this["Self test constants", "MirrorQualityThreshold"]); } set { this["Self test constants", "MirrorQualityThreshold"] = value.ToString("R", CultureInfo.InvariantCulture); } }
        public double CurrentMirrorOffset { get { return this.SafeParseDouble(this["Self test constants", "CurrentMirrorOffset"]); } set { this["Self test constants", "CurrentMirrorOffset"] = value.ToString("R", CultureInfo.InvariantCulture); } }
        public double MirrorOffsetThreshold { get { return this.SafeParseDouble(this["Self test constants", "MirrorOffsetThreshold"]); } set { this["Self test constants", "MirrorOffsetThreshold"] = value.ToString("R", CultureInfo.InvariantCulture); } }
        public double MirrorStdThreshold { get { return this.SafeParseDouble(this["Self test constants", "MirrorStdThreshold"]); } set { this["Self test constants", "MirrorStdThreshold"] = value.ToString("R", CultureInfo.InvariantCulture); } }
        public double RefArmQualityThreshold { get { return this.SafeParseDouble(this["Self test constants", "RefArmQualityThreshold"]); } set { this["Self test constants", "RefArmQualityThreshold"] = value.ToString("R", CultureInfo.InvariantCulture); } }
        #endregion // Self test constants

        #region SSG Encoder Model

        /// <summary>
        /// The two home values use "R" and keep full precision. The Alpha2 and Beta2 S and C
        /// coefficients below use E6 and keep seven significant digits.
        /// </summary>
        public double ScannerModelSSG_AzimuthHome { get { return this.SafeParseDouble(this["SSG Encoder Model", "AzimuthHome"]); } set { this["SSG Encoder Model", "AzimuthHome"] = value.ToString("R", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_ElevationHome { get { return this.SafeParseDouble(this["SSG Encoder Model", "ElevationHome"]); } set { this["SSG Encoder Model", "ElevationHome"] = value.ToString("R", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Alpha2_S1 { get { return this.SafeParseDouble(this["SSG Encoder Model", "Alpha2_S1"]); } set { this["SSG Encoder Model", "Alpha2_S1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Alpha2_C1 { get { return this.SafeParseDouble(this["SSG Encoder Model", "Alpha2_C1"]); } set { this["SSG Encoder Model", "Alpha2_C1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Alpha2_S2 { get { return this.SafeParseDouble(this["SSG Encoder Model", "Alpha2_S2"]); } set { this["SSG Encoder Model", "Alpha2_S2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Alpha2_C2 { get { return this.SafeParseDouble(this["SSG Encoder Model", "Alpha2_C2"]); } set { this["SSG Encoder Model", "Alpha2_C2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Alpha2_S3 { get { return this.SafeParseDouble(this["SSG Encoder Model", "Alpha2_S3"]); } set { this["SSG Encoder Model", "Alpha2_S3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Alpha2_C3 { get { return this.SafeParseDouble(this["SSG Encoder Model", "Alpha2_C3"]); } set { this["SSG Encoder Model", "Alpha2_C3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Alpha2_S4 { get { return this.SafeParseDouble(this["SSG Encoder Model", "Alpha2_S4"]); } set { this["SSG Encoder Model", "Alpha2_S4"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Alpha2_C4 { get { return this.SafeParseDouble(this["SSG Encoder Model", "Alpha2_C4"]); } set { this["SSG Encoder Model", "Alpha2_C4"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Beta2_S1 { get { return this.SafeParseDouble(this["SSG Encoder Model", "Beta2_S1"]); } set { this["SSG Encoder Model", "Beta2_S1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Beta2_C1 { get { return this.SafeParseDouble(this["SSG Encoder Model", "Beta2_C1"]); } set { this["SSG Encoder Model", "Beta2_C1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Beta2_S2 { get { return this.SafeParseDouble(this["SSG Encoder Model", "Beta2_S2"]); } set { this["SSG Encoder Model", "Beta2_S2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Beta2_C2 { get { return this.SafeParseDouble(this["SSG Encoder Model", "Beta2_C2"]); } set { this["SSG Encoder Model", "Beta2_C2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Beta2_S3 { get { return this.SafeParseDouble(this["SSG Encoder Model", "Beta2_S3"]); } set { this["SSG Encoder Model", "Beta2_S3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Beta2_C3 { get { return this.SafeParseDouble(this["SSG Encoder Model", "Beta2_C3"]); } set { this["SSG Encoder Model", "Beta2_C3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Beta2_S4 { get { return this.SafeParseDouble(this["SSG Encoder Model", "Beta2_S4"]); } set { this["SSG Encoder Model", "Beta2_S4"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Beta2_C4 { get { return this.SafeParseDouble(this["SSG Encoder Model", "Beta2_C4"]); } set { this["SSG Encoder Model", "Beta2_C4"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        #endregion // SSG Encoder Model

        #region SSG Kinematics Model

        /// <summary>
        /// SSG Kinematics keys such as D1, X0 and Y0 repeat Scanner Model key names but live in
        /// their own section. The ScannerModelSSG_ prefix keeps the property names, and therefore
        /// the XML attribute names, distinct from D1, X0 and Y0.
        /// </summary>
        public double ScannerModelSSG_D1 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "D1"]); } set { this["SSG Kinematics Model", "D1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_D2 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "D2"]); } set { this["SSG Kinematics Model", "D2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Alpha1 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Alpha1"]); } set { this["SSG Kinematics Model", "Alpha1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Alpha3 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Alpha3"]); } set { this["SSG Kinematics Model", "Alpha3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        /// <summary>
        /// Each _Con, _S and _C entry is its own key, converted independently with E6, and none of
        /// these SSG values has a row in the raw table.
        /// </summary>
        public double ScannerModelSSG_DeltaTheta_Con { get { return this.SafeParseDouble(this["SSG Kinematics Model", "DeltaTheta_Con"]); } set { this["SSG Kinematics Model", "DeltaTheta_Con"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_DeltaTheta_S1 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "DeltaTheta_S1"]); } set { this["SSG Kinematics Model", "DeltaTheta_S1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_DeltaTheta_C1 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "DeltaTheta_C1"]); } set { this["SSG Kinematics Model", "DeltaTheta_C1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_DeltaTheta_S2 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "DeltaTheta_S2"]); } set { this["SSG Kinematics Model", "DeltaTheta_S2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_DeltaTheta_C2 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "DeltaTheta_C2"]); } set { this["SSG Kinematics Model", "DeltaTheta_C2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_DeltaTheta_S3 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "DeltaTheta_S3"]); } set { this["SSG Kinematics Model", "DeltaTheta_S3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_DeltaTheta_C3 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "DeltaTheta_C3"]); } set { this["SSG Kinematics Model", "DeltaTheta_C3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_DeltaTheta_S4 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "DeltaTheta_S4"]); } set { this["SSG Kinematics Model", "DeltaTheta_S4"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_DeltaTheta_C4 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "DeltaTheta_C4"]); } set { this["SSG Kinematics Model", "DeltaTheta_C4"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Theta_Con { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Theta_Con"]); } set { this["SSG Kinematics Model", "Theta_Con"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Theta_S1 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Theta_S1"]); } set { this["SSG Kinematics Model", "Theta_S1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Theta_C1 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Theta_C1"]); } set { this["SSG Kinematics Model", "Theta_C1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Theta_S2 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Theta_S2"]); } set { this["SSG Kinematics Model", "Theta_S2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Theta_C2 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Theta_C2"]); } set { this["SSG Kinematics Model", "Theta_C2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Theta_S3 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Theta_S3"]); } set { this["SSG Kinematics Model", "Theta_S3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Theta_C3 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Theta_C3"]); } set { this["SSG Kinematics Model", "Theta_C3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Theta_S4 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Theta_S4"]); } set { this["SSG Kinematics Model", "Theta_S4"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Theta_C4 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Theta_C4"]); } set { this["SSG Kinematics Model", "Theta_C4"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_H { get { return this.SafeParseDouble(this["SSG Kinematics Model", "H"]); } set { this["SSG Kinematics Model", "H"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Xi_Con { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Xi_Con"]); } set { this["SSG Kinematics Model", "Xi_Con"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Xi_S1 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Xi_S1"]); } set { this["SSG Kinematics Model", "Xi_S1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Xi_C1 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Xi_C1"]); } set { this["SSG Kinematics Model", "Xi_C1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Xi_S2 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Xi_S2"]); } set { this["SSG Kinematics Model", "Xi_S2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Xi_C2 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Xi_C2"]); } set { this["SSG Kinematics Model", "Xi_C2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Xi_S3 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Xi_S3"]); } set { this["SSG Kinematics Model", "Xi_S3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Xi_C3 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Xi_C3"]); } set { this["SSG Kinematics Model", "Xi_C3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Xi_S4 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Xi_S4"]); } set { this["SSG Kinematics Model", "Xi_S4"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Xi_C4 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Xi_C4"]); } set { this["SSG Kinematics Model", "Xi_C4"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_X0 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "X0"]); } set { this["SSG Kinematics Model", "X0"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_Y0 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "Y0"]); } set { this["SSG Kinematics Model", "Y0"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        /// <summary>
        /// GammaSinBeta and GammaCosBeta are two stored values; nothing here derives one from the
        /// other or keeps them consistent.
        /// </summary>
        public double ScannerModelSSG_GammaSinBeta { get { return this.SafeParseDouble(this["SSG Kinematics Model", "GammaSinBeta"]); } set { this["SSG Kinematics Model", "GammaSinBeta"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_GammaCosBeta { get { return this.SafeParseDouble(this["SSG Kinematics Model", "GammaCosBeta"]); } set { this["SSG Kinematics Model", "GammaCosBeta"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_DeltaZ_Con { get { return this.SafeParseDouble(this["SSG Kinematics Model", "DeltaZ_Con"]); } set { this["SSG Kinematics Model", "DeltaZ_Con"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_DeltaZ_S1 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "DeltaZ_S1"]); } set { this["SSG Kinematics Model", "DeltaZ_S1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_DeltaZ_C1 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "DeltaZ_C1"]); } set { this["SSG Kinematics Model", "DeltaZ_C1"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_DeltaZ_S2 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "DeltaZ_S2"]); } set { this["SSG Kinematics Model", "DeltaZ_S2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_DeltaZ_C2 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "DeltaZ_C2"]); } set { this["SSG Kinematics Model", "DeltaZ_C2"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_DeltaZ_S3 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "DeltaZ_S3"]); } set { this["SSG Kinematics Model", "DeltaZ_S3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_DeltaZ_C3 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "DeltaZ_C3"]); } set { this["SSG Kinematics Model", "DeltaZ_C3"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_DeltaZ_S4 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "DeltaZ_S4"]); } set { this["SSG Kinematics Model", "DeltaZ_S4"] = value.ToString("E6", CultureInfo.InvariantCulture); } }
        public double ScannerModelSSG_DeltaZ_C4 { get { return this.SafeParseDouble(this["SSG Kinematics Model", "DeltaZ_C4"]); } set { this["SSG Kinematics Model", "DeltaZ_C4"] = value.ToString("E6", CultureInfo.InvariantCulture); } }

        #endregion // SSG Kinematics Model

        #endregion // Core Items

        /// <summary>
        /// Walks every row of s_strRawToProp in table order and copies the matching raw value, if
        /// present, into the mapped property through its setter. The value is formatted and stored
        /// exactly as a direct assignment would be. Keys missing from dict leave the current value
        /// untouched instead of clearing it. Because each raw name is lowercased before the lookup,
        /// dict needs lowercase keys unless it was built with a case-insensitive comparer: an entry
        /// keyed "A3_a3" would not match, but "a3_a3" would.
        /// </summary>
        public void FillFromRawDataDictionary(Dictionary<string, double> dict)
        {
            // GetLength(0) is the row count, 107. Column 1 holds the property name and is passed
            // without any case change.
            for (int i = 0; i < s_strRawToProp.GetLength(0); i++)
            {
                FillEntryFromRawDataDictionary( dict, s_strRawToProp[i, 0].ToLower(), s_strRawToProp[i, 1] );
            }
        }
        /// <summary>
        /// Looks up one raw key and, when it is present, sets the property named strProp by
        /// reflection. A name that matches no public property, or a property without a public
        /// setter, is skipped with no error, so a misspelled column 1 in the table simply leaves
        /// that value unset.
        /// </summary>
        private void FillEntryFromRawDataDictionary(Dictionary<string, double> dict, 
            string strKey, string strProp)
        {
            if (dict.ContainsKey(strKey))
            {
                // GetProperty with no binding flags finds only public properties and matches the
                // name case-sensitively, so "B_Plus" is found but "B_plus" would not be.
                PropertyInfo pi = GetType().GetProperty(strProp);
                if (pi != null)
                {
                    // GetSetMethod() returns only a public setter; a read-only property such as
                    // Version would give null here and be skipped.
                    MethodInfo pm = pi.GetSetMethod();
                    if (pm != null)
                    {
                        // The double is boxed into the argument array, and Invoke runs the normal
                        // setter. An E6 property therefore keeps only seven significant digits of
                        // the raw value. An exception thrown inside a setter reaches the caller
                        // wrapped in TargetInvocationException.
                        pm.Invoke(this, new object[] { dict[strKey] });
                    }
                }
            }
        }

        #region IXmlSerialize Members

        /// <summary>
        /// Writes one ClrCfgCompensation element whose attributes are Version and every public
        /// double property, each read through its getter and written in the "R" format.
        /// FiberLengths, SelfTestConstants and the uint version properties are not doubles and are
        /// left out. The caller supplies the writer, positioned where an element may start.
        /// Reflection does not guarantee the order of GetProperties, so attribute order may vary;
        /// XmlDeserialize looks attributes up by name and does not depend on it.
        /// </summary>
        public void XmlSerialize(System.Xml.XmlWriter xw)
        {
            xw.WriteStartElement("ClrCfgCompensation");
            // Version comes from c_nVerNum, so this attribute is written as "1".
            xw.WriteAttributeString("Version", Version.ToString());

            foreach (PropertyInfo pi in GetType().GetProperties())
            {
                // Only properties whose type is exactly double pass this test; double[] and other
                // types are skipped.
                if (pi.PropertyType == typeof(double))
                {
                    MethodInfo pm = pi.GetGetMethod();
                    // The getter re-parses the stored text, so the written value carries any
                    // rounding already applied by E6, F6 or F9. A key holding non-numeric text is
                    // written as "NaN".
                    double d = (double) pm.Invoke(this, null);
                    xw.WriteAttributeString(pi.Name, d.ToString("R", CultureInfo.InvariantCulture));
                }
            }
            // Closes the element, so the caller's next write lands after it rather than inside it.
            xw.WriteEndElement();
        }

        /// <summary>
        /// Expects the reader on the start of a ClrCfgCompensation or ClrCftCompensation element,
        /// and loads every public double property from the attribute of the same name. The element
        /// must carry an integer Version attribute, because int.Parse throws FormatException when
        /// it is missing or not an integer. A property whose attribute is absent is set to 0.0
        /// rather than left unchanged. Every value passes through its setter and takes that
        /// property's storage format.
        /// </summary>
        public void XmlDeserialize(System.Xml.XmlReader xr)
        { 
            // ClrCfgCompensation v1 - current
            // ClrCftCompensation v0 - deprecated
            if (xr.NodeType != XmlNodeType.Element ||
                (xr.Name != "ClrCfgCompensation" && xr.Name != "ClrCftCompensation"))
            {
                // Any other node type or element name stops here with a plain Exception before any
                // property is changed, so a misplaced reader leaves this object as it was.
                throw (new System.Exception("Invalid XML Encountered in ClrCfgCompensation"));
            }

            // MoveToAttribute moves the reader onto the Version attribute. Each later
            // MoveToAttribute(name) still searches the attributes of the same element, so the loop
            // works while the reader sits on an attribute.
            xr.MoveToAttribute("Version");
            int version = int.Parse(xr.Value, CultureInfo.InvariantCulture);
            // The loop is driven by this class's properties, not by the attributes present. XML
            // attributes with no matching double property are ignored, and properties with no
            // attribute take the else branch.
            foreach (PropertyInfo pi in GetType().GetProperties())
            {
                if (pi.PropertyType == typeof(double))
                {
                    if (xr.MoveToAttribute(pi.Name))
                    {
                        MethodInfo pm = pi.GetSetMethod();
                        // double.Parse with the invariant culture accepts "R" output such as
                        // "1.2345678901234567E-05" and also "NaN", but throws FormatException on
                        // other text. If it throws, the properties already processed in this loop
                        // keep their new values.
                        pm.Invoke(this, new object[] { double.Parse(xr.Value, CultureInfo.InvariantCulture) });
                    }
                    else
                    {
                        MethodInfo pm = pi.GetSetMethod();
                        // A missing attribute resets the value to zero; for an E6 property this
                        // stores "0.000000E+000".
                        pm.Invoke(this, new object[] { 0.0 });
                    }
                }
            }
            // After the loop the reader sits on an attribute. Read moves it to the next node after
            // the start tag: the element's first child, or the following node when the element is
            // empty.
            xr.Read();
        }

        /// <summary>
        /// Returns the XML format number c_nVerNum, not MajorVersion, MinorVersion or Revision. As
        /// an int it is not picked up by the double-property loops, so the Version attribute is
        /// written and read separately.
        /// </summary>
        public int Version
        {
            get { return c_nVerNum; }
        }

        #endregion
    }
}
