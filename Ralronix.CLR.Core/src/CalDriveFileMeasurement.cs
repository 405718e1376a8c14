/*
 * Holds one target measurement as a Cartesian point, a nominal point and an
 * azimuth/elevation/range triple, along with target metadata, temperature and face. Values arrive
 * in one of three ways: Parse reads a row with named columns, ParseFromRawData reads a fixed
 * 12-field raw row, and XmlDeserialize reads an element. They leave through ToRawDataString or
 * XmlSerialize. Point and AER are separate objects, so setting one never updates the other.
 * Calibrate corrects AER with a TMapper's coefficients and then rebuilds Point from AER. When the
 * stored FrontSite disagrees with the face implied by elevation, Calibrate moves to the other
 * face, corrects there, and moves back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Xml;
using Ralronix.CLR.MathLibCS;


namespace Ralronix.CLR.Core
{
    #region CalDriveFileMeasurement class

    // This class represents a single measurement within a CalDriveFile.

    public class CalDriveFileMeasurement : System.ICloneable
    {
        #region Fields

        /// <summary>
        /// Written as the Version attribute. XmlDeserialize reads DriftVerification only when the
        /// version is above 1, MeasurementTime above 2, and the B89 values above 3. A new
        /// serialized attribute therefore needs this raised and a matching version gate on read.
        /// </summary>
        private const int c_nVerNum = 4;    // version number for serialized object
        /// <summary>
        /// Degrees-to-radians factor. PrivateCalibrate applies it to every angular mapper
        /// coefficient but not to the distance coefficients.
        /// </summary>
        private const double D2R = (Math.PI / 180);
        private const double PIo4 = (Math.PI / 4);
        /// <summary>
        /// Set by the parsing constructor and carried over by CopyFrom. Nothing else in this class
        /// reads it.
        /// </summary>
        public CalDriveFile DriveFile = null;
        /// <summary>
        /// Cleared by Reset, copied and serialized. No method here ever sets it to true.
        /// </summary>
        public bool MeasurementComplete = false;
        /// <summary>
        /// Measured Cartesian position, reached through the X/Y/Z properties. Calibrate and
        /// PrivateCalibrate reassign it from AER.ToAsiPoint3D(), so after calibration it is derived
        /// from the corrected angles and range.
        /// </summary>
        public AsiPoint3D Point = new AsiPoint3D();
        /// <summary>
        /// Nominal position. It is set only by Parse, CopyFrom and XmlDeserialize, and calibration
        /// does not change it.
        /// </summary>
        public AsiPoint3D PointNom = new AsiPoint3D();
        public string TargetName;
        public TargetType TargetType;

        public double Confidence;
        /// <summary>
        /// Angles are in radians once Parse has run, because Parse converts from degrees.
        /// ParseFromRawData and XmlDeserialize store the text value unchanged, so their sources
        /// must already hold radians.
        /// </summary>
        public AzElRange AER = new AzElRange();
        public double SearchRadius;
        /// <summary>
        /// PrivateCalibrate subtracts the mapper's dTc from this value to scale every
        /// temperature-dependent coefficient.
        /// </summary>
        public double Temperature;
        /// <summary>
        /// Face the measurement is meant to be on. Calibrate compares it with the face implied by
        /// El. A back-face shiny tooling ball is encoded as target type 200 in the raw format.
        /// </summary>
        public bool FrontSite = true;
        bool _bDriftVerification = false;
        /// <summary>
        /// Defaults to the moment of construction and is serialized as Ticks.
        /// </summary>
        DateTime _measurementTime = DateTime.Now;
        /// <summary>
        /// The B89 values are copied and serialized here but are not computed anywhere in this
        /// class.
        /// </summary>
        public double B89MPE = 0;
        public double B89SignedError = 0;
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves every field at the initialisers above, with fresh Point, PointNom and AER
        /// objects.
        /// </summary>
        public CalDriveFileMeasurement() { }
        /// <summary>
        /// DriveFile is assigned before Parse runs. Any exception thrown by Parse escapes the
        /// constructor.
        /// </summary>
        public CalDriveFileMeasurement(CalDriveFile df, string[] strs, List<string> arrColumns, double rLinearConversion)
        {

            DriveFile = df;
            Parse(strs, arrColumns, rLinearConversion);
        }
        public CalDriveFileMeasurement(CalDriveFileMeasurement dfmIn) { CopyFrom(dfmIn); }
        /// <summary>
        /// Copies values through the forwarding properties into this instance's existing Point,
        /// PointNom and AER objects. This instance therefore keeps its own objects rather than
        /// sharing the source's, while DriveFile is assigned directly from the source.
        /// </summary>
        public void CopyFrom(CalDriveFileMeasurement dfmIn)
        {
            DriveFile = dfmIn.DriveFile;
            MeasurementComplete = dfmIn.MeasurementComplete;
            TargetName = dfmIn.TargetName; TargetType = dfmIn.TargetType;
            Confidence = dfmIn.Confidence;
            X = dfmIn.X; Y = dfmIn.Y; Z = dfmIn.Z;
            Xnom = dfmIn.Xnom; Ynom = dfmIn.Ynom; Znom = dfmIn.Znom;
            Range = dfmIn.Range; Az = dfmIn.Az; El = dfmIn.El;
            SearchRadius = dfmIn.SearchRadius; FrontSite = dfmIn.FrontSite;
            Temperature = dfmIn.Temperature; DriftVerification = dfmIn.DriftVerification;
            _measurementTime = dfmIn._measurementTime;
            B89MPE = dfmIn.B89MPE;
            B89SignedError = dfmIn.B89SignedError;
        }
        #endregion

        #region Interfaces
        /// <summary>
        /// X, Y and Z forward to whatever object Point currently refers to. Calibration can replace
        /// that object.
        /// </summary>
        public double X { get { return Point.X; } set { Point.X = value; } }
        public double Y { get { return Point.Y; } set { Point.Y = value; } }
        public double Z { get { return Point.Z; } set { Point.Z = value; } }
        public double Xnom { get { return PointNom.X; } set { PointNom.X = value; } }
        public double Ynom { get { return PointNom.Y; } set { PointNom.Y = value; } }
        public double Znom { get { return PointNom.Z; } set { PointNom.Z = value; } }
        /// <summary>
        /// Range, Az and El forward to AER. Changing them does not move Point until something
        /// rebuilds Point from AER.
        /// </summary>
        public double Range { get { return AER.Range; } set { AER.Range = value; } }
        public double Az { get { return AER.Az; } set { AER.Az = value; } }
        public double El { get { return AER.El; } set { AER.El = value; } }
        public bool DriftVerification { get { return _bDriftVerification; } set { _bDriftVerification = value; } }
        public DateTime MeasurementTime { get { return _measurementTime; } set { _measurementTime = value; } }
        #endregion
        #region Public Methods

        /// <summary>
        /// Requires exactly 13 values and 13 column names, paired by position, and throws a bare
        /// Exception otherwise. Unknown column names are skipped, a repeated name lets its later
        /// value win, and fields without a column keep their previous values. Temperature and
        /// FrontSite are never set here. Lengths are multiplied by rLinearConversion, so X "2.5"
        /// with a conversion of 1000 becomes 2500. Angles are converted from degrees, so Az "90"
        /// becomes about 1.5708.
        /// </summary>
        public void Parse(string[] strs, List<string> arrColumns, double rLinearConversion)
        {
            int ncIndex;
            string strValue;

            if (strs.Length != 13 || arrColumns.Count != 13) throw new Exception();

            for (ncIndex = 0; ncIndex < 13; ncIndex++)
            {
                strValue = strs[ncIndex];
                switch (arrColumns[ncIndex])
                {
                    case "TargetName": TargetName = strs[ncIndex]; break;
                    // The absolute value is taken, so "-3" and "3" both give type 3. This integer
                    // parse is given no culture, unlike the doubles around it.
                    case "TargetType": TargetType = (TargetType)Math.Abs(System.Int32.Parse(strs[ncIndex])); break;
                    // A malformed number throws a FormatException, which leaves fields from
                    // earlier columns already assigned.
                    case "Confidence": Confidence = double.Parse(strValue, CultureInfo.InvariantCulture); break;
                    case "X": X = double.Parse(strValue, CultureInfo.InvariantCulture) * rLinearConversion; break;
                    case "Y": Y = double.Parse(strValue, CultureInfo.InvariantCulture) * rLinearConversion; break;
                    case "Z": Z = double.Parse(strValue, CultureInfo.InvariantCulture) * rLinearConversion; break;
                    case "Xnom": Xnom = double.Parse(strValue, CultureInfo.InvariantCulture) * rLinearConversion; break;
                    case "Ynom": Ynom = double.Parse(strValue, CultureInfo.InvariantCulture) * rLinearConversion; break;
                    case "Znom": Znom = double.Parse(strValue, CultureInfo.InvariantCulture) * rLinearConversion; break;
                    case "Range": Range = double.Parse(strValue, CultureInfo.InvariantCulture) * rLinearConversion; break;
                    case "Az": Az = double.Parse(strValue, CultureInfo.InvariantCulture) * Math.PI / 180; break;
                    case "El": El = double.Parse(strValue, CultureInfo.InvariantCulture) * Math.PI / 180; break;
                    case "SearchRadius": SearchRadius = double.Parse(strValue, CultureInfo.InvariantCulture) * rLinearConversion; break;
                }
            }
        }
        /// <summary>
        /// Expects 12 split fields and ignores the first three, which ToRawDataString fills with
        /// view, target and the literal 1. Fields 3 to 11 are read as Az, El, Range, Confidence, X,
        /// Y, Z, Temperature and target type, with angles kept as given. It returns false on the
        /// first field that fails. AER, Confidence and Temperature values read before that failure
        /// stay written.
        /// </summary>
        public bool ParseFromRawData(string[] strs)
        {
            if (strs.Length != 12) return false;
            int varTT;
            // These locals hide the X/Y/Z properties. Point is updated only once every field has
            // parsed.
            double X, Y, Z;

            if (!double.TryParse(strs[3], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out this.AER.Az)) return false;
            if (!double.TryParse(strs[4], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out this.AER.El)) return false;
            if (!double.TryParse(strs[5], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out this.AER.Range)) return false;
            if (!double.TryParse(strs[6], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out this.Confidence)) return false;
            if (!double.TryParse(strs[7], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out X)) return false;
            if (!double.TryParse(strs[8], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out Y)) return false;
            if (!double.TryParse(strs[9], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out Z)) return false;
            if (!double.TryParse(strs[10], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out this.Temperature)) return false;
            if (!int.TryParse(strs[11], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out varTT)) return false;
            this.Point.XYZ(X, Y, Z);
            // Type 200 is the raw encoding of a back-face shiny tooling ball. It mirrors the
            // encoding in ToRawDataString.
            if (varTT == 200)
            {
                this.TargetType = TargetType.TGT_TOOLING_BALL_SHINY;
                this.FrontSite = false;
            }
            else
            {
                this.TargetType = (TargetType)varTT;
                this.FrontSite = true;
            }
            return true;
        }
        /// <summary>
        /// Builds the tab-separated 12-field line that ParseFromRawData reads back. Doubles use
        /// round-trip "R" formatting with the invariant culture, so values survive a save and
        /// reload exactly. The line is always written as front face: a back-face measurement is
        /// flipped before it is written.
        /// </summary>
        public String ToRawDataString(int nView, int nTarget)
        {
            StringBuilder strb = new StringBuilder();
            strb.Append(nView.ToString());
            strb.Append("\t");
            strb.Append(nTarget.ToString());
            strb.Append("\t");
            strb.Append("1");
            strb.Append("\t");
            AzElRange aer = new AzElRange(AER);
            AsiPoint3D pt = new AsiPoint3D(this.Point);
            // sin(2·dAngle) equals sin(π/2 − El), which is cos El. The test is therefore cos El ≥
            // 0. For example, El = 1.745 (about 100°) gives a negative cosine and counts as back
            // face.
            double dAngle = ((Math.PI / 2.0) - this.AER.El) / 2.0;
            double dSine = Math.Sin(2.0 * dAngle);
            bool bT2_FrontSite = (dSine >= 0.0);
            if (!bT2_FrontSite)
            {
                // Only the local copy is flipped, with whatever AzElRange.Flip returns. The
                // written XYZ comes from the flipped angles, not from this.Point, and this
                // object's AER stays unchanged.
                aer = aer.Flip();
                pt = aer.ToAsiPoint3D();
            }
            strb.Append(aer.Az.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            strb.Append("\t");
            strb.Append(aer.El.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            strb.Append("\t");
            strb.Append(aer.Range.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            strb.Append("\t");
            strb.Append(this.Confidence.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            strb.Append("\t");
            strb.Append(pt.X.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            strb.Append("\t");
            strb.Append(pt.Y.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            strb.Append("\t");
            strb.Append(pt.Z.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            strb.Append("\t");
            strb.Append(this.Temperature.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); strb.Append("\t");
            int nTT = (int)this.TargetType;
            // Any other type, or a front-face shiny ball, is written as its plain enum integer.
            if (this.TargetType == TargetType.TGT_TOOLING_BALL_SHINY && !this.FrontSite)
            {
                nTT = 200; // write shiny tooling ball as T200, since Fringe won't fit T48 in the line
            }
            strb.Append(nTT.ToString());
            return strb.ToString();
        }
        /// <summary>
        /// Marks the point as unmeasured by setting the coordinates and angles to NaN. Name, type,
        /// nominal point, temperature, face and search radius are kept.
        /// </summary>
        public void Reset()
        {
            this.MeasurementComplete = false;
            this.Confidence = 0;
            X = Y = Z = Double.NaN;
            Range = Az = El = Double.NaN;
        }
        /// <summary>
        /// Shorthand for a forward correction, with bCal set to true.
        /// </summary>
        public void Calibrate(TMapper Mapper) { this.Calibrate(true, Mapper); }
        /// <summary>
        /// Works out the face from cos El and compares it with FrontSite. On a mismatch it remaps
        /// the angles: Az moves by π toward zero and El becomes −π − El. The remap is its own
        /// inverse, so applying it again after the correction restores the original face. For
        /// example, Az 2.0 and El −1.0 become −1.1416 and −2.1416, and the second remap turns them
        /// back into 2.0 and −1.0.
        /// </summary>
        public void Calibrate(bool bCal, TMapper Mapper)
        {
            //Do the initial guess based on this.AER
            bool bT1_FrontSite;
            bool bExternalFrameCorrection = false;

            double dAngle = ((Math.PI / 2.0) - this.El) / 2.0;
            double dSine = Math.Sin(2.0 * dAngle);
            bT1_FrontSite = (dSine >= 0.0);
            bExternalFrameCorrection = false;
            if (this.FrontSite != bT1_FrontSite)
            {
                this.Az = this.Az + (this.Az < 0 ? Math.PI : -Math.PI);
                System.Diagnostics.Debug.Assert(-Math.PI <= this.Az && this.Az <= Math.PI);
                this.El = -Math.PI - this.El;   //up down flip is done right away
                bExternalFrameCorrection = true;
            }
            // With bCal true the mapper correction is applied forward. With false the loop
            // searches for the raw AER whose correction reproduces the current values. Each pass
            // subtracts the leftover error from the guess, for up to 100 passes, stopping once all
            // three errors are below 1e-12. If no pass converges, the last guess is kept. Example:
            // a correction adding 0.001 to range with a desired range of 5 gives a first guess of
            // 4.999 and stops on the second pass. With a null Mapper the first pass has zero
            // error.
            if (bCal)
            {
                PrivateCalibrate(Mapper);
            }
            else
            {
                //This code back propagates uncalibrated point to do new guess
                //needed to support patch file updates for multi-cal files.
                double newRange = this.Range, newAz = this.Az, newEl = this.El;
                double desiredRange = this.Range, desiredAz = this.Az, desiredEl = this.El;
                for (int i = 0; i < 100; i++)
                {
                    this.Range = newRange;
                    this.Az = newAz;
                    this.El = newEl;
                    PrivateCalibrate(Mapper);
                    double rangeError = this.Range - desiredRange;
                    double azError = this.Az - desiredAz;
                    double elError = this.El - desiredEl;
                    if (Math.Abs(rangeError) < 1e-12 && Math.Abs(azError) < 1e-12 && Math.Abs(elError) < 1e-12) break;
                    newRange -= rangeError;
                    newAz -= azError;
                    newEl -= elError;

                }
                // Leaving the loop, AER still holds the corrected values, so the uncorrected guess
                // is restored and Point is rebuilt from it.
                this.Range = newRange; this.Az = newAz; this.El = newEl;
                this.Point = this.AER.ToAsiPoint3D();
            }
            // Undoes the face remap made at the start so the result is back on the face FrontSite
            // asks for. Point is rebuilt again so it matches the final angles.
            if (bExternalFrameCorrection)
            {
                this.Az = this.Az + (this.Az < 0 ? Math.PI : -Math.PI);
                System.Diagnostics.Debug.Assert(-Math.PI <= this.Az && this.Az <= Math.PI);
                this.El = -Math.PI - this.El;   //up down flip is done right away
                this.Point = this.AER.ToAsiPoint3D();
            }
        }//Calibrate

        /// <summary>
        /// Returns with nothing changed when Mapper is null. Otherwise it converts the mapper's
        /// angular coefficients to radians and builds harmonic series in azimuth for the D2, A1, A2
        /// and A3 terms. It then adds range, azimuth and elevation increments to AER and rebuilds
        /// Point. dA2_a1, dA2_b1, dD2_a2 and dD2_b2 are fixed at zero, so those terms contribute
        /// nothing.
        /// </summary>
        private void PrivateCalibrate(TMapper Mapper)
        {
            if (Mapper == null) return;
            // Class Constants

            double dA1 = D2R * Mapper.dA1;
            double dA2 = D2R * Mapper.dA2;
            double dA3 = D2R * Mapper.dA3;
            double dAx = D2R * Mapper.dAx;
            double dAy = D2R * Mapper.dAy;

            double dA1_s = D2R * Mapper.dA1_s;
            double dA2_s = D2R * Mapper.dA2_s;
            double dA3_s = D2R * Mapper.dA3_s;
            double dAx_s = D2R * Mapper.dAx_s;
            double dAy_s = D2R * Mapper.dAy_s;
            double dD1 = (Mapper.dD1);
            double dD2 = (Mapper.dD2);
            double dD2_s = (Mapper.dD2_s);
            double dX0 = (Mapper.dX0);
            double dY0 = (Mapper.dY0);

            //  A1 Constants
            double dA1_a1 = D2R * Mapper.dA1_a1;
            double dA1_b1 = D2R * Mapper.dA1_b1;
            double dA1_a2 = D2R * Mapper.dA1_a2;
            double dA1_b2 = D2R * Mapper.dA1_b2;
            double dA1_a2_s = D2R * Mapper.dA1_a2_s;
            double dA1_b2_s = D2R * Mapper.dA1_b2_s;
            double dA1_a3 = D2R * Mapper.dA1_a3;
            double dA1_b3 = D2R * Mapper.dA1_b3;
            double dA1_a4 = D2R * Mapper.dA1_a4;
            double dA1_b4 = D2R * Mapper.dA1_b4;
            double dA1_a5 = D2R * Mapper.dA1_a5;
            double dA1_b5 = D2R * Mapper.dA1_b5;
            double dA1_a6 = D2R * Mapper.dA1_a6;
            double dA1_b6 = D2R * Mapper.dA1_b6;
            double dA1_a7 = D2R * Mapper.dA1_a7;
            double dA1_b7 = D2R * Mapper.dA1_b7;
            double dA1_a8 = D2R * Mapper.dA1_a8;
            double dA1_b8 = D2R * Mapper.dA1_b8;
            double dA1_a9 = D2R * Mapper.dA1_a9;
            double dA1_b9 = D2R * Mapper.dA1_b9;

            // A2 Constants
            double dA2_a1 = 0;
            double dA2_b1 = 0;
            double dA2_a3 = D2R * Mapper.dA2_a3;
            double dA2_b3 = D2R * Mapper.dA2_b3;
            double dA2_a5 = D2R * Mapper.dA2_a5;
            double dA2_b5 = D2R * Mapper.dA2_b5;
            double dA2_a7 = D2R * Mapper.dA2_a7;
            double dA2_b7 = D2R * Mapper.dA2_b7;
            double dA2_a9 = D2R * Mapper.dA2_a9;
            double dA2_b9 = D2R * Mapper.dA2_b9;

            // A3 Constants
            double dA3_a1 = D2R * Mapper.dA3_a1;
            double dA3_b1 = D2R * Mapper.dA3_b1;
            double dA3_a2 = D2R * Mapper.dA3_a2;
            double dA3_b2 = D2R * Mapper.dA3_b2;
            double dA3_a2_s = D2R * Mapper.dA3_a2_s;
            double dA3_b2_s = D2R * Mapper.dA3_b2_s;
            double dA3_a3 = D2R * Mapper.dA3_a3;
            double dA3_b3 = D2R * Mapper.dA3_b3;
            double dA3_a4 = D2R * Mapper.dA3_a4;
            double dA3_b4 = D2R * Mapper.dA3_b4;
            double dA3_a5 = D2R * Mapper.dA3_a5;
            double dA3_b5 = D2R * Mapper.dA3_b5;
            double dA3_a6 = D2R * Mapper.dA3_a6;
            double dA3_b6 = D2R * Mapper.dA3_b6;
            double dA3_a7 = D2R * Mapper.dA3_a7;
            double dA3_b7 = D2R * Mapper.dA3_b7;
            double dA3_a8 = D2R * Mapper.dA3_a8;
            double dA3_b8 = D2R * Mapper.dA3_b8;
            double dA3_a9 = D2R * Mapper.dA3_a9;
            double dA3_b9 = D2R * Mapper.dA3_b9;

            // D2 Constants
            double dD2_a1 = (Mapper.dD2_a1);
            double dD2_b1 = (Mapper.dD2_b1);
            double dD2_a2 = 0;
            double dD2_b2 = 0;

            //Az Constants
            double dAz_AzC = D2R * Mapper.dAz_AzC;
            double dAz_AzS = D2R * Mapper.dAz_AzS;
            double dAz_AzC_s = D2R * Mapper.dAz_AzC_s;
            double dAz_AzS_s = D2R * Mapper.dAz_AzS_s;
            double dAz_2AzC = D2R * Mapper.dAz_2AzC;
            double dAz_2AzS = D2R * Mapper.dAz_2AzS;
            double dAz_3AzS = D2R * Mapper.dAz_3AzS;
            double dAz_3AzC = D2R * Mapper.dAz_3AzC;
            double dAz_4AzS = D2R * Mapper.dAz_4AzS;
            double dAz_4AzC = D2R * Mapper.dAz_4AzC;
            double dAz_5AzS = D2R * Mapper.dAz_5AzS;
            double dAz_5AzC = D2R * Mapper.dAz_5AzC;
            double dAz_6AzS = D2R * Mapper.dAz_6AzS;
            double dAz_6AzC = D2R * Mapper.dAz_6AzC;
            double dAz_7AzS = D2R * Mapper.dAz_7AzS;
            double dAz_7AzC = D2R * Mapper.dAz_7AzC;
            double dAz_8AzS = D2R * Mapper.dAz_8AzS;
            double dAz_8AzC = D2R * Mapper.dAz_8AzC;
            double dAz_9AzS = D2R * Mapper.dAz_9AzS;
            double dAz_9AzC = D2R * Mapper.dAz_9AzC;

            // El Constants
            double dEl_2AzC = D2R * Mapper.dEl_2AzC;
            double dEl_2AzS = D2R * Mapper.dEl_2AzS;
            double dEl_2AzC_s = D2R * Mapper.dEl_2AzC_s;
            double dEl_2AzS_s = D2R * Mapper.dEl_2AzS_s;
            double dEl_4AzC = D2R * Mapper.dEl_4AzC;
            double dEl_4AzS = D2R * Mapper.dEl_4AzS;
            double dEl_6AzC = D2R * Mapper.dEl_6AzC;
            double dEl_6AzS = D2R * Mapper.dEl_6AzS;
            double dEl_8AzC = D2R * Mapper.dEl_8AzC;
            double dEl_8AzS = D2R * Mapper.dEl_8AzS;
            double dEl_ElS = D2R * Mapper.dEl_ElS;
            double dEl_ElC = D2R * Mapper.dEl_ElC;
            double dEl_ElS_s = D2R * Mapper.dEl_ElS_s;
            double dEl_ElC_s = D2R * Mapper.dEl_ElC_s;

            // General constants
            double dA_plus = Mapper.dA_plus;
            double dB_plus = Mapper.dB_plus;
            double dD_plus = (Mapper.dD_plus);
            double dA_minus = Mapper.dA_minus;
            double dB_minus = Mapper.dB_minus;
            double dC_minus = D2R * Mapper.dC_minus;
            double dD_minus = (Mapper.dD_minus);

            // Temperature offset that multiplies every coefficient ending in _s. For example, a
            // Temperature of 25 with dTc of 20 gives dT2 = 5, so A1 gains 5·dA1_s.
            double dT2 = 0.0;
            dT2 = this.Temperature - Mapper.dTc;

            double dR_bar = this.Range;//translation only
            double dElevation = Math.Asin(Math.Sin(this.El));//since no more rotation, dElevation = this.Elevation
            // A range of zero or less leaves AER and Point unchanged. The corrections below also
            // divide by dR_bar.
            if (dR_bar > 0.0)//no attempt to correct points with dR_bar <= 0.0
            {

                double dAzimuth = this.Az;//azimuth rotation only

                //Fixed equations to get corrections (deltas) not full corrected values
                double dDegElevation = (Math.PI / 2.0) - this.El;
                System.Diagnostics.Debug.Assert(this.El <= Math.PI / 2);
                double dAngle = (dDegElevation / 2.0);
                // Folds a back-face elevation onto the front face for the polynomial terms. For
                // example, El = −2.0 has a negative cosine and becomes −π + 2 ≈ −1.1416.
                double dDegHalfElt = System.Math.Cos(this.El) >= 0 ? this.El : -Math.PI - this.El;
                double dSin_Azimuth = System.Math.Sin(dAzimuth);
                double dCos_Azimuth = System.Math.Cos(dAzimuth);
                double dSin_2Azimuth = System.Math.Sin(2.0 * dAzimuth);
                double dCos_2Azimuth = System.Math.Cos(2.0 * dAzimuth);
                double dSin_3Azimuth = System.Math.Sin(3.0 * dAzimuth);
                double dCos_3Azimuth = System.Math.Cos(3.0 * dAzimuth);
                double dSin_4Azimuth = System.Math.Sin(4.0 * dAzimuth);
                double dCos_4Azimuth = System.Math.Cos(4.0 * dAzimuth);
                double dSin_5Azimuth = System.Math.Sin(5.0 * dAzimuth);
                double dCos_5Azimuth = System.Math.Cos(5.0 * dAzimuth);
                double dSin_6Azimuth = System.Math.Sin(6.0 * dAzimuth);
                double dCos_6Azimuth = System.Math.Cos(6.0 * dAzimuth);
                double dSin_Angle = System.Math.Sin(dAngle);
                double dCos_Angle = System.Math.Cos(dAngle);
                double dSin_2Angle = System.Math.Sin(2.0 * dAngle);
                double dSin_7Azimuth = System.Math.Sin(7.0 * dAzimuth);
                double dCos_7Azimuth = System.Math.Cos(7.0 * dAzimuth);
                double dSin_8Azimuth = System.Math.Sin(8.0 * dAzimuth);
                double dCos_8Azimuth = System.Math.Cos(8.0 * dAzimuth);
                double dSin_9Azimuth = System.Math.Sin(9.0 * dAzimuth);
                double dCos_9Azimuth = System.Math.Cos(9.0 * dAzimuth);

                // The X0 and Y0 offsets are divided by range, so their angular effect shrinks with
                // distance. For example, dX0 = 0.01 at a range of 10 adds 0.001 to dAyCorr.
                double dAyCorr = dAy + dAy_s * dT2 + dX0 / dR_bar;
                double dAxCorr = dAx + dAx_s * dT2 - dY0 / dR_bar;
                // Sign of cos El. It adds the A_minus, B_minus, C_minus and D_minus terms on one
                // face and subtracts them on the other. The azimuth increment is divided by
                // dSin_2Angle, which is cos El, so it grows without bound as El nears ±π/2.
                int iSin2Angle = dSin_2Angle >= 0 ? +1 : -1;

                // D2 Corrections
                double dD2corr = dD2 + dD2_s * dT2
                            + (dD2_a1 * dSin_Azimuth + dD2_b1 * dCos_Azimuth)
                            + (dD2_a2 * dSin_2Azimuth + dD2_b2 * dCos_2Azimuth);

                // A1 Corrections
                double dA1corr = dA1 + dA1_s * dT2

                   + dA1_a1 * dSin_Azimuth + dA1_b1 * dCos_Azimuth

                   + dA1_a3 * dSin_3Azimuth + dA1_b3 * dCos_3Azimuth

                   + (dA1_a2 + dA1_a2_s * dT2) * dSin_2Azimuth + (dA1_b2 + dA1_b2_s * dT2) * dCos_2Azimuth

                   + dA1_a4 * dSin_4Azimuth + dA1_b4 * dCos_4Azimuth

                   + dA1_a5 * dSin_5Azimuth + dA1_b5 * dCos_5Azimuth

                   + dA1_a6 * dSin_6Azimuth + dA1_b6 * dCos_6Azimuth

                   + dA1_a7 * dSin_7Azimuth + dA1_b7 * dCos_7Azimuth

                   + dA1_a8 * dSin_8Azimuth + dA1_b8 * dCos_8Azimuth

                   + dA1_a9 * dSin_9Azimuth + dA1_b9 * dCos_9Azimuth;

                // A2 Corrections
                double dA2corr = dA2 + dA2_s * dT2

                   + dA2_a1 * dSin_Azimuth + dA2_b1 * dCos_Azimuth

                   + dA2_a3 * dSin_3Azimuth + dA2_b3 * dCos_3Azimuth

                   + dA2_a5 * dSin_5Azimuth + dA2_b5 * dCos_5Azimuth

                   + dA2_a7 * dSin_7Azimuth + dA2_b7 * dCos_7Azimuth

                   + dA2_a9 * dSin_9Azimuth + dA2_b9 * dCos_9Azimuth;

                // A3 Corrections
                double dA3corr = dA3 + dA3_s * dT2

                           + dA3_a1 * dSin_Azimuth + dA3_b1 * dCos_Azimuth

                           + dA3_a3 * dSin_3Azimuth + dA3_b3 * dCos_3Azimuth

                           + (dA3_a2 + dA3_a2_s * dT2) * dSin_2Azimuth + (dA3_b2 + dA3_b2_s * dT2) * dCos_2Azimuth

                           + dA3_a4 * dSin_4Azimuth + dA3_b4 * dCos_4Azimuth

                           + dA3_a5 * dSin_5Azimuth + dA3_b5 * dCos_5Azimuth

                           + dA3_a6 * dSin_6Azimuth + dA3_b6 * dCos_6Azimuth

                           + dA3_a7 * dSin_7Azimuth + dA3_b7 * dCos_7Azimuth

                           + dA3_a8 * dSin_8Azimuth + dA3_b8 * dCos_8Azimuth

                           + dA3_a9 * dSin_9Azimuth + dA3_b9 * dCos_9Azimuth;

                // Range Corrections
                double dRange = dD1 * dSin_2Angle + dD2corr * (2.0 * dSin_Angle - 1.0);

                // Azimuth Corrections
                double dAz = (-2.0 * dA1corr * dSin_Angle * dSin_Angle + 2.0 * dA3corr * dSin_Angle - dAyCorr * dSin_Azimuth + dAxCorr * dCos_Azimuth) / dSin_2Angle

                           - ((dAz_AzS + dAz_AzS_s * dT2) * dSin_Azimuth + (dAz_AzC + dAz_AzC_s * dT2) * dCos_Azimuth)

                           - (dAz_3AzS * dSin_3Azimuth + dAz_3AzC * dCos_3Azimuth)

                           + (dAz_2AzS * dSin_2Azimuth + dAz_2AzC * dCos_2Azimuth)

                           + (dAz_4AzS * dSin_4Azimuth + dAz_4AzC * dCos_4Azimuth)

                           - (dAz_5AzS * dSin_5Azimuth + dAz_5AzC * dCos_5Azimuth)

                           + (dAz_6AzS * dSin_6Azimuth + dAz_6AzC * dCos_6Azimuth)

                           - dAz_7AzS * dSin_7Azimuth - dAz_7AzC * dCos_7Azimuth

                           + dAz_8AzS * dSin_8Azimuth + dAz_8AzC * dCos_8Azimuth

                           - dAz_9AzS * dSin_9Azimuth - dAz_9AzC * dCos_9Azimuth;

                // Elevation Corrections

                double dEl = -2.0 * dA2corr
                           - 2.0 * dD1 * dCos_Angle * dCos_Angle / dR_bar - 2.0 * dD2corr * dCos_Angle / dR_bar
                           + dAyCorr * dCos_Azimuth + dAxCorr * dSin_Azimuth

                           - (dEl_2AzS + dEl_2AzS_s * dT2) * dSin_2Azimuth
                           - (dEl_2AzC + dEl_2AzC_s * dT2) * dCos_2Azimuth

                           - dEl_4AzS * dSin_4Azimuth
                           - dEl_4AzC * dCos_4Azimuth

                           - dEl_6AzS * dSin_6Azimuth
                           - dEl_6AzC * dCos_6Azimuth

                           - dEl_8AzS * dSin_8Azimuth
                           - dEl_8AzC * dCos_8Azimuth

                           - (dEl_ElS + dEl_ElS_s * dT2) * dSin_Angle
                           - (dEl_ElC + dEl_ElC_s * dT2) * dCos_Angle

                           - dA_plus * dDegHalfElt * dDegHalfElt
                           - dB_plus * dDegHalfElt
                           - dD_plus * dDegHalfElt * dDegHalfElt * dDegHalfElt

                           - iSin2Angle * (dA_minus * dDegHalfElt * dDegHalfElt + dB_minus * dDegHalfElt + dC_minus + dD_minus * dDegHalfElt * dDegHalfElt * dDegHalfElt);

                // With El = 0 the range increment works out to dD1 + (2·0.7071 − 1)·dD2corr, which
                // is dD1 + 0.4142·dD2corr.
                this.Range = dR_bar + dRange;

                // The sum is not wrapped back into [−π, π] here.
                this.Az = dAzimuth + dAz;//apply increment to tracker azimuth to get corrected sensor azimuth

                // π/2 − 2·dAngle is the incoming El, so this is simply El + dEl.
                this.El = (Math.PI / 2.0) - 2.0 * dAngle + dEl;//apply increment to tracker elevation to get corrected sensor elevation

                // gives drive file Point.X from aer coordinates
                this.Point = this.AER.ToAsiPoint3D();
            }
        }

        #endregion
        #region System.ICloneable Interface

        /// <summary>
        /// Goes through the copy constructor. The clone shares DriveFile but has its own point and
        /// angle objects.
        /// </summary>
        public System.Object Clone()
        {
            CalDriveFileMeasurement cdfmClone = new CalDriveFileMeasurement(this);
            return cdfmClone;
        }

        #endregion

        #region XmlSerialization

        public int Version { get { return c_nVerNum; } }
        /// <summary>
        /// Writes one element with every value as an attribute. Doubles use "R" with the invariant
        /// culture, booleans their "True"/"False" text, TargetType its enum name, and the time its
        /// Ticks, so the DateTime Kind is not kept. Attribute names and the Version number must
        /// stay in step with XmlDeserialize.
        /// </summary>
        public void XmlSerialize(XmlWriter xw)
        {
            xw.WriteStartElement("ClrCalDriveFileMeasurement");
            xw.WriteAttributeString("Version", this.Version.ToString());
            xw.WriteAttributeString("MeasurementComplete", this.MeasurementComplete.ToString());
            xw.WriteAttributeString("TargetName", this.TargetName);
            xw.WriteAttributeString("TargetType", this.TargetType.ToString());
            xw.WriteAttributeString("Confidence", this.Confidence.ToString("R", CultureInfo.InvariantCulture));
            xw.WriteAttributeString("X", this.Point.X.ToString("R", CultureInfo.InvariantCulture));
            xw.WriteAttributeString("Y", this.Point.Y.ToString("R", CultureInfo.InvariantCulture));
            xw.WriteAttributeString("Z", this.Point.Z.ToString("R", CultureInfo.InvariantCulture));
            xw.WriteAttributeString("XNom", this.PointNom.X.ToString("R", CultureInfo.InvariantCulture));
            xw.WriteAttributeString("YNom", this.PointNom.Y.ToString("R", CultureInfo.InvariantCulture));
            xw.WriteAttributeString("ZNom", this.PointNom.Z.ToString("R", CultureInfo.InvariantCulture));
            xw.WriteAttributeString("Az", this.AER.Az.ToString("R", CultureInfo.InvariantCulture));
            xw.WriteAttributeString("El", this.AER.El.ToString("R", CultureInfo.InvariantCulture));
            xw.WriteAttributeString("Range", this.AER.Range.ToString("R", CultureInfo.InvariantCulture));
            xw.WriteAttributeString("SearchRadius", this.SearchRadius.ToString("R", CultureInfo.InvariantCulture));
            xw.WriteAttributeString("Temperature", this.Temperature.ToString("R", CultureInfo.InvariantCulture));
            xw.WriteAttributeString("FrontSite", this.FrontSite.ToString());
            xw.WriteAttributeString("DriftVerification", this.DriftVerification.ToString());
            xw.WriteAttributeString("MeasurementTime", _measurementTime.Ticks.ToString());
            xw.WriteAttributeString("B89MPE", this.B89MPE.ToString("R", CultureInfo.InvariantCulture));
            xw.WriteAttributeString("B89SignedError", this.B89SignedError.ToString("R", CultureInfo.InvariantCulture));
            xw.WriteEndElement();
        }
        /// <summary>
        /// The reader must be on the element itself, otherwise an Exception is thrown. Attributes
        /// are read by name, and those gated by version are skipped for older files. Skipped fields
        /// keep the values this object already had, such as the construction time for
        /// MeasurementTime. The final Read advances past the element.
        /// </summary>
        public void XmlDeserialize(XmlReader xr)
        {
            if (xr.NodeType != XmlNodeType.Element || xr.Name != "ClrCalDriveFileMeasurement")
            {
                throw new Exception("Invalid XML Encountered in ClrCalDriveFileMeasurement");
            }

            xr.MoveToAttribute("Version"); int nVer = int.Parse(xr.Value, CultureInfo.InvariantCulture);
            xr.MoveToAttribute("MeasurementComplete"); this.MeasurementComplete = bool.Parse(xr.Value);
            xr.MoveToAttribute("TargetName"); this.TargetName = xr.Value.ToString();
            // The enum type comes from the field's own value. Parsing ignores case, so names
            // written by XmlSerialize read back in any case.
            xr.MoveToAttribute("TargetType"); this.TargetType = (TargetType)Enum.Parse(this.TargetType.GetType(), xr.Value, true);
            xr.MoveToAttribute("Confidence"); this.Confidence = double.Parse(xr.Value, CultureInfo.InvariantCulture);
            xr.MoveToAttribute("X"); this.Point.X = double.Parse(xr.Value, CultureInfo.InvariantCulture);
            xr.MoveToAttribute("Y"); this.Point.Y = double.Parse(xr.Value, CultureInfo.InvariantCulture);
            xr.MoveToAttribute("Z"); this.Point.Z = double.Parse(xr.Value, CultureInfo.InvariantCulture);
            xr.MoveToAttribute("XNom"); this.PointNom.X = double.Parse(xr.Value, CultureInfo.InvariantCulture);
            xr.MoveToAttribute("YNom"); this.PointNom.Y = double.Parse(xr.Value, CultureInfo.InvariantCulture);
            xr.MoveToAttribute("ZNom"); this.PointNom.Z = double.Parse(xr.Value, CultureInfo.InvariantCulture);
            xr.MoveToAttribute("Az"); this.AER.Az = double.Parse(xr.Value, CultureInfo.InvariantCulture);
            xr.MoveToAttribute("El"); this.AER.El = double.Parse(xr.Value, CultureInfo.InvariantCulture);
            xr.MoveToAttribute("Range"); this.AER.Range = double.Parse(xr.Value, CultureInfo.InvariantCulture);
            xr.MoveToAttribute("SearchRadius"); this.SearchRadius = double.Parse(xr.Value, CultureInfo.InvariantCulture);
            xr.MoveToAttribute("Temperature"); this.Temperature = double.Parse(xr.Value, CultureInfo.InvariantCulture);
            xr.MoveToAttribute("FrontSite"); this.FrontSite = bool.Parse(xr.Value);
            if (nVer > 1)
            {
                xr.MoveToAttribute("DriftVerification"); this._bDriftVerification = bool.Parse(xr.Value);
            }
            if (nVer > 2)
            {
                xr.MoveToAttribute("MeasurementTime"); this._measurementTime = new DateTime(long.Parse(xr.Value, CultureInfo.InvariantCulture));
            }
            if (nVer > 3)
            {
                xr.MoveToAttribute("B89MPE"); this.B89MPE = double.Parse(xr.Value, CultureInfo.InvariantCulture);
                xr.MoveToAttribute("B89SignedError"); this.B89SignedError = double.Parse(xr.Value, CultureInfo.InvariantCulture);
            }
            xr.Read(); // Read to next XML element
        }

        #endregion
    }
    #endregion
}
