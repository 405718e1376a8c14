/*
 * Registers the configuration entries for a set of measurement target types on a CfgGeneric
 * object, with one private loader per type. Every loader except LoadToolingBallParams starts with
 * a CfgName entry holding the type's name in literal quotes. It then calls LoadDspParameters,
 * LoadScannerParameters and LoadBasicDebugParameters in that order, and finally adds the entries
 * specific to the type. Each entry is one LoadEntity call that passes a group label, a key, a
 * third text argument (filled in only for CfgName), a descriptive caption, a CLR type, a
 * CfgEntry.doubleType tag and a ConfigValueType. LoadToolingBallParams holds only tooling-ball
 * entries and is reached through LoadTargetToolingball, which runs the shared loaders first.
 */
using System;
using System.ComponentModel;

namespace Ralronix.CLR.Core
{
    public partial class CfgGeneric: CfgObj, ICustomTypeDescriptor
    {
        /// <summary>
        /// Load hole configuration
        /// </summary>
        private void LoadHole()
        {
            // CfgName is the only entry in this method whose third argument is filled in: the word
            // hole wrapped in escaped double quotes, so the quote characters are part of the
            // string. Its group argument is empty, unlike every grouped entry below.
            LoadEntity("", "CfgName", "\"hole\"", "Configuration Type", true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // The DSP, scanner and basic debug sets are added in the same order by every loader in
            // this file that sets CfgName. Keep that order when adding a new target type so all
            // types are built the same way.
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();

            // Hole entries are split by the first argument into Hole Shared, Hole Rod, Hole Plane,
            // Hole Ball and Composite Hole. Integer and boolean entries carry doubleType.Unknown,
            // and doubles whose caption names a distance carry doubleType.Linear. Every entry in
            // this method passes ConfigValueType.Standard, including the distance ones, whereas
            // LoadFindEdge pairs its distances with ConfigValueType.Inches.
            LoadEntity("Hole Shared", "HoleTargetVersion", "", "Hole Target Version", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Hole Shared", "Stacking", "", "Stacking", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Hole Shared", "HoleSearchRadius", "", "Hole Search Radius (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            LoadEntity("Hole Shared", "EdgeTolerance", "", "Edge Tolerance (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            // The Hole Rod and Hole Plane groups mix int counts and iteration limits with Linear
            // distances. The bool FineScan sits between them and, like the ints, is tagged
            // Unknown.
            LoadEntity("Hole Rod", "NumEdgeMeasure", "", "Number of edge measurements", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Hole Rod", "MinScanWidth", "", "Minimum scan width (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            LoadEntity("Hole Plane", "NumPreMeasure", "", "Number of pre measurements", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Hole Plane", "MaxIter", "", "Maximum iterations", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Hole Plane", "FineScan", "", "Fine scan", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Hole Plane", "LineRadius", "", "Line radius (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            LoadEntity("Hole Plane", "MinHoleDepth", "", "Minimum hole depth (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            LoadEntity("Hole Ball", "NumEdges", "", "Number of edges", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Hole Ball", "MaxHoleBallIter", "", "Maximum hole ball iterations", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // HoleRadiusPercent is a double tagged doubleType.Unknown rather than Linear, and its
            // caption names a percent rather than a distance.
            LoadEntity("Hole Ball", "HoleRadiusPercent", "", "Hole radius percent", true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Hole Ball", "RadiusToDetectFlat", "", "Radius to detect flat", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // The Composite Hole group closes the hole set, and its two entries are the last ones
            // this method registers.
            LoadEntity("Composite Hole", "ProjectionType", "", "Number of edge measurements", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // AngleEdgeSeperation is the only angular entry in LoadHole and pairs
            // doubleType.Angular with ConfigValueType.Standard. Keys are plain strings, so
            // renaming one, even to change its spelling, changes the key passed to LoadEntity.
            LoadEntity("Composite Hole", "AngleEdgeSeperation", "", "Minimum scan width (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);            
        }


        /// <summary>
        /// Load find edge configuration
        /// </summary>
        private void LoadFindEdge()
        {
            // The CfgName text here is edge in escaped quotes, and the shared loaders follow in
            // the same order as in LoadHole.
            LoadEntity("", "CfgName", "\"edge\"", "Configuration Type", true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();
            // Caption rule for W_Count: n Ws correspond to 2n-1 lengths, so a W_Count of 3 gives 5
            // lengths. Unlike the hole distances, the Edge Parms lengths, widths and speeds pair
            // doubleType.Linear with ConfigValueType.Inches.
            LoadEntity("Edge Parms", "W_Count", "", "Number of Ws (2n-1 lengths)", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Edge Parms", "W_Length", "", "Length (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
            LoadEntity("Edge Parms", "W_Width", "", "Width (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
            // W_Speed and W_SpeedSec are speeds in distance per second, yet they carry the same
            // Linear and Inches tags as the plain lengths around them.
            LoadEntity("Edge Parms", "W_Speed", "", "Speed (distance/second)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
            LoadEntity("Edge Parms", "W_Length_Sec", "", "Length second (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
            LoadEntity("Edge Parms", "W_SpeedSec", "", "Speed second (distance/second)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
            // Position_TotalChecks is an int count. Position_Timeout below is the only entry in
            // this method tagged doubleType.Time, and its caption gives milliseconds.
            LoadEntity("Edge Parms", "Position_TotalChecks", "", "Number of times in position tolerance", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Edge Parms", "Position_Timeout", "", "Time limit to check position tolerance (msec)", true, typeof(double), CfgEntry.doubleType.Time, false, true, ConfigValueType.Standard);
            // Angle_Total pairs doubleType.Angular with ConfigValueType.Standard, while BeamAngle
            // and MinLineAngle pair Angular with Degrees.
            LoadEntity("Edge Parms", "Angle_Total", "", "Angle tolerance (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
            LoadEntity("Edge Parms", "MinIndexRatio", "", "Minimum index ratio", true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Edge Parms", "MaxPlaneRefine", "", "Maximum plane refine", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Edge Parms", "BeamAngle", "", "Beam angle (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
            // SweepDelay is also stated in milliseconds, but it is an int tagged
            // doubleType.Unknown rather than a Time double like Position_Timeout.
            LoadEntity("Edge Parms", "SweepDelay", "", "Time between calls to get buffered ranges (msec)", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // In Corner Parms, quality values in dB are doubles tagged Unknown with Standard, and
            // the distances pair Linear with Inches.
            LoadEntity("Corner Parms", "MaxQualityDropOff", "", "Maximum quality dropoff (dB)", true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Corner Parms", "MinCornerQual", "", "Minimum corner quality (dB)", true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Corner Parms", "MaxCornerDist", "", "Maximum corner distance (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
            LoadEntity("Corner Parms", "MinExcRegion", "", "Minimum Exc region (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
            LoadEntity("Corner Parms", "MinLineAngle", "", "Minimum line angle (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
            // The Oblivion Parms and Step Parms groups hold quality thresholds and ratios.
            // MaxCandidateDist and MinStepDist pass ConfigValueType.Inches while keeping
            // doubleType.Unknown, a pairing that no other entry in this method uses.
            LoadEntity("Oblivion Parms", "MinOblQualDiff", "", "Minimum oblivion quality dropoff (dB)", true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Oblivion Parms", "MaxCandidateDist", "", "Maximum candidate distance (distance)", true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Inches);
            LoadEntity("Oblivion Parms", "MinQualTol", "", "Minimum quality tolerance)", true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Oblivion Parms", "RequiredDropOff", "", "Required dropoff", true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Oblivion Parms", "MaxOblRatio", "", "Maximum oblivion ration", true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Step Parms", "MinStepQual", "", "Minimum step quality", true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Step Parms", "MinStepDist", "", "Minimum step distance (distance)", true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Inches);
            LoadEntity("Step Parms", "MinPeak2Ratio", "", "Minimum peak to ratio", true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // The Debug group name also appears in LoadSurfacePatch and LoadToolingBallParams;
            // here it holds only the WriteFiles flag.
            LoadEntity("Debug", "WriteFiles", "", "Write files", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
        }


        /// <summary>
        /// Load surface vector intersect configuration
        /// </summary>
        private void LoadSurfaceVectorIntersect()
        {
            // The CfgName text is SVI in escaped quotes, followed by the three shared loaders in
            // the usual order.
            LoadEntity("", "CfgName", "\"SVI\"", "Configuration Type", true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();
            // The SVI Target group holds an int iteration limit, a Tolerance double tagged
            // Unknown, and an AngleThreshold that pairs Angular with Degrees.
            LoadEntity("SVI Target", "MaxIterations", "", "Max number of iterations", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("SVI Target", "Tolerance", "", "Tolerance", true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("SVI Target", "AngleThreshold", "", "Angle threshold (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
            // UseQsf and UsePVI are boolean flags in Scan Options, and the caption for UsePVI
            // reads Use Patch Scan. The same group name and UseQsf key reappear in
            // LoadSurfacePatch, which registers its own separate call.
            LoadEntity("Scan Options", "UseQsf", "", "Use Qsf", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Scan Options", "UsePVI", "", "Use Patch Scan", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // The QSF set is added here, after the Scan Options flags and before the Patch Fit
            // group. LoadSurfacePatch instead calls it straight after the shared loaders.
            LoadQSFParameters();
            // Patch Fit pairs its angular entries with ConfigValueType.Standard rather than
            // Degrees, and FitPointsNum is an int count of extra points.
            LoadEntity("Patch Fit", "ClusterAngle", "", "Definition of Clustered points (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
            LoadEntity("Patch Fit", "FitPointsNum", "", "number of additional points measured for plane fit", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Patch Fit", "FitPointsAngle", "", "locations of addition points measured for plane fit (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
        }


        /// <summary>
        /// Load surface patch configuration
        /// </summary>
        private void LoadSurfacePatch()
        {
            // The CfgName text is SurfacepatchTarget in escaped quotes. After the three shared
            // loaders this method calls LoadQSFParameters at once, before any patch entries.
            LoadEntity("", "CfgName", "\"SurfacepatchTarget\"", "Configuration Type", true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();
            LoadQSFParameters();
            // Per the captions, PatchSize is the length of one side of the square patch, and
            // NumberGridRow N gives an N x N grid; for example, 5 gives 25 grid points.
            // AutoFocusEveryPoint is stored as an int even though its caption calls it a flag.
            LoadEntity("Surfacepatch Target", "PatchSize", "", "Patch single side length (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            LoadEntity("Surfacepatch Target", "NumberGridRow", "", "Number of Grid points in N x N", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Surfacepatch Target", "AutoFocusEveryPoint", "", "Flag for autoFocus on every point", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // dSpeed and dTol pair Angular with Degrees. bWrap, bQuiet and UseQsf are plain
            // booleans whose captions repeat their keys.
            LoadEntity("Scan Options", "dSpeed", "", "Scan Speed (angle/sec)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
            LoadEntity("Scan Options", "dTol", "", "Scan Tolerance (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
            LoadEntity("Scan Options", "bWrap", "", "bWrap", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Scan Options", "bQuiet", "", "bQuiet", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Scan Options", "UseQsf", "", "UseQsf", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // DebugFile is the only Debug entry in this method, and it is a boolean.
            LoadEntity("Debug", "DebugFile", "", "Debug Flag", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // Return Value Options holds two boolean switches and ErrorTol, a distance tagged
            // Linear with ConfigValueType.Standard.
            LoadEntity("Return Value Options", "PlaneNormalCloseToOrigin", "", "flag for returning plane normal close to origin", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Return Value Options", "ErrorDetection", "", "Plane normal error detection", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Return Value Options", "ErrorTol", "", "Plane normal error Tolerance (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard); 
        }

        /// <summary>
        /// Load other lo configuration
        /// </summary>
        private void LoadOtherLO()
        {
            // OtherLO registers only its CfgName and the three shared sets, with no entries of its
            // own. LoadReference, LoadTargetSurface and LoadScanlines have the same shape and
            // differ only in the CfgName text.
            LoadEntity("", "CfgName", "\"OtherLO\"", "Configuration Type", true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();
        }


        /// <summary>
        /// Load reference configuration
        /// </summary>
        private void LoadReference()
        {
            // Reference has the same structure as LoadOtherLO; only the quoted CfgName text
            // differs.
            LoadEntity("", "CfgName", "\"Reference\"", "Configuration Type", true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();  
        }


        /// <summary>
        /// Load mirror configuration
        /// </summary>
        private void LoadMirror()
        {
            // Mirror has the same opening as LoadOtherLO, followed by one extra entry.
            LoadEntity("", "CfgName", "\"Mirror\"", "Configuration Type", true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();
            // StagePosition is a single int in the Focus Parameters group, tagged Unknown with
            // Standard.
            LoadEntity("Focus Parameters", "StagePosition", "", "Focus Stage", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
        }


        /// <summary>
        /// Load surface configuration
        /// </summary>
        private void LoadTargetSurface()
        {
            // Surface registers only its CfgName and the three shared sets.
            LoadEntity("", "CfgName", "\"Surface\"", "Configuration Type", true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();
        }


        /// <summary>
        /// Load scanlines configuration
        /// </summary>
        private void LoadScanlines()
        {
            // Scanlines registers only its CfgName and the three shared sets.
            LoadEntity("", "CfgName", "\"Scanlines\"", "Configuration Type", true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();
        }


        /// <summary>
        /// Load surface find focus configuration
        /// </summary>
        private void LoadSurfaceFindFocus()
        {
            // The CfgName text is Surfaceff in escaped quotes, followed by the shared sets and
            // then the DataAcquisition group.
            LoadEntity("", "CfgName", "\"Surfaceff\"", "Configuration Type", true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();
            // ShowText is a boolean. NearCounts, FarCounts and StepSize are int counts tagged
            // Unknown with Standard, and per its caption StepSize is the increment used to step
            // from the near count to the far count.
            LoadEntity("DataAcquisition", "ShowText", "", "Display text on local console", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("DataAcquisition", "NearCounts", "", "Counts closer to scanner", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("DataAcquisition", "FarCounts", "", "Counts closer to scanner", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("DataAcquisition", "StepSize", "", "Increments to step from near to far", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
        }


        /// <summary>
        /// Load tooling ball parameters
        /// </summary>
        private void LoadToolingBallParams()
        {
            // This method adds no CfgName and calls none of the shared loaders.
            // LoadTargetToolingball does both before calling it, so the tooling-ball entries come
            // after the shared sets. The groups here are Range Measurement, Spiral Scan, W Scan,
            // Peak Criterion, Paraboloid Fit, Halo Criterion, Debug and Retry Attempt.
            LoadEntity("Range Measurement", "NumberRangeMeasurements", "", "Number of averaged range measurements", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // MaxRangeStd pairs Linear with Inches, while DefaultRadius on the next line pairs
            // Linear with Standard.
            LoadEntity("Range Measurement", "MaxRangeStd", "", "Maximum range standard deviation (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
            LoadEntity("Range Measurement", "DefaultRadius", "", "Default radius (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            // Spiral spacing values pair Angular with Degrees. The quality trigger and slope are
            // doubles tagged Unknown.
            LoadEntity("Spiral Scan", "PointSpacing", "", "Spiral scan point spacing (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
            LoadEntity("Spiral Scan", "LineSpacing", "", "Spiral scan line spacing (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
            LoadEntity("Spiral Scan", "MinMaxQualityTrigger", "", "Minimum/maximum quality difference for candidate (dB)", true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Spiral Scan", "MinMaxQualitySlope", "", "Range vs minumum/maximum quality slope", true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // The Timeout key is also registered in the W Scan group, so within this method the
            // two entries differ only by their group argument. Both are Time doubles in seconds.
            LoadEntity("Spiral Scan", "Timeout", "", "Spiral timeout (sec)", true, typeof(double), CfgEntry.doubleType.Time, false, true, ConfigValueType.Standard);
            // ScanMetrology is a boolean that, per its caption, selects between a vision scan and
            // a metrology scan.
            LoadEntity("W Scan", "ScanMetrology", "", "use a vision or metrolgy scan", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("W Scan", "NumPasses", "", "Number of passes per W scan", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // PassPattern is an int whose caption lists three codes: 0 for Az, 1 for El and 2 for
            // alternate. Nothing here limits the value to that range, and the same applies to
            // SweepPeakAlgorithm with its codes 0, 1 and 2.
            LoadEntity("W Scan", "PassPattern", "", "0 - Az, 1 - El, 2 alternate", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("W Scan", "MaxWScans", "", "Maximum number of W scans", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("W Scan", "TolPeakQuality", "", "Peak quality tolerance (dB)", true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("W Scan", "SweepPeakAlgorithm", "", "0 Mean, 1 Max, 2 Max 9", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // SegmentWidth and SegmentHeight pair Angular with Standard, unlike the spiral and
            // peak angles, which use Degrees.
            LoadEntity("W Scan", "SegmentWidth", "", "Width of each segment of the W Scan (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
            LoadEntity("W Scan", "SegmentHeight", "", "Height of the W Scan (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
            LoadEntity("W Scan", "NumSegments", "", "Number of segments for the W scan", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("W Scan", "PointsPerSegment", "", "Number of points for each segment", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // This Timeout shares its key with the Spiral Scan entry and is distinguished only by
            // the W Scan group.
            LoadEntity("W Scan", "Timeout", "", "WScan timeout (sec)", true, typeof(double), CfgEntry.doubleType.Time, false, true, ConfigValueType.Standard);
            // Peak Criterion holds a dB threshold tagged Unknown and two angles that pair Angular
            // with Degrees.
            LoadEntity("Peak Criterion", "MinPeakQuality", "", "Minimum peak quality (dB)", true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Peak Criterion", "TolPeakAngle", "", "Peak angle tolerance (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
            LoadEntity("Peak Criterion", "MinAngleSpread", "", "Minimum angle spread from peak (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
            // Paraboloid Fit holds an int minimum point count, a percent tagged Unknown, and four
            // scale limits that pair Angular with Standard.
            LoadEntity("Paraboloid Fit", "MinFitPoints", "", "Minimum number of points to fit parabolic", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Paraboloid Fit", "MaxFitStdPercent", "", "Maximum error standard deviation (percent)", true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Paraboloid Fit", "MinScaleAz", "", "Minimum scale of paraboloid azimuth width (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
            LoadEntity("Paraboloid Fit", "MaxScaleAz", "", "Maximum scale of paraboloid azimuth width (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
            LoadEntity("Paraboloid Fit", "MinScaleEl", "", "Minimum scale of paraboloid elevation width (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
            LoadEntity("Paraboloid Fit", "MaxScaleEl", "", "Maximum scale of paraboloid elevation width (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
            // Halo Criterion holds two angles that pair Angular with Degrees, a dB tolerance, and
            // an int limit on out-of-tolerance points.
            LoadEntity("Halo Criterion", "MinHaloAngle", "", "Minimum halo angle from peak (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
            LoadEntity("Halo Criterion", "MaxHaloAngle", "", "Maximum halo angle from peak (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
            LoadEntity("Halo Criterion", "TolHaloQuality", "", "Halo quality tolerance (dB)", true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Halo Criterion", "MaxHaloPoints", "", "Maximum number of out-of-tolerance halo points", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // FullBallData passes false as its ninth argument, where nearly every other entry in
            // this file passes true. NumberOfRetries and AutoFocusBeforeRetry under Retry Attempt
            // do the same.
            LoadEntity("Debug", "FullBallData", "", "Generate fullball data file", true, typeof(bool), CfgEntry.doubleType.Unknown, false, false, ConfigValueType.Standard);
            LoadEntity("Debug", "TimingData", "", "Generate timing log file", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "LogFile", "", "Generate log file", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "SkipSpiral", "", "Go directly to W-Scan", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "SkipRange", "", "Use nominal range", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "RandomStart", "", "Start spiral from random offset", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // The random start offsets bound the spiral start: azimuth and elevation are angles in
            // Degrees, and the focus offset is an int in stage counts.
            LoadEntity("Debug", "RandomAzOffset", "", "Max. azimuth offset (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
            LoadEntity("Debug", "RandomElOffset", "", "Max. elevation offset (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
            LoadEntity("Debug", "RandomFocusOffset", "", "Max. focus offset (stage counts)", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // MaxScannerRetry is an int count that, per its caption, applies to measurements
            // returning -1.
            LoadEntity("Debug", "MaxScannerRetry", "", "Retry scanner motion for -1 measurements", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "HomeFirst", "", "Home scanner before measuring", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // DefocusBeam and FocusOffset go together: a boolean switch and an int amount.
            LoadEntity("Debug", "DefocusBeam", "", "Defocus beam before measuring range", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "FocusOffset", "", "Amount of beam defocusing", true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "ReportMeasureQuality", "", "Report average measurement quality instead of confidence", true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // Per the caption, a value of 0 turns retries off. This entry also passes false as its
            // ninth argument.
            LoadEntity("Retry Attempt", "NumberOfRetries", "", "Number of times to retry (0 to turn off)", true, typeof(int), CfgEntry.doubleType.Unknown, false, false, ConfigValueType.Standard);
            // The caption describes AutoFocusHalfWidth as a plus-or-minus range, so a value of 0.5
            // spans -0.5 to +0.5, a total width of 1.0. It pairs Linear with Standard.
            LoadEntity("Retry Attempt", "AutoFocusHalfWidth", "", "+-Range to autofocus over (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            LoadEntity("Retry Attempt", "AutoFocusBeforeRetry", "", "Do an autofocus before initial retry", true, typeof(bool), CfgEntry.doubleType.Unknown, false, false, ConfigValueType.Standard);
        }


        /// <summary>
        /// Load target tooling ball configuration
        /// </summary>
        private void LoadTargetToolingball()
        {
            // Toolingball follows the usual opening of CfgName in escaped quotes and then the
            // three shared sets.
            LoadEntity("", "CfgName", "\"Toolingball\"", "Configuration Type", true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();
            // LoadToolingBallParams is called last, because it adds neither CfgName nor the shared
            // sets itself.
            LoadToolingBallParams();
        }

    }
}
