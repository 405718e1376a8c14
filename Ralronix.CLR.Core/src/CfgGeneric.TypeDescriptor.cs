/*
 * Models configuration as sets of typed entries grouped by section, and shows those entries to
 * TypeDescriptor-based consumers as if they were properties of the object. CfgEntry holds one
 * entry's section, name, raw value text and comment, and when built from a value string it picks
 * its Type by running a fixed chain of format checks. The Load methods register fixed layouts for
 * four kinds of configuration through LoadEntity, and each layout begins with a CfgName entry
 * whose value names the kind. GetProperties(Attribute[]) later walks _dictEntries and wraps each
 * visible entry in a CustomPropertyDescriptor, while the other interface members forward to the
 * standard TypeDescriptor lookups.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;

namespace Ralronix.CLR.Core
{
    public partial class CfgGeneric : CfgObj, ICustomTypeDescriptor
    {
        #region Data Members

        /// <summary> Class member - Property descriptor </summary>
        internal partial class CfgEntry
        {
            #region PROPERTY DESCRIPTOR

            /// <summary> Class constructor </summary>
            internal CfgEntry(string s, string e, string v, string c, int sp)
            {
                // The five arguments are copied as given, and every flag is reset to its neutral
                // value. An entry built here therefore starts visible and writable, with an
                // Unknown double type and the Standard config value type, and any other setting
                // has to be applied to the fields afterwards.
                Section = s;
                Entry = e;
                ConfigStrValue = v;
                Comment = c;
                SectionPrefix = sp;
                DoubleValueType = doubleType.Unknown;
                Hidden = false;
                ReadOnly = false;
                ConfigValueType = ConfigValueType.Standard;

                // infer type from value
                if (v == "")
                {
                    _typ = typeof(string);
                    return;
                }

                // Each check runs only when all earlier ones returned false, so the first check
                // that accepts the value decides its kind. When a value would satisfy two checks,
                // the order here wins, which means moving a check changes how existing values are
                // typed; all scalar forms are tried before any array form. An exception from any
                // check is swallowed by the catch below. That ends the chain early but still
                // completes construction, so a value that makes a check throw yields an entry
                // rather than a failure.
                try
                {
                    // match only gates the next check and is not read after the chain ends. Apart
                    // from the empty case, this constructor never assigns _typ itself, so the type
                    // comes from whatever the checks do.
                    bool match = CheckStringEntry(v);

                    if (!match)
                        match = CheckBoolEntry(v);

                    if (!match)
                        match = CheckRealEntry(v);

                    if (!match)
                        match = CheckIntEntry(v);

                    if (!match)
                        match = CheckStringArrayEntry(v);

                    if (!match)
                        match = CheckBoolArrayEntry(v);

                    if (!match)
                        match = CheckRealArrayEntry(v);

                    if (!match)
                        match = CheckIntArrayEntry(v);
                }
                catch (Exception)
                {

                }
            }
            #endregion

            #region Class members
            internal int SectionPrefix;
            internal string Section;
            internal string Entry;
            /// <summary>
            /// ConfigStrValue keeps the raw text the type was inferred from, not a parsed value.
            /// </summary>
            internal string ConfigStrValue;
            internal string Comment;
            /// <summary>
            /// Starts as Unknown in the constructor; among the layouts below, only DriveWarnCycle
            /// in LoadSupervisor is registered with a different value, Time.
            /// </summary>
            internal doubleType DoubleValueType;
            /// <summary>
            /// Hidden is what GetProperties checks to leave an entry out of the descriptor list;
            /// ReadOnly is only stored by the code shown.
            /// </summary>
            internal bool Hidden;
            internal bool ReadOnly;
            internal ConfigValueType ConfigValueType;

            /// <summary>
            /// Backing field for Typ, null until something assigns it; the constructor assigns it
            /// only for an empty value. The setter on Typ lets other code replace the inferred
            /// type.
            /// </summary>
            private System.Type _typ;
            internal System.Type Typ { get { return _typ; } set { _typ = value; } }

            #endregion  
        }

        #endregion

        /// <summary> Builds dictionary of property items for camera calibration </summary>
        private void LoadCameraCal()
        {
            // The CfgName entry is the only one in each layout with a preset value, and that value
            // keeps its double quotes inside the string, so the stored text is the quoted name.
            // Every other call in this method passes an empty value together with an explicit
            // Double or Boolean type and the same trailing arguments. The first two entries sit in
            // the unnamed section "", all later ones in Settings or CirclePointingModel.
            LoadEntity("", "CfgName", "\"cameracal\"", "Configuration Type", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "Valid", "", "Valid calibration settings.", true, typeof(System.Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Settings", "InitialOffsetX", "", "InitialOffsetX", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Settings", "InitialOffsetY", "", "InitialOffsetY", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // The C, Z and F groups each hold four Double entries numbered 0 to 3, and each passes
            // its own entry name again as the comment text.
            LoadEntity("Settings", "C0", "", "C0", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Settings", "C1", "", "C1", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Settings", "C2", "", "C2", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Settings", "C3", "", "C3", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Settings", "Z0", "", "Z0", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Settings", "Z1", "", "Z1", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Settings", "Z2", "", "Z2", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Settings", "Z3", "", "Z3", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Settings", "F0", "", "F0", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Settings", "F1", "", "F1", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Settings", "F2", "", "F2", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Settings", "F3", "", "F3", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // The final offsets, spin, ellipse axes, AzShift, E0 and m_dSacDTR close the Settings
            // section, all Double and again with the name repeated as comment.
            LoadEntity("Settings", "FinalSpin", "", "FinalSpin", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Settings", "FinalOffsetX", "", "FinalOffsetX", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Settings", "FinalOffsetY", "", "FinalOffsetY", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Settings", "EllipseAxisX", "", "EllipseAxisX", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Settings", "EllipseAxisY", "", "EllipseAxisY", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Settings", "AzShift", "", "AzShift", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Settings", "E0", "", "E0", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Settings", "m_dSacDTR", "", "m_dSacDTR", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // CirclePointingModel holds a Boolean Enable, then X and Y sets of the same seven
            // names, and then one shared dRotation. The comment texts repeat for each axis, so
            // only the X or Y suffix of the entry name tells the two sets apart.
            LoadEntity("CirclePointingModel", "Enable", "", "Enable the circular pointing model.", true, typeof(System.Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("CirclePointingModel", "dDX", "", "Distance from mirror to zoom intersection", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("CirclePointingModel", "dZdX", "", "Distance from camera to laser intersection", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("CirclePointingModel", "dThetaX", "", "Angle between zoom center and red laser", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("CirclePointingModel", "dPhiX", "", "Field of view for 18x zoom", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("CirclePointingModel", "dAX", "", "Quadratic coefficient for offsets due to zoom", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("CirclePointingModel", "dBX", "", "Quadratic coefficient for offsets due to zoom", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("CirclePointingModel", "dCX", "", "Quadratic coefficient for offsets due to zoom", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("CirclePointingModel", "dDY", "", "Distance from mirror to zoom intersection", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("CirclePointingModel", "dZdY", "", "Distance from camera to laser intersection", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("CirclePointingModel", "dThetaY", "", "Angle between zoom center and red laser", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("CirclePointingModel", "dPhiY", "", "Field of view for 18x zoom", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("CirclePointingModel", "dAY", "", "Quadratic coefficient for offsets due to zoom", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("CirclePointingModel", "dBY", "", "Quadratic coefficient for offsets due to zoom", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("CirclePointingModel", "dCY", "", "Quadratic coefficient for offsets due to zoom", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("CirclePointingModel", "dRotation", "", "Angular offset (from azimuth)", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
        }

        /// <summary> Builds dictionary entries for environment parameters </summary>
        private void LoadEnvironment()
        {
            // The environment layout puts Boolean switches and Int32 counts in the unnamed
            // section, Hygroclip settings in their own section, and ADC channel entries after
            // them.
            LoadEntity("", "CfgName", "\"environment\"", "Configuration Type", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "Broadcast", "", "Enable broadcasting", true, typeof(System.Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "BroadcastDelay", "", "Broadcast delay (msec)", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "NumAverage", "", "Number of samples to average", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Hygroclip", "PortNumber", "", "Port number", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Hygroclip", "Enable", "", "Enable hygroclip", true, typeof(System.Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Hygroclip", "EnvUpdateRate", "", "Hygcroclip Update Rate", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // Every ADC entry except Enable is typed as String, including those whose comments
            // describe temperatures, pressure and currents, so their values are kept as text
            // rather than numbers.
            LoadEntity("ADC", "ControlPort", "", "I/O port for control word", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("ADC", "Enable", "", "Enable ADC", true, typeof(System.Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("ADC", "OuterOvenTemp", "", "Outer oven temperature", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("ADC", "InnerOvenTemp", "", "Inner oven temperature", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("ADC", "HeadTemp", "", "Head temperature", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("ADC", "AirPressure", "", "Air pressure", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("ADC", "IRLaserPD", "", "IR laser PD", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("ADC", "FiberLaserPD", "", "Fiber laser PD", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("ADC", "FiberLaserCurrent", "", "Fiber laser current", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("ADC", "IRLaserCurrent", "", "IR laser current", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("ADC", "IRLaserTEC", "", "IR laser TEC", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("ADC", "InnerOvenTEC", "", "Inner oven TEC", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("ADC", "OuterOvenTEC", "", "Outer oven TEC", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // Adds 13 probe entries to the ADC section. The d2 format pads the 1-based index to
            // two digits, so i = 0 gives ExternalProbe01 and i = 12 gives ExternalProbe13; raising
            // the count past 99 would produce a three-digit name such as ExternalProbe100.
            for (int i = 0; i < 13; i++) // hardcoded value
            {
                String buf = String.Format("ExternalProbe{0:d2}", i + 1);
                LoadEntity("ADC", buf, "", "External probe", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            }
        }

        /// <summary> Builds dictionary entries for environment diagnostic parameters </summary>
        private void LoadEnvDiagnostics()
        {
            // Same CfgName pattern as the other layouts, with the quoted value "diagnostics".
            LoadEntity("", "CfgName", "\"diagnostics\"", "Configuration Type", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // UpdatePeriod is the only entry in the Environment section and is an Int32.
            LoadEntity("Environment", "UpdatePeriod", "", "Envionment update period (msec)", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // Each of the six sensor sections that follow declares the same six entry names, so
            // the names repeat and only the section tells them apart. Section names contain spaces
            // and dashes and are passed as written. Enabled is typed Int32 in all six sections,
            // unlike the Boolean Enable entries of the other layouts.
            LoadEntity("Temperature - Air", "Enabled", "", "Enable", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Temperature - Air", "FilterLength", "", "Mean window length", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            // MinValidValue, MaxValidValue and SettleThreshold are Double, while the two window
            // lengths are Int32, the same split in every section of this method.
            LoadEntity("Temperature - Air", "MinValidValue", "", "Minimum valid value", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Temperature - Air", "MaxValidValue", "", "Maximum valid value", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Temperature - Air", "SettleLength", "", "Settle window length", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Temperature - Air", "SettleThreshold", "", "Maximum settle std", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Temperature - Outer Oven", "Enabled", "", "Enable", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Temperature - Outer Oven", "FilterLength", "", "Mean window length", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Temperature - Outer Oven", "MinValidValue", "", "Minimum valid value", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Temperature - Outer Oven", "MaxValidValue", "", "Maximum valid value", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Temperature - Outer Oven", "SettleLength", "", "Settle window length", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Temperature - Outer Oven", "SettleThreshold", "", "Maximum settle std", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Temperature - Inner Oven", "Enabled", "", "Enable", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Temperature - Inner Oven", "FilterLength", "", "Mean window length", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Temperature - Inner Oven", "MinValidValue", "", "Minimum valid value", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Temperature - Inner Oven", "MaxValidValue", "", "Maximum valid value", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Temperature - Inner Oven", "SettleLength", "", "Settle window length", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Temperature - Inner Oven", "SettleThreshold", "", "Maximum settle std", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("TEC - IR Laser", "Enabled", "", "Enable", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("TEC - IR Laser", "FilterLength", "", "Mean window length", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("TEC - IR Laser", "MinValidValue", "", "Minimum valid value", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("TEC - IR Laser", "MaxValidValue", "", "Maximum valid value", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("TEC - IR Laser", "SettleLength", "", "Settle window length", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("TEC - IR Laser", "SettleThreshold", "", "Maximum settle std", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("TEC - Inner Oven", "Enabled", "", "Enable", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("TEC - Inner Oven", "FilterLength", "", "Mean window length", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("TEC - Inner Oven", "MinValidValue", "", "Minimum valid value", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("TEC - Inner Oven", "MaxValidValue", "", "Maximum valid value", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("TEC - Inner Oven", "SettleLength", "", "Settle window length", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("TEC - Inner Oven", "SettleThreshold", "", "Maximum settle std", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("TEC - Outer Oven", "Enabled", "", "Enable", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("TEC - Outer Oven", "FilterLength", "", "Mean window length", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("TEC - Outer Oven", "MinValidValue", "", "Minimum valid value", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("TEC - Outer Oven", "MaxValidValue", "", "Maximum valid value", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("TEC - Outer Oven", "SettleLength", "", "Settle window length", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("TEC - Outer Oven", "SettleThreshold", "", "Maximum settle std", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
        }

        /// <summary> Builds dictionary entries for supervisor parameters </summary>
        private void LoadSupervisor()
        {
            // This CfgName value is capitalized, unlike the lower-case values of the other three
            // layouts; the text is stored exactly as written.
            LoadEntity("", "CfgName", "\"Supervisor\"", "Configuration Type", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // PingDelay and PingTimeout are both Int32, but their comments give different units,
            // milliseconds and seconds, so a value copied from one to the other needs converting.
            LoadEntity("", "PingDelay", "", "Time between pings (msec)", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "PingTimeout", "", "Time to wait for a response (sec)", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "LogFilePath", "", "Path and name of log file", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "InstallPath", "", "Path to root install dir", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "TaskFilter", "", "Filters events by task", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "SeverityFilter", "", "Filters events by severity", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("", "ForceStdOut", "", "Print messages to screen and send to client", true, typeof(System.Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // The two drive-size thresholds are plain Doubles with megabytes named in their
            // comments, and DriveWarnCycle is the only entry across these layouts registered with
            // doubleType.Time instead of Unknown.
            LoadEntity("DiskSpaceMonitor", "DriveSizeWarn", "", "(MB) Warn client when free space on drive is low", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("DiskSpaceMonitor", "DriveSizeError", "", "(MB) Warn client when free space on drive is very low", true, typeof(System.Double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("DiskSpaceMonitor", "DriveWarnCycle", "", "Minutes to wait between disk space warnings", true, typeof(System.Double), CfgEntry.doubleType.Time, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "Verbose", "", "Display debug messages", true, typeof(System.Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadEntity("Debug", "LogEvents", "", "Write events to a log file", true, typeof(System.Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // Registers four entries per task slot for 32 slots, 128 entries in all, in the order
            // Task, Dependency, Enabled, Timeout for each index. The d format adds no padding, so
            // the names run Task0 to Task31, unlike the zero-padded probe names in
            // LoadEnvironment. Dependency is typed String even though its comment calls it a bit
            // field.
            for (int i = 0; i < 32; i++)
            {
                String buf = String.Format("Task{0:d}", i);
                LoadEntity("Tasks", buf, "", "Name of Executable", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

                buf = String.Format("Dependency{0:d}", i);
                LoadEntity("Tasks", buf, "", "Bit field describes dependencies to other tasks", true, typeof(System.String), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

                buf = String.Format("Enabled{0:d}", i);
                LoadEntity("Tasks", buf, "", "Enabled", true, typeof(System.Boolean), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

                buf = String.Format("Timeout{0:d}", i);
                LoadEntity("Tasks", buf, "", "Timeout", true, typeof(System.Int32), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            }
        }

        #region ICustomTypeDescriptor

        /// <summary>
        /// Each forwarding member passes true as the last argument, which tells TypeDescriptor to
        /// ignore this object's own ICustomTypeDescriptor implementation. Without it, the lookup
        /// would call back into these same methods and recurse.
        /// </summary>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        /// <summary>
        /// Returns null, so no entry is marked as the default property and nothing here selects one
        /// from _dictEntries.
        /// </summary>
        public PropertyDescriptor GetDefaultProperty()
        {
            return null;
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Builds the property list from the configuration entries rather than from reflection.
        /// Each visible entry is wrapped in a new CustomPropertyDescriptor that also receives the
        /// caller's attribute array, and that array is not used here to leave entries out. The list
        /// follows the enumeration order of _dictEntries.Values. A new collection is built on every
        /// call, so entries added to or removed from the dictionary show up on the next request.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            List<PropertyDescriptor> list = new List<PropertyDescriptor>();

            foreach (var entry in _dictEntries.Values)
            {
                // Hidden is the only filter applied; entries with ReadOnly set still appear in the
                // list.
                if ( entry.Hidden == false )
                    list.Add(new CustomPropertyDescriptor(entry, attributes));
            }
            return new PropertyDescriptorCollection(list.ToArray());
        }

        /// <summary>
        /// Unlike the overload above, this one goes to TypeDescriptor with the custom descriptor
        /// bypassed. It therefore returns the class's reflected properties and none of the
        /// configuration entries, and only a caller that uses the attribute-array overload sees the
        /// entries.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            return TypeDescriptor.GetProperties(this, true);
        }

        /// <summary>
        /// Returns this object for every descriptor, including the entry-based ones, so a consumer
        /// uses this CfgGeneric as the component whenever it reads or writes a value through any
        /// descriptor from GetProperties.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        #endregion
    }
}
