/*
 * Registers the named configuration entries for four kinds of configuration object: a
 * plane-vector-intersect target, DSP parameters, scanner parameters and DDC parameters. Each
 * loader is a run of LoadEntity calls that starts with a CfgName entry, whose value text names the
 * configuration type. It then adds its own entries under a section string, where an empty section
 * means a top-level entry. Each call gives the entry's value type (String, Int32, Double or
 * Boolean) plus a doubleType tag and a ConfigValueType, which mark angular, linear and time
 * quantities. The target loader also calls three other loaders before its own entries, and the DDC
 * loader builds its register and FIR coefficient entries in loops.
 */
using System;
using System.ComponentModel;

namespace Ralronix.CLR.Core
{
    public partial class CfgGeneric : CfgObj, ICustomTypeDescriptor 
    {
      
        #region load entries

        /// <summary>
        /// Builds the entry set for the "PVI" configuration by layering shared entries under its
        /// own. First the type name, then the entries from the DSP, scanner and basic debug
        /// loaders, then the target, tolerance and user-input groups. Entries are added in the
        /// order of these calls.
        /// </summary>
        private void LoadTargetPlaneVectorIntersect()
        {
            // The third argument is the entry's value text, and it is non-empty only for CfgName.
            // Here it holds the type name wrapped in escaped double quotes, so the stored text
            // includes the quote characters. The same pattern is used with "DspParms",
            // "ScannerParms" and "DdcParms" in the other loaders.
            LoadEntity("", "CfgName", "\"PVI\"", "Configuration Type", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // These three shared loaders run after CfgName and before any "PVI Target" entry. That
            // places the shared DSP, scanner and debug entries ahead of the target-specific ones
            // in this object.
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();

            // MaxIterations is an Int32 count. MinScanTimeOut is tagged doubleType.Time, matching
            // the seconds unit in its description. ScanElevation is a Boolean flag rather than a
            // numeric direction.
            LoadEntity("PVI Target", "MaxIterations",       "", "Max number of iterations",       true, typeof(Int32),  CfgEntry.doubleType.Unknown,       false, true, ConfigValueType.Standard);
            LoadEntity("PVI Target", "MinScanTimeOut",      "", "Min Scan Timeout (sec)",         true, typeof(Double), CfgEntry.doubleType.Time,          false, true, ConfigValueType.Standard);
            LoadEntity("PVI Target", "ScanElevation",       "", "The w scan direction",           true, typeof(Boolean),CfgEntry.doubleType.Unknown,       false, true, ConfigValueType.Standard);


            // Only these two tolerance angles in this file are given ConfigValueType.Degrees.
            // Angular entries in the scanner loader keep ConfigValueType.Standard even though they
            // are also tagged doubleType.Angular.
            LoadEntity("Tolerances", "AngleThreshold",      "", "AngleThreshold (angle)",         true, typeof(Double), CfgEntry.doubleType.Angular,       false, true, ConfigValueType.Degrees);
            LoadEntity("Tolerances", "Nom2MeasAngCheck",    "", "Nominal 2 measured AngleThreshold (angle)",    true,typeof(Double),CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
            // The four filter values below are plain Doubles tagged Unknown. Any unit, such as the
            // dB in QualityFilter's description, lives only in the description text.
            LoadEntity("Tolerances", "PercentFiltered",     "", "Max filtering percent",          true, typeof(Double), CfgEntry.doubleType.Unknown,       false, true, ConfigValueType.Standard);
            LoadEntity("Tolerances", "RangeFilterMultiplier","", "Range Filter Multiplier",       true, typeof(Double), CfgEntry.doubleType.Unknown,        false, true, ConfigValueType.Standard);
            LoadEntity("Tolerances", "RangeFilterRatio",    "", "Range Filter Ratio",             true, typeof(Double), CfgEntry.doubleType.Unknown,        false, true, ConfigValueType.Standard);
            LoadEntity("Tolerances", "QualityFilter",       "", "Quality Filter dB value",        true, typeof(Double), CfgEntry.doubleType.Unknown,        false, true, ConfigValueType.Standard);


            // NumScanPts is an Int32 count. BoxDimension is the only entry in this loader tagged
            // doubleType.Linear, marking it as a distance.
            LoadEntity("User Input", "NumScanPts",          "", "Number Pts to collect",          true, typeof(Int32),  CfgEntry.doubleType.Unknown,       false, true, ConfigValueType.Standard);
            LoadEntity("User Input", "BoxDimension",        "", "Dimension on box for patch (distance)",        true, typeof(Double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);

        }

        /// <summary>
        /// Registers the "DspParms" entries. The top-level ones (empty section) come first,
        /// followed by the Boot_up, Files, Debug, NoiseTol and LoSwitch groups. Several entries
        /// named here, such as Decimation, also appear in the DDC loader. They are kept apart only
        /// by belonging to different loaders.
        /// </summary>
        private void LoadDspParms()
        {

            LoadEntity("", "CfgName", "\"DspParms\"", "Configuration Type", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "Hardware", "", "Is the hardware attached", true, typeof(Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "Decimation", "", "Decimation", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "Samples_per_sweep", "", "Samples", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // These entries hold several values, such as the three A/D sources or the phase starts
            // and lengths. Each is registered as a single String entry, so any splitting into
            // separate values is left to whatever reads the entry.
            LoadEntity("", "A_D_sources", "", "Primary, Secondary, Ref", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "Mixing_frequencies", "", "DDC mix", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "Sweeps_per_peak", "", "average", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "Phase_starts", "", "phase estimation", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "Phase_lengths", "", "phase estimation", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "VLO_mode", "", "1 or both", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // Window_Type and FFT_size are Int32 entries. The choices listed in their descriptions
            // (window names, FFT sizes 512 to 4096) are text only, and nothing in this
            // registration restricts the stored value to them.
            LoadEntity("", "Window_Type", "", "Hann, Hamm, black", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "FFT_size", "", "512, 1024, 2048, 4096", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // The top-level "Debug" String entry has an empty section, so it is separate from the
            // "Debug" group registered further down, even though the word is the same.
            LoadEntity("", "Debug", "", "see dspstrct.h", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "QualityIsMeanPower", "", "Quality is mean power", true, typeof(Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "OpParms", "", "see dspstrct.h", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "Triggers", "", "triggers", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);


            // Boot_Order holds the boot sequence of chip IDs as one String. NumToSync is an Int32
            // count of DSPs to resync.
            LoadEntity("Boot_up", "Boot_Order", "", "ID code of range-board CPU chip, arranged in boot order", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Boot_up", "NumToSync", "", "Resync DSP 1 to N", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // Six code-image entries, DSP_A to DSP_F, each a String. Their boot position comes
            // only from the description ("1st" to "6th"), not from any ordering the registration
            // imposes.
            LoadEntity("Files", "DSP_A", "", "Code image booted 1st", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Files", "DSP_B", "", "Code image booted 2nd", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Files", "DSP_C", "", "Code image booted 3rd", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Files", "DSP_D", "", "Code image booted 4th", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Files", "DSP_E", "", "Code image booted 5th", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Files", "DSP_F", "", "Code image booted 6th", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Files", "Map_File", "", "Map file", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Files", "DDC_Config", "", "DDC configuration", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Files", "DataFilePath", "", "Path for intermediated data files", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // The debug group mixes Boolean switches with a time and a percent. The five
            // Write*ToExtMem flags each point in their description to the ulDebug field.
            // WriteExtMemSeconds is tagged Time. PercentFftBinsToDisplay is an Int32 percentage.
            LoadEntity("Debug", "GenFiles", "", "Write debug files for intermediate sig proc data", true, typeof(Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "WriteUpSweepToExtMem", "", "see m_DspParms.ulDebug", true, typeof(Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "WriteDnSweepToExtMem", "", "see m_DspParms.ulDebug", true, typeof(Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "WritePriToExtMem", "", "see m_DspParms.ulDebug", true, typeof(Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "WriteSecToExtMem", "", "see m_DspParms.ulDebug", true, typeof(Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "WriteRefToExtMem", "", "see m_DspParms.ulDebug", true, typeof(Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "WriteExtMemSeconds", "", "this many seconds between file writes or appends (sec)", true, typeof(Double), CfgEntry.doubleType.Time, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "PercentFftBinsToDisplay", "", "display this percent of the FFT bins", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "WriteRefArmTS", "", "Write this file at reg. intervals", true, typeof(Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "AutoFocus", "", "Write autofocus file and print messages", true, typeof(Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // TimeScannerCmds is registered as a String even though its siblings in this group are
            // mostly Booleans.
            LoadEntity("Debug", "TimeScannerCmds", "", "Time scanner commands", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("NoiseTol", "Tol_Resolve", "", "DDC mix", true, typeof(Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // The three port entries are Strings, so port numbers are kept as text rather than
            // parsed integers at this point.
            LoadEntity("LoSwitch", "ControlPort", "", "I/O port for control word", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("LoSwitch", "DigInISAReg", "", "I port for Digital Input", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("LoSwitch", "DigOutISAReg", "", "O port for Digital OutPut", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // Mode is an Int32 whose two values, 0 and 1, are spelled out only in its description.
            // SwitchEnable is a separate Boolean flag in the same group.
            LoadEntity("LoSwitch", "Mode", "", "LOSWITCH_OFF\t= 0, LOSWITCH_ON = 1", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("LoSwitch", "SwitchEnable", "", "false:disabled  true:enabled", true, typeof(Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

        }

        /// <summary>
        /// Registers the "ScannerParms" entries. These are axis positions and limits, focus stage
        /// settings, three identical sets of servo gains for the Az, El and Focus axes, special
        /// switches, and timeout settings.
        /// </summary>
        private void LoadScanParms()
        {

            LoadEntity("", "CfgName", "\"ScannerParms\"", "Configuration Type", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            
            // Position entries that describe angles (homes, velocity, current Az/El, tolerance,
            // limits) are tagged doubleType.Angular. TimeTol is the one tagged Time, matching its
            // seconds unit.
            LoadEntity("Position", "AzHome", "", "Azmith home position (angle)", true, typeof(Double),      CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
            LoadEntity("Position", "ElHome", "", "Elevation home position (angle)", true,typeof(Double),    CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
            LoadEntity("Position", "Velocity", "", "Move Velocity (angle / sec)", true, typeof(Double),      CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
            LoadEntity("Position", "Az", "", "Current Az position (angle)", true, typeof(Double),            CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
            LoadEntity("Position", "El", "", "Current El position (angle)", true, typeof(Double),            CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
            LoadEntity("Position", "AngleTol", "", "Angle distance from goal (angle)", true,typeof(Double),  CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
            LoadEntity("Position", "TimeTol", "", "Seconds in angle tol for goal", true,typeof(Double),      CfgEntry.doubleType.Time,    false, true, ConfigValueType.Standard);
            // MaxAz and MaxEl are described as bounds on the absolute value of the angle. For
            // example, a MaxAz of 170 would describe the range -170 to +170, as the description
            // states it.
            LoadEntity("Position", "MaxAz", "", "Max for the absolute value of the angle (angle)", true,typeof(Double),    CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
            LoadEntity("Position", "MaxEl", "", "Max for the absolute value of the angle (angle)", true,typeof(Double),    CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);
            // EncoderType is an Int32 code, and its meanings are given only in the description
            // text.
            LoadEntity("Position", "EncoderType", "", "0=Transmissive, 1=Mercury", true,typeof(Int32),        CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
           
           
            // MaxFocus and MinFocus are Double distances tagged Linear. MaxStage, MinStage and
            // Current are Int32 stage positions tagged Unknown, so range and stage position are
            // held in different units.
            LoadEntity("Focus", "MaxFocus", "", "Max focus range (distance)", true,typeof(Double),       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            LoadEntity("Focus", "MinFocus", "", "Min focus range (distance)", true,typeof(Double),       CfgEntry.doubleType.Linear, false, true, ConfigValueType.Standard);
            LoadEntity("Focus", "MaxStage", "", "Max focus stage position", true, typeof(Int32),         CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Focus", "MinStage", "", "Min focus stage position", true, typeof(Int32),         CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Focus", "Current", "", "Current stage position", true,    typeof(Int32),         CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // Two sets of three Double focus constants are registered: Ir and in-fiber red. All
            // six are tagged Unknown, so none is marked as angular, linear or time.
            LoadEntity("Focus", "IrFocusConst1", "", "Ir Focus Constant 1", true, typeof(Double),       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Focus", "IrFocusConst2", "", "Ir Focus Constant 2", true, typeof(Double),       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Focus", "IrFocusConst3", "", "Ir Focus Constant 3", true, typeof(Double),       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Focus", "RedFocusConst1", "", "In-fiber red Focus Constant 1", true, typeof(Double),       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Focus", "RedFocusConst2", "", "In-fiber red Focus Constant 2", true, typeof(Double),       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Focus", "RedFocusConst3", "", "In-fiber red Focus Constant 3", true, typeof(Double),       CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
           
            // Nine Int32 servo parameters for the Az axis. Suffix 0 to 8 follows the same sequence
            // as the El and Focus groups: proportional, integrator, differentiator, acceleration
            // feedforward, velocity feedforward, integrator limit, voltage offset, shift factor,
            // friction feedforward.
            LoadEntity("Control_Parameters_AZ", "Az0", "", "Proportional Gain", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_AZ", "Az1", "", "Interator Gain", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_AZ", "Az2", "", "Differentiator Gain", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_AZ", "Az3", "", "Acceleration feedforward Gain", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_AZ", "Az4", "", "Velocity feedforward Gain", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_AZ", "Az5", "", "Integrator limit", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_AZ", "Az6", "", "Voltage offsetn", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // Per its description, index 7 is a power-of-two divisor. A stored 3 would mean
            // division by 2^3 = 8.
            LoadEntity("Control_Parameters_AZ", "Az7", "", "Shift factor (2^n divisor)", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_AZ", "Az8", "", "Friction feed forward", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // Same nine-parameter layout as the Az group, so El0 to El8 line up index for index
            // with Az0 to Az8.
            LoadEntity("Control_Parameters_EL", "El0", "", "Proportional Gain", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_EL", "El1", "", "Interator Gain", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_EL", "El2", "", "Differentiator Gain", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_EL", "El3", "", "Acceleration feedforward Gain", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_EL", "El4", "", "Velocity feedforward Gain", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_EL", "El5", "", "Integrator limit", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_EL", "El6", "", "Voltage offsetn", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_EL", "El7", "", "Shift factor (2^n divisor)", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_EL", "El8", "", "Friction feed forward", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
          
            // Third copy of the nine-parameter layout, for the focus axis. The section name keeps
            // it apart from the Az and El groups.
            LoadEntity("Control_Parameters_Focus", "Focus0", "", "Proportional Gain", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_Focus", "Focus1", "", "Interator Gain", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_Focus", "Focus2", "", "Differentiator Gain", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_Focus", "Focus3", "", "Acceleration feedforward Gain", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_Focus", "Focus4", "", "Velocity feedforward Gain", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_Focus", "Focus5", "", "Integrator limit", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_Focus", "Focus6", "", "Voltage offsetn", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_Focus", "Focus7", "", "Shift factor (2^n divisor)", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Parameters_Focus", "Focus8", "", "Friction feed forward", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // Mostly Boolean switches. MoveToDebugLevel is the Int32 exception, with a 0 to 5
            // range given only in its description.
            LoadEntity("Special_Mods", "Fake_Range_Measurement", "", "Range is last one set", true, typeof(Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Special_Mods", "ScannerConnected", "", "Is the scanner connecteds", true, typeof(Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Special_Mods", "MoveToDebugLevel", "", "0 off - 5 verbose", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Special_Mods", "MoveLensWithUserPattern", "", "Should the lens be moved?", true, typeof(Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Special_Mods", "UserPatternMessages", "", "User pattern messges", true, typeof(Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // JitterBand and MinJitterTime are Int32 counts (counts of motion and angle packets,
            // per their descriptions). JitterFactor and TimeOutFactor are Double scale factors
            // tagged Unknown. MinTimeout is the only one tagged Time.
            LoadEntity("TimeOut", "JitterBand", "", "Number of counts the scanner jitters (largest axis)", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("TimeOut", "JitterFactor", "", "Scale factor for extending the time to exceed jitter", true, typeof(Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("TimeOut", "MinJitterTime", "", "Number of angle packets to wait", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("TimeOut", "MinTimeout", "", "Minimum amount of time to wait for the scanner to settle (sec)", true, typeof(Double), CfgEntry.doubleType.Time, false, true, ConfigValueType.Standard);
            LoadEntity("TimeOut", "TimeOutFactor", "", "Scale factor for the settling time", true, typeof(Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

        }

        /// <summary>
        /// Registers the "DdcParms" entries: three top-level filter settings, a Control_Registers
        /// group and a FIR group. The last two are each made of one count entry followed by a fixed
        /// run of indexed entries built in loops.
        /// </summary>
        private void LoadDdcParms()
        {

            LoadEntity("", "CfgName", "\"DdcParms\"", "Configuration Type", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("", "Decimation", "", "Decimation factor", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // Sample_Freq and Cutoff_Freq are Doubles tagged Unknown, so their MHz unit is carried
            // only in the description.
            LoadEntity("", "Sample_Freq", "", "Sampling frequency (MHz)", true, typeof(Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "Cutoff_Freq", "", "Filter Width (MHz)", true, typeof(Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
           
            // Control_regs is registered as an Int32 count, and Order as a String. Neither value
            // changes how many register entries the loop below adds.
            LoadEntity("Control_Registers", "Control_regs", "", "Number of control regs to set", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Control_Registers", "Order", "", "Order control registers are loaded", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // Always adds 28 register entries, indexes 0 to 27, whatever Control_regs later holds.
            for (int i = 0; i < 28; i++)
            {
                // The d2 format zero-pads the index to two digits. For example, i = 5 gives
                // "Register[05]" and i = 27 gives "Register[27]", so the names sort in index order
                // as text.
                string strName = string.Format("Register[{0:d2}]", i);
                LoadEntity("Control_Registers", strName, "", "DDC control word", true, typeof(String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            }

            // FIR_coefficients is the Int32 count entry for this group. The loop below registers
            // all 128 tap entries regardless of its value.
            LoadEntity("FIR", "FIR_coefficients", "", "Number of coefficients to use", true, typeof(Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // Adds 128 Double tap entries, indexes 0 to 127.
            for (int i = 0; i < 128; i++)
            {
                // The d3 format pads to three digits, so that all names from 0 to 127 share one
                // width. For example, i = 7 gives "Coefficient[007]" and i = 127 gives
                // "Coefficient[127]".
                string strName = string.Format("Coefficient[{0:d3}]", i);
                LoadEntity("FIR", strName, "", "FIR tap", true, typeof(Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            }

        }

        #endregion

    }
} 
