/*
 * Registers the entry set for each kind of scan target on a CfgGeneric object by issuing a series
 * of LoadEntity calls, with one private method per target type. Every method follows the same
 * order. It first adds a CfgName entry whose default is the quoted target name, then runs the
 * shared LoadDspParameters, LoadScannerParameters and LoadBasicDebugParameters groups, then adds
 * entries specific to that target. Each LoadEntity call pairs a group string and a key with a
 * description, a System.Type for the value, a numeric kind (Linear, Angular, Time or Unknown) and
 * a ConfigValueType. No value is read, converted or range-checked here; the methods only declare
 * which entries a target has.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Ralronix.CLR.Core
{
    /// <summary>
    /// This object carries a the properties of the configuration, including some added functionality in operation.
    /// </summary>
    public partial class CfgGeneric : CfgObj, ICustomTypeDescriptor
    {
        /// <summary>
        /// Builds the ToolingballFF entry set. It is the only method here that calls
        /// LoadToolingBallParams, placed after the three shared loaders. It then adds five
        /// DataAcquisition entries and three Diagnostics entries, so it makes nine direct
        /// LoadEntity calls counting CfgName.
        /// </summary>
        private void LoadTargetToolingballFindFocus()
        {
            // CfgName is the only entry in this file given a non-empty third argument and an empty
            // group string. The literal holds escaped double quotes, so the default text is the
            // target name wrapped in quote characters, not the bare name.
            LoadEntity("", "CfgName", "\"ToolingballFF\"", "Configuration Type", true, typeof(System.String),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // These three shared loaders run after CfgName and before the target-specific entries
            // in every method here. Keeping that order keeps registration sequence consistent
            // across target types.
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();
            // Because this runs before the DataAcquisition block, its entries are registered ahead
            // of the acquisition and diagnostics keys below.
            LoadToolingBallParams(); // tooling ball fine-focus specific params

            // DataAcquisition
            LoadEntity("DataAcquisition", "NearCounts", "", "Counts closer to scanner", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("DataAcquisition", "FarCounts", "", "Counts closer to scanner", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // NearCounts, FarCounts and StepSize are all registered as int, so any stepping
            // configured through these three keys is in whole counts, not fractional steps.
            LoadEntity("DataAcquisition", "StepSize", "", "Increments to step from near to far", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // Threshold is typed int, which matches its description as a count of points on each
            // side, not a measured level.
            LoadEntity("DataAcquisition", "Threshold", "", "Number of points to right and left of mins", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // UseCenter is a bool switch marked Unknown, like every non-distance, non-angle entry
            // in this file.
            LoadEntity("DataAcquisition", "UseCenter", "", "Use the center range of the toolingball (not surface)", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);


            // Diagnostics
            LoadEntity("Diagnostics", "FullSearch", "", "True to search full range, False to quit when SAz & SEl are larger than previous stage", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // The Diagnostics entries are all bool switches. Each is its own key, so plots and
            // console text are turned on independently of FullSearch.
            LoadEntity("Diagnostics", "ShowPlots", "", "Show Az and El spread for each stage", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Diagnostics", "ShowText", "", "Show text on QNX console", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
        }

        /// <summary>
        /// Builds the Retroreflective entry set. After the common header and shared loaders it adds
        /// thirteen entries in five groups, in this order: Retroreflector, Candidate Scan,
        /// Refinement Scan, Data Fit, Debug.
        /// </summary>
        private void LoadTargetRetroreflector()
        {
            LoadEntity("", "CfgName", "\"Retroreflective\"", "Configuration Type", true, typeof(System.String),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();

            // Entries whose description names a distance are given doubleType.Linear, as
            // DefaultRadius is here. RadiusFreedom, a plain number, stays Unknown even though it
            // sits in the same group.
            LoadEntity("Retroreflector", "DefaultRadius", "", "Default radius (distance)", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            LoadEntity("Retroreflector", "RadiusFreedom", "", "Radius Freedom Number", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Candidate Scan", "MaxCenterIter", "", "Maximum center iteration", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // PointSpacing is a distance and so Linear. FilterLen, just below, is an int count and
            // stays Unknown, so the two are declared with different kinds despite both describing
            // sampling.
            LoadEntity("Candidate Scan", "PointSpacing", "", "Point spacing (distance)", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            LoadEntity("Candidate Scan", "FilterLen", "", "Filter length", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // Quality values given in dB, such as MinQualDiff and MinQualTol, are marked Unknown
            // rather than Linear. The dB unit appears only in the description text.
            LoadEntity("Candidate Scan", "MinQualDiff", "", "Minimum quality diff (dB)", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Refinement Scan", "MaxRefineIter", "", "Maximum refinement iteration", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Refinement Scan", "LenSwatch", "", "Length swatch (distance)", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            // SpeedSwatch is a rate in distance per second but is still marked Linear, the same
            // kind as a plain distance. Rates in this file take the kind of their distance or
            // angle unit.
            LoadEntity("Refinement Scan", "SpeedSwatch", "", "Speed Swatch (distance/second)", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            LoadEntity("Refinement Scan", "MinQualTol", "", "Minimum quality tolerance (dB)", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // MaxFitIter is an int iteration limit, while MaxFitErrStd below is a Linear distance;
            // the two are kept in the same Data Fit group.
            LoadEntity("Data Fit", "MaxFitIter", "", "Maximum fit iteration", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Data Fit", "MaxFitErrStd", "", "Maximum fit error standard deviation (distance)", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            // DebugData is registered directly under the "Debug" group string in addition to
            // whatever LoadBasicDebugParameters declares.
            LoadEntity("Debug", "DebugData", "", "Generate debug data file", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
        }
        /// <summary>
        /// Builds the Metrology entry set: the common header and shared loaders, then two
        /// MetrologyScan entries and six OneDimensional entries.
        /// </summary>
        private void LoadTargetMetrology()
        {
            LoadEntity("", "CfgName", "\"Metrology\"", "Configuration Type", true, typeof(System.String),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();
            // EnhancedMeasureEnable and MaxEnhancedMeasureTrial are a bool switch and an int trial
            // limit, both kept in the MetrologyScan group.
            LoadEntity("MetrologyScan", "EnhancedMeasureEnable", "", "Enable Qsf when Metrology returns low Quality", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("MetrologyScan", "MaxEnhancedMeasureTrial", "", "Max Qsf trials when Metrology returns low Quality", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("OneDimensional", "EnhancedEnable", "", "Enhanced enabled", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("OneDimensional", "UseAlgorithmOne", "", "Use algorithm one", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // QualityPercentage is a plain double marked Unknown; nothing in this registration
            // limits it to a 0 to 100 range.
            LoadEntity("OneDimensional", "QualityPercentage", "", "Quality percentage", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // The two angular entries here, TransverseScanDeg and PseudoVisionVelocity, take
            // ConfigValueType.Degrees as the last argument; every other entry in this method takes
            // Standard. PseudoVisionVelocity is a rate but is still marked Angular.
            LoadEntity("OneDimensional", "TransverseScanDeg", "", "Transverse scan (angle)", true, typeof(double),
                       CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
            LoadEntity("OneDimensional", "PseudoVisionVelocity", "", "Pseudo vision velocity (angle per second)", true, typeof(double),
                       CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
            // Here "Debug" is an int key inside the OneDimensional group, which is distinct from
            // the "Debug" group string that other methods in this file use.
            LoadEntity("OneDimensional", "Debug", "", "Debug", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
        }
        /// <summary>
        /// Builds the pseudovision entry set: the common header and shared loaders, then two Focus
        /// Tracking doubles and seven Debug entries.
        /// </summary>
        private void LoadTargetPseudovision()
        {
            LoadEntity("", "CfgName", "\"pseudovision\"", "Configuration Type", true, typeof(System.String),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();

            //Focus Tracking
            LoadEntity("Focus Tracking", "PercentOpticalDOF", "", "Maximum deviation within current optical depth of focus (%%)", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // Both depth-of-focus entries are plain doubles marked Unknown. Their percentage
            // meaning exists only in the description text, so no bound is applied when they are
            // registered.
            LoadEntity("Focus Tracking", "PercentDigitalDOF", "", "Maximum deviation within current digital depth of focus (%%)", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            //Debug Params
            LoadEntity("Debug", "Verbosity", "", "0 no messages - 5 all messages", true, typeof(System.Int32),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // Verbosity above and Tracking are both registered as System.Int32, which is the same
            // type as int used elsewhere. Verbosity's 0 to 5 range lives only in its description
            // and is not enforced here.
            LoadEntity("Debug", "Tracking", "", "Addition tracking flags (OR'd with Scan.nTracking)", true, typeof(System.Int32),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // The three Ignore flags are independent bools, so motion, buffer and network failures
            // are each switched separately.
            LoadEntity("Debug", "IgnoreMotionErrors", "", "Do not stop if the scanner does not make it to a point", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "IgnoreBufferErrors", "", "Do not stop if a range buffer fails to return data", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "IgnoreNetErrors", "", "Do not stop if it cannot send to the output network", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // The output file name appears only in the description; no path entry is registered
            // for it, unlike the Trihedral debug files.
            LoadEntity("Debug", "WriteScanPoints", "", "Write the points to be returned to the file pvdata.dat", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // The description states what false means, a settle delay before the scan starts, so
            // true is the setting that leaves the delay out.
            LoadEntity("Debug", "SkipInitialDelay", "", "False - delay for lens to settle before starting scan", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
        }
        /// <summary>
        /// Builds the Trihedral entry set: the common header and shared loaders, then fifteen
        /// entries under Data_Collection, Data_Refinement and Debug. These group strings use
        /// underscores where most other methods use spaces, and the strings are passed exactly as
        /// written.
        /// </summary>
        private void LoadTargetTrihedral()
        {
            LoadEntity("", "CfgName", "\"Trihedral\"", "Configuration Type", true, typeof(System.String),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();

            //Data Collection
            LoadEntity("Data_Collection", "Radius", "", "Radius of the circle (distance)", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            // NumPoints is an int count of samples on the circle whose size comes from the Linear
            // Radius entry just above.
            LoadEntity("Data_Collection", "NumPoints", "", "Number of points to collect in the circle", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // SpeedFactor is a unitless multiplier, so it is Unknown rather than Angular even
            // though it scales an angular velocity.
            LoadEntity("Data_Collection", "SpeedFactor", "", "Angular velocity multiplier", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);


            //Data Refinement
            LoadEntity("Data_Refinement", "QualityThreshold", "", "Percentage of spread to divide high/low qualities", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // FaceAngle is Angular but takes ConfigValueType.Standard, unlike the Metrology and
            // fast metrology angular entries, which take Degrees.
            LoadEntity("Data_Refinement", "FaceAngle", "", "Angle between faces of trihedral (angle)", true, typeof(double),
                       CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
            // Parallelism and StripWidth are both doubles marked Unknown, so StripWidth is not
            // given the Linear kind that other widths in this file carry.
            LoadEntity("Data_Refinement", "Parallelism", "", "Parallelness between faces to consolidate as single face", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Data_Refinement", "StripWidth", "", "Min width of stripe", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // InCount, OutCount and MinCount are int counts. Nothing here checks how they relate
            // to one another or to NumPoints.
            LoadEntity("Data_Refinement", "InCount", "", "Number of points in the current quality level", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Data_Refinement", "OutCount", "", "Number of points allowed out of the current level", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Data_Refinement", "MinCount", "", "Minimum number of points to evaluate", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);


            //Debug
            LoadEntity("Debug", "WriteFiles", "", "Create intermediate results files", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // RawDataFile and SegmentationDataFile are string entries with an empty third
            // argument, like every entry except CfgName.
            LoadEntity("Debug", "RawDataFile", "", "path and filename for raw data file", true, typeof(string),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "SegmentationDataFile", "", "path and filename for segmentation data file", true, typeof(string),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "ShowPlots", "", "Generate (az,el), r, q", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // ReadRawDataFile is a separate bool from WriteFiles, so reading raw data and writing
            // intermediate files are switched independently.
            LoadEntity("Debug", "ReadRawDataFile", "", "Read r,a,e from file", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
        }

        /// <summary>
        /// Builds the edgesearch entry set: the common header and shared loaders, then nine
        /// entries, all in the single "EdgeRod Target" group.
        /// </summary>
        private void LoadTargetEdgeSearch()
        {
            LoadEntity("", "CfgName", "\"edgesearch\"", "Configuration Type", true, typeof(System.String),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();

            //EdgeRod parameters
            LoadEntity("EdgeRod Target", "EdgeTolerance", "", "Edge tolerance (distance)", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            // MaxIter is an int limit placed between the Linear EdgeTolerance and the dB
            // MinQuality, which is marked Unknown.
            LoadEntity("EdgeRod Target", "MaxIter", "", "Maximum iteration", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("EdgeRod Target", "MinQuality", "", "Minimum quality (dB)", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("EdgeRod Target", "LineRadius", "", "Line radius (distance)", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            // LineRadius and SearchRadius are both Linear distances, so they take the same kind as
            // EdgeTolerance and MinScanWidth.
            LoadEntity("EdgeRod Target", "SearchRadius", "", "Search radius (distance)", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            LoadEntity("EdgeRod Target", "NumPreMeasurement", "", "Number of pre measurement points", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // The Stacking key also appears in the Tape and Track sets under other group strings.
            // Each group and key pair is declared separately, so changing one does not change the
            // others.
            LoadEntity("EdgeRod Target", "Stacking", "", "Stacking", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("EdgeRod Target", "MinScanWidth", "", "Minimum scan width (distance)", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            // AvgMaxQual is a bool switch in the same group as the numeric edge settings.
            LoadEntity("EdgeRod Target", "AvgMaxQual", "", "Used if high reflective points exist", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
        }
        /// <summary>
        /// Builds the wscan entry set, which has the fewest target entries in this file: three
        /// under "Wscan Parms" after the common header and shared loaders.
        /// </summary>
        private void LoadTargetWScan()
        {
            LoadEntity("", "CfgName", "\"wscan\"", "Configuration Type", true, typeof(System.String),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();
            LoadEntity("Wscan Parms", "NumLines", "", "Num of stripe Lines", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // ScanSpeed is Angular with ConfigValueType.Standard, whereas PseudoVisionVelocity and
            // LongSegmentMaxVel are angular rates declared with Degrees.
            LoadEntity("Wscan Parms", "ScanSpeed", "", "Angular Speed in (angle/sec)", true, typeof(double),
                    CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
            // WidthRatio is a plain ratio marked Unknown, next to the int NumLines count.
            LoadEntity("Wscan Parms", "WidthRatio", "", "Width ratio", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
        }

        /// <summary>
        /// Builds the Tape entry set: the common header and shared loaders, then nine entries in
        /// the single "Tape Target" group.
        /// </summary>
        private void LoadTargetTape()
        {
            LoadEntity("", "CfgName", "\"Tape\"", "Configuration Type", true, typeof(System.String),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();
            // Tol is a Linear distance. Its key also exists in the Track set, under the Scanning
            // group.
            LoadEntity("Tape Target", "Tol", "", "Point Spacing between Points", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            LoadEntity("Tape Target", "MinDistOfTwoPts", "", "Minimum Distance between the OnTape and OffTape Points", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            // QBandWidth, MinTapeIdentificationThreshold, QualityGapTapeToSurface,
            // MaxEdgeDistToTape, TapeThickness and MinDistOfTwoPts are also declared in
            // LoadTargetTrack under other groups. The declarations are independent, so an edit to
            // one method has to be repeated in the other to keep the two alike.
            LoadEntity("Tape Target", "QBandWidth", "", "Quality difference Between the High and Low Qualtiy Points (dB)", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // DensityRatio is a unitless scaling factor, so it stays Unknown.
            LoadEntity("Tape Target", "DensityRatio", "", "Scaling Factor which increases the number of points collected", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Tape Target", "MinTapeIdentificationThreshold", "", "Minimum tape identification threshold (dB)", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Tape Target", "QualityGapTapeToSurface", "", "Quality gap tape to surface (dB)", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Tape Target", "Stacking", "", "Dsp Parameter", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // TapeThickness and MaxEdgeDistToTape are Linear here, matching how the Track set
            // declares the same keys.
            LoadEntity("Tape Target", "TapeThickness", "", "Tape thickness", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            LoadEntity("Tape Target", "MaxEdgeDistToTape", "", "Maximum edge distance to tape", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
        }

        /// <summary>
        /// Builds the Track entry set, which is the largest in this file. After the common header
        /// and shared loaders it adds twenty-seven entries in seven groups, in this order:
        /// Scanning, Reflection, Prediction, Intersection, Compensation, Interpolation, Debug.
        /// </summary>
        private void LoadTargetTrack()
        {
            LoadEntity("", "CfgName", "\"Track\"", "Configuration Type", true, typeof(System.String),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();
            // Tol, TapeWidth, MinDistOfTwoPts, MaxScanLength and PerpTermThresh are Linear
            // distances in the Scanning group. Stacking, Resolutionfactor and MaxPointsPerSide are
            // Unknown.
            LoadEntity("Scanning", "Tol", "", "Minimum accuracy desired by user (distance)", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            LoadEntity("Scanning", "Stacking", "", "Stacking", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // The key is spelled with a lowercase f, and key strings are passed exactly as
            // written.
            LoadEntity("Scanning", "Resolutionfactor", "", "Collects denser points than dTol", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Scanning", "TapeWidth", "", "Width of tape (distance)", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            LoadEntity("Scanning", "MinDistOfTwoPts", "", "Minimun distance of the Start and the End (distance)", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            // Like SkipInitialDelay, the description gives the meaning of false, so true is the
            // setting that adds the second scan.
            LoadEntity("Scanning", "Do2ndScan", "", "False to perform only the primary scan", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Scanning", "MaxScanLength", "", "Maximum distance to track along the tape (distance)", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            LoadEntity("Scanning", "MaxPointsPerSide", "", "Maximum number of points to collect per side", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Scanning", "PerpTermThresh", "", "Maximum distance to terminate track (distance)", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);

            // The three dB quality entries in Reflection are Unknown, while MaxEdgeDistToTape, a
            // range error, is Linear.
            LoadEntity("Reflection", "QBandWidth", "", "The quality variation on tape (dB)", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Reflection", "MinTapeIdentificationThreshold", "", "The lowest quality on tape (dB)", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Reflection", "QualityGapTapeToSurface", "", "The quality difference between tape and parts (dB)", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Reflection", "MaxEdgeDistToTape", "", "Max allowable range error to tape (distance)", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);

            // MaxSpaceOnLine and MinSpaceOnLine bound the same spacing. No check here ensures the
            // minimum is at or below the maximum.
            LoadEntity("Prediction", "MaxSpaceOnLine", "", "Max spacing to the next measurement", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            LoadEntity("Prediction", "MinSpaceOnLine", "", "Min spacing to the next measurement", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            LoadEntity("Prediction", "MaxChordHeight", "", "Max allowable chord height", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            // TrackDirectionToLeft is a bool, so tracking direction has two settings, left first
            // or not.
            LoadEntity("Prediction", "TrackDirectionToLeft", "", "Track to the left first", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // NumPtforLineFit is an int count of the most recent points used for prediction.
            LoadEntity("Prediction", "NumPtforLineFit", "", "Num of last points used for prediction of the next measurement", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Intersection", "MinLengthForAngle", "", "Min length to perform the angle computation", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            // MinLengthForAngle and MaxLengthForAngle are another Linear min and max pair that is
            // registered without any ordering check.
            LoadEntity("Intersection", "MaxLengthForAngle", "", "Max length to perform the angle computation", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            // MinIntersectionAngle is Angular with ConfigValueType.Standard, like FaceAngle and
            // ScanSpeed.
            LoadEntity("Intersection", "MinIntersectionAngle", "", "Min angle two tapes intersects (angle)", true, typeof(double),
                       CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
            //jump
            LoadEntity("Intersection", "SkipInterSection", "", "Flag to enable the intersection-skip routine", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // SkipInterSectionScanRatio is a plain factor marked Unknown, while
            // SkipInterSectionEnableMinDist below is a Linear distance. Both sit with the
            // SkipInterSection switch above in the Intersection group.
            LoadEntity("Intersection", "SkipInterSectionScanRatio", "", "for wider scanning at jump", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Intersection", "SkipInterSectionEnableMinDist", "", "Min length to trigger the angle computation", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);

            // Here TapeThickness is in the Compensation group, not in "Tape Target" as in the Tape
            // set.
            LoadEntity("Compensation", "TapeThickness", "", "The thickness of tape (distance)", true, typeof(double),
                       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);

            // NumBsplinePoint is an int count of interpolated points added to the output.
            LoadEntity("Interpolation", "NumBsplinePoint", "", "Num of interpolation points inserted in output", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // DisplayMeasuredpoints is the only entry this method puts in the "Debug" group.
            LoadEntity("Debug", "DisplayMeasuredpoints", "", "forces to display Measured-points while Bspline enabled", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

        }

        /// <summary>
        /// Builds the fastmetrology entry set: the common header and shared loaders, then seventeen
        /// entries. There are eight Debug bools, five FastMetrologyTarget values and four FitStats
        /// values, in that order.
        /// </summary>
        private void LoadTargetFastMetrology()
        {
            LoadEntity("", "CfgName", "\"fastmetrology\"", "Configuration Type", true, typeof(System.String),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();

            // debug parameters
            LoadEntity("Debug", "SaveCmdPoints", "", "Write the command pts to a file", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // Each Save flag is its own bool, so every kind of debug output file is enabled
            // separately.
            LoadEntity("Debug", "SaveWayPoints", "", "Write the waypoints to a file", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "SaveRawPoints", "", "Write the raw data to a file", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "SaveShortSegs", "", "Write the short segment data to a file", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "SaveRangeStats", "", "Write range fitting info to a file", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // SaveRangeData and SaveRangeFitData are distinct keys: one covers the fit results and
            // the other the data fed into the fit.
            LoadEntity("Debug", "SaveRangeData", "", "Write the results of the range fit a file", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "SaveDotProducts", "", "Write dot products for short segmend identification to a file", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "SaveRangeFitData", "", "Write the data used for range fitting to a file", true, typeof(bool),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // fast metrology specific
            LoadEntity("FastMetrologyTarget", "LongSegmentTime", "", "Minimum amount of time for the long segment move (sec)", true, typeof(double),
                       CfgEntry.doubleType.Time, false, true, ConfigValueType.Standard);
            // LongSegmentTime just above is the only entry in this file marked doubleType.Time.
            // LongSegmentMaxVel, RotationAngle and MinimumVelocity are Angular with
            // ConfigValueType.Degrees.
            LoadEntity("FastMetrologyTarget", "LongSegmentMaxVel", "", "Maximum velocity in the long segment (angle/sec)", true, typeof(double),
                       CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
            LoadEntity("FastMetrologyTarget", "RotationAngle", "", "Rotation angle to use for repeated command points (angle)", true, typeof(double),
                       CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
            LoadEntity("FastMetrologyTarget", "MinimumVelocity", "", "Minimum velocity for scanner motion (angle/sec)", true, typeof(double),
                       CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
            // CloseThreshSquared is Angular but takes Standard rather than Degrees. Its name and
            // description call it a squared value, so a setting of 0.25 would stand for a
            // separation of 0.5.
            LoadEntity("FastMetrologyTarget", "CloseThreshSquared", "", "squared distance to be considered at the starting way point (angle)", true, typeof(double),
                       CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);

            // fit stats parameters
            LoadEntity("FitStats", "SpreadTolerance", "", "Maximum allowable spread on the line", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // SpreadTolerance and ErrorTolerance are both doubles marked Unknown, so neither is
            // given the Linear kind.
            LoadEntity("FitStats", "ErrorTolerance", "", "Maximum error for an individual point", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // MinPts is an int lower bound on the number of points used in the fit.
            LoadEntity("FitStats", "MinPts", "", "Minimum number of point to use in the fit", true, typeof(int),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // PercentQToKeep is a double percentage. Read that way, 80 applied to 50 points would
            // keep 40, and nothing here limits the value to 0 to 100.
            LoadEntity("FitStats", "PercentQToKeep", "", "Percentage of the points to keep based on quality (percent)", true, typeof(double),
                       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
        }
    }
}
