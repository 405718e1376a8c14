/*
 * Holds a configuration as an ordered set of string values addressed by section and entry name. A
 * schema for the current ConfigType is registered first, and parsed text then fills it in or adds
 * to it. FromString clears all state, calls the loader chosen by ConfigType to register known
 * entries (comment, type, unit kind, hidden and read-only flags), and then passes the reader to
 * the base parser. OnEntryParsed sends each parsed entry it receives through LoadEntity.
 * LoadEntity keeps the lookup dictionary and the output-order list in step and numbers sections in
 * the order they first appear. ToString writes the list back out, leaving out a fixed set of
 * coefficient entries for versions below 5.1.6.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.ComponentModel;

namespace Ralronix.CLR.Core
{
    public partial class CfgGeneric : CfgObj, ICustomTypeDescriptor
    {
        /// <summary>
        /// Highest section number handed out so far. LoadEntity gives a new section the value plus
        /// one, so sections are numbered 1, 2, 3 and so on. FromString resets it to zero, which
        /// restarts the numbering for each load.
        /// </summary>
        private int _lastSectionId = 0;
        /// <summary>
        /// Lookup store keyed by section + '\n' + entry. For example, section "Spiral" and entry
        /// "Radius" give the key "Spiral\nRadius". An entry added only through the indexer setter
        /// lives here and never reaches the output list.
        /// </summary>
        private readonly Dictionary<string, CfgEntry> _dictEntries = new Dictionary<string, CfgEntry>();
        /// <summary>
        /// Entries in output order: everything the type loader registered, in registration order,
        /// followed by entries found only in the parsed text, in the order they were parsed.
        /// ToString iterates only this list.
        /// </summary>
        private readonly List<CfgEntry> _listEntries = new List<CfgEntry>();
        /// <summary>
        /// Once true, LoadEntity registers every known entry as editable, whatever read-only flag
        /// its loader passes.
        /// </summary>
        private bool _bForcedNotReadOnly = false;

        /// <summary>
        /// The base is given the name "Unknown". The type and the three version parts are kept by
        /// the base, and ToString later compares them against 5.1.6.
        /// </summary>
        public CfgGeneric(ConfigType typ, uint maj, uint min, uint rev)
            : base("Unknown", typ, maj, min, rev)
        {
        }

        /// <summary>
        /// Setting true clears ReadOnly on every entry already in the list and makes later
        /// registrations editable. Setting false only stores the flag: entries already unlocked
        /// stay editable until the next load registers them again.
        /// </summary>
        public bool ForcedNotReadOnly
        {
            set
            {
                _bForcedNotReadOnly = value;
                // Only the true case touches the entries, because the earlier per-entry read-only
                // values are not kept anywhere and cannot be restored.
                if (_bForcedNotReadOnly)
                {
                    foreach (CfgEntry entry in _listEntries)
                    {
                        entry.ReadOnly = false;
                    }
                }
            }
            get
            {
                return _bForcedNotReadOnly;
            }
        }

        /// <summary>
        /// Reads or writes a value by section and entry name, using the same '\n'-joined key as the
        /// dictionary.
        /// </summary>
        public string this[string strSection, string strEntry]
        {
            get
            {
                string strKey = strSection + '\n' + strEntry;
                if (_dictEntries.ContainsKey(strKey))
                {
                    return _dictEntries[strKey].ConfigStrValue;
                }
                // A missing entry reads as an empty string, so callers cannot tell a missing entry
                // from an empty one through this getter. GetEntry returns null in that case
                // instead.
                return "";
            }
            // The setter updates an existing entry in place, or creates one with an empty comment.
            // It never adds to _listEntries; LoadEntity relies on it to create the dictionary
            // record and then appends that record to the list itself.
            set
            {
                string strKey = strSection + '\n' + strEntry;
                if (_dictEntries.ContainsKey(strKey))
                {
                    _dictEntries[strKey].ConfigStrValue = value;
                }
                else
                {
                    // A new entry starts with an empty comment and 0 as its last argument.
                    // LoadEntity overwrites SectionPrefix and, for new entries, the comment right
                    // afterwards.
                    _dictEntries.Add(strKey, new CfgEntry(strSection, strEntry, value, "", 0));
                }
            }
        }

        /// <summary>
        /// Returns the stored entry object so callers inside the assembly can reach its metadata,
        /// or null when the key is absent.
        /// </summary>
        internal CfgEntry GetEntry(string strSection, string strEntry)
        {
            string strKey = strSection + '\n' + strEntry;
            if (_dictEntries.ContainsKey(strKey))
            {
                return _dictEntries[strKey];
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the configuration from text in two phases. First the schema for ConfigType is
        /// registered with default values, then the base parser reads the text. Because the schema
        /// is registered first, parsed values land on entries that already carry their type and
        /// flags.
        /// </summary>
        public override bool FromString(TextReader sr)
        {
            // Clearing all three pieces of state makes repeated loads independent: section
            // numbering starts again at 1, and no entry from a previous load can be matched or
            // written out.
            _lastSectionId = 0;
            _dictEntries.Clear();
            _listEntries.Clear();

            // Each case registers the known entries for one configuration type. CFG_GAP and any
            // unlisted type register nothing, so every entry in their text becomes a plain entry
            // with default metadata.
            switch (ConfigType)
            {
                case ConfigType.CFG_TRIHEDRAL_110:
                    LoadTargetTrihedral();
                    break;
                case ConfigType.CFG_MINUS_90_EL_MIRROR:
                    LoadMirror();
                    break;
                case ConfigType.CFG_REFERENCE_ARM:
                    LoadReference();
                    break;
                case ConfigType.CFG_TARGET_SURFACE:
                    LoadTargetSurface();
                    break;
                case ConfigType.CFG_SURFACE_OTHER_LO:
                    LoadOtherLO();
                    break;
                case ConfigType.CFG_SURFACE_PATCH:
                    LoadSurfacePatch();
                    break;
                case ConfigType.CFG_SURFACE_VECTOR_INTERSECTION:
                    LoadSurfaceVectorIntersect();
                    break;
                case ConfigType.CFG_FIND_EDGE:
                    LoadFindEdge();
                    break;
                case ConfigType.CFG_SURFACE_STARE:
                    LoadSurfaceStare();
                    break;
                case ConfigType.CFG_SURFACE_ENHANCED:
                    LoadSurfaceEnhanced();
                    break;
                case ConfigType.CFG_HOLE:
                    LoadHole();
                    break;
                case ConfigType.CFG_SPIRAL:
                    LoadSpiral();
                    break;
                case ConfigType.CFG_SURFACE_FIND_FOCUS:
                    LoadSurfaceFindFocus();
                    break;
                case ConfigType.CFG_SECTION_CUT:
                    LoadSectionCut();
                    break;
                case ConfigType.CFG_SCANLINES:
                    LoadScanlines();
                    break;
                case ConfigType.CFG_TARGET_TOOLINGBALL:
                    LoadTargetToolingball();
                    break;
                case ConfigType.CFG_TB_FIND_FOCUS:
                    LoadTargetToolingballFindFocus();
                    break;
                case ConfigType.CFG_TARGET_RETROREFLECTOR:
                    LoadTargetRetroreflector();
                    break;
                case ConfigType.CFG_TARGET_METROLOGY:
                    LoadTargetMetrology();
                    break;
                case ConfigType.CFG_TARGET_PSEUDOVISION:
                    LoadTargetPseudovision();
                    break;
                case ConfigType.CFG_EDGE_SEARCH:
                    LoadTargetEdgeSearch();
                    break;
                case ConfigType.CFG_WSCAN:
                    LoadTargetWScan();
                    break;
                case ConfigType.CFG_TAPE:
                    LoadTargetTape();
                    break;
                case ConfigType.CFG_TRACK:
                    LoadTargetTrack();
                    break;
                case ConfigType.CFG_FAST_METROLOGY:
                    LoadTargetFastMetrology();
                    break;
                case ConfigType.CFG_PLANE_VECTOR_INTERSECTION:
                    LoadTargetPlaneVectorIntersect();
                    break;
                case ConfigType.CFG_DSPPARMS:
                    LoadDspParms();
                    break;
                case ConfigType.CFG_SCANPARMS:
                    LoadScanParms();
                    break;
                case ConfigType.CFG_DDCPARMS:
                    LoadDdcParms();
                    break;
                case ConfigType.CFG_COMPENSATION:
                    LoadCompensation();
                    break;
                case ConfigType.CFG_WAVEFORM:
                    LoadWaveform();
                    break;
                case ConfigType.CFG_WAVEFORM_DDC:
                    LoadWaveformDdcParms();
                    break;
                case ConfigType.CFG_LINEARIZATION:
                    LoadLinearization();
                    break;
                case ConfigType.CFG_CAMERA:
                    LoadCamera();
                    break;
                case ConfigType.CFG_CAMERACAL:
                    LoadCameraCal();
                    break;
                case ConfigType.CFG_DSPHELPER:
                    LoadDsphelper();
                    break;
                case ConfigType.CFG_NETSERVER:
                    LoadNetserver();
                    break;
                case ConfigType.CFG_REDLASER_TASK:
                    LoadRedLaser();
                    break;
                case ConfigType.CFG_ENVIRONMENT:
                    LoadEnvironment();
                    break;
                case ConfigType.CFG_ENVDIAGNOSTICS:
                    LoadEnvDiagnostics();
                    break;
                case ConfigType.CFG_SUPERVISOR:
                    LoadSupervisor();
                    break;
                case ConfigType.CFG_GAP:
                    break;
                default:
                    break;
            }

            // The base parse runs after the schema exists, so known keys are matched rather than
            // created anew, and the result of the base call is returned unchanged.
            return base.FromString(sr);
        }

        /// <summary>
        /// Every entry handed in here is treated as unknown (known is false). It therefore only
        /// sets the value, or appends a new entry, and never changes the type, flags or comment
        /// that the schema registered.
        /// </summary>
        protected internal override void OnEntryParsed(List<CfgEntryInfo> entries, string strSection, string strEntry, string strValue, string strComment)
        {
            LoadEntity(strSection, strEntry, strValue,
                               strComment, false, typeof(object),
                               CfgEntry.doubleType.Unknown, false, false,
                               ConfigValueType.Standard);
        }

        /// <summary>
        /// Single entry point for adding or updating an entry. Schema registration passes known
        /// true together with the metadata; parsed text passes known false. The default value comes
        /// in strValue and the display comment in strComment.
        /// </summary>
        private void LoadEntity(string strSection, string strEntry, string strValue,
                                string strComment, bool known, Type type,
                                CfgEntry.doubleType dType = CfgEntry.doubleType.Unknown, bool hidden = false, bool readonlytype = false, ConfigValueType valueType = ConfigValueType.Standard)
        {
            // Reuses the number of the section if any listed entry already belongs to it. For the
            // Spiral schema, "" becomes 1, "DSP Parameters" 2, "Scanner Parameters" 3, "Debug" 4
            // and "Spiral" 5. A file entry in section "Debug" then gets 4.
            int nextsect = 0;
            foreach (CfgEntry entry in _listEntries)
            {
                if (entry.Section == strSection)
                {
                    nextsect = entry.SectionPrefix;
                    break;
                }
            }
            // Every entry in the list was given a number of at least 1, so zero here can only mean
            // the section has not been seen yet.
            if (nextsect == 0)
            {
                nextsect = _lastSectionId + 1;
                _lastSectionId = nextsect;
            }
            string strKey = strSection + '\n' + strEntry;
            // A parsed CfgName never replaces an existing one. The loader's value, such as
            // "\"Spiral\"", stays in place; for a type with no schema, the first CfgName read in a
            // section is the one kept.
            if (!known && strEntry == "CfgName" && _dictEntries.ContainsKey(strKey))
                return;
            // Creates the dictionary record when it is missing. For an existing record it also
            // blanks the value, which is why both branches below may write the value again.
            this[strSection, strEntry] = "";
            CfgEntry e = _dictEntries[strKey];
            e.SectionPrefix = nextsect;
            // Only schema registration sets metadata. A repeated registration replaces it:
            // "OperatingParameters" is registered as string and then as int within
            // LoadDspParameters, and ends up typed int.
            if (known)
            {
                // ForcedNotReadOnly overrides the loader's flag, so a read-only entry such as
                // "FilterLength" becomes editable when the flag is set.
                e.ReadOnly = _bForcedNotReadOnly ? false : readonlytype;
                e.Hidden = hidden;
                e.DoubleValueType = dType;
                e.Typ = type;
                e.ConfigValueType = valueType;
            }
            // The first time a record is seen it takes both the comment and the value and is
            // appended, which fixes its output position. A schema entry therefore stays in schema
            // order even when the file lists it elsewhere.
            if (!_listEntries.Contains(e))
            {
                e.Comment = strComment;
                e.ConfigStrValue = strValue;
                _listEntries.Add(e);
            }
            else
            {
                // For an entry already in the list, a parsed value restores the value blanked
                // above. A second registration of a known entry leaves it at the "" just set and
                // keeps the first comment; for "OperatingParameters" that is "Number of points
                // used in phase estimation".
                if (!known)
                {
                    e.ConfigStrValue = strValue;
                }
            }
        }

        /// <summary>
        /// Writes every listed entry through OutputEntryInternal into a fresh buffer and returns
        /// the text. Entries held only in the dictionary are not written.
        /// </summary>
        public override string ToString()
        {
            // The output buffer and current-section marker are reset on every call, so calling
            // ToString twice produces the same text rather than appending to it.
            _sbOut = new StringBuilder();
            _strCurSec = "";
            // True for versions below 5.1.6. Version 5.1.5 gives 5 == 5, 1 == 1 and 5 < 6, so it
            // is skipped; 5.1.6 and 5.2.0 are not; 4.9.9 is skipped by the major-version check
            // alone.
            bool bSkip = _majorVersion < 5u ||
                         (_majorVersion == 5u && (_minorVersion < 1u || (_minorVersion == 1u && _revisionVersion < 6u)));

            string strEntry;
            foreach (CfgEntry entry in _listEntries)
            {
                strEntry = entry.Entry;
                // For those older versions the listed coefficient entries are left out of the
                // text, even though they remain in memory and can still be read through the
                // indexer.
                if (bSkip &&
                    (strEntry == "A1_A7" || strEntry == "A1_B7" ||
                     strEntry == "A1_A8" || strEntry == "A1_B8" ||
                     strEntry == "A1_A9" || strEntry == "A1_B9" ||
                     strEntry == "A2_A7" || strEntry == "A2_B7" ||
                     strEntry == "A2_A9" || strEntry == "A2_B9" ||
                     strEntry == "A3_A7" || strEntry == "A3_B7" ||
                     strEntry == "A3_A8" || strEntry == "A3_B8" ||
                     strEntry == "A3_A9" || strEntry == "A3_B9" ||
                     strEntry == "Az_7AzC" || strEntry == "Az_7AzS" ||
                     strEntry == "Az_8AzC" || strEntry == "Az_8AzS" ||
                     strEntry == "Az_9AzC" || strEntry == "Az_9AzS" ||
                     strEntry == "El_8AzC" || strEntry == "El_8AzS"))
                {
                    continue;
                }
                string strValue = entry.ConfigStrValue;
                OutputEntryInternal(entry.Section, entry.Entry, strValue, entry.Comment);
            }
            // The text always ends with one newline followed by two NUL characters.
            _sbOut.Append('\n', 1);
            _sbOut.Append('\0', 2);
            return _sbOut.ToString();
        }

        /// <summary>
        /// Registers the shared "DSP Parameters" section. Only Decimation, StackNum and
        /// DopplerCorrection pass false for read-only; the other entries are locked unless
        /// ForcedNotReadOnly is set. Every default value is empty.
        /// </summary>
        private void LoadDspParameters()
        {
            // Arguments after the comment are: known, value type, unit kind, hidden, read-only and
            // value type class.
            LoadEntity("DSP Parameters", "Decimation", "", "Decimation Factor",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, false, ConfigValueType.Standard);

            LoadEntity("DSP Parameters", "FilterLength", "", "Sliding filter length",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("DSP Parameters", "StackNum", "", "Stacking",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, false, ConfigValueType.Standard);

            LoadEntity("DSP Parameters", "OperatingParameters", "", "Number of points used in phase estimation",
                       true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("DSP Parameters", "PhaseEstimation", "", "First point used for phase estimation",
                       true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("DSP Parameters", "PhaseLength", "", "Number of points used in phase estimation",
                       true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("DSP Parameters", "Debug", "", "Debug flags",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("DSP Parameters", "QualityIsMeanPower", "", "Quality is mean power",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("DSP Parameters", "VLOMode", "", "Source multiplexing and which VLOs",
                       true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("DSP Parameters", "WindowType", "", "Window applied to time series data",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("DSP Parameters", "Interpolation", "", "Type of interpolation used for peak estimation",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("DSP Parameters", "DopplerCorrection", "", "Doppler Correction Enabled", true, typeof(int), CfgEntry.doubleType.Unknown, false, false, ConfigValueType.Standard);

            // Second registration of "OperatingParameters": it keeps its position and first
            // comment, its type becomes int and its value is reset to "".
            LoadEntity("DSP Parameters", "OperatingParameters", "", "Operating parameters",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
        }

        /// <summary>
        /// Both scanner entries are editable. Their unit kinds mark AngleTolerance as angular and
        /// SettleTime as a time.
        /// </summary>
        private void LoadScannerParameters()
        {
            // Scanner Parameters
            LoadEntity("Scanner Parameters", "AngleTolerance", "", "Angle tolerance (angle)",
                       true, typeof(double), CfgEntry.doubleType.Angular, false, false, ConfigValueType.Standard);

            LoadEntity("Scanner Parameters", "SettleTime", "", "Settling time (sec)",
                       true, typeof(double), CfgEntry.doubleType.Time, false, false, ConfigValueType.Standard);
        }

        /// <summary>
        /// Creates the "Debug" section with three read-only flags. Later loaders that add to
        /// "Debug" reuse this section's number instead of opening a new one.
        /// </summary>
        private void LoadBasicDebugParameters()
        {
            // Debug
            LoadEntity("Debug", "DebugFilesFlag", "", "Enables the debug files",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "CaptureOutput", "", "Writes screen text to a file",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "PrintToScreen", "", "Writes screen text",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
        }

        /// <summary>
        /// Spiral schema: the configuration name, the three shared groups and then the "Spiral"
        /// section, so the sections are numbered 1 to 5 in that order.
        /// </summary>
        private void LoadSpiral()
        {
            // The name value includes literal double quotes. Because it is registered as known, a
            // CfgName found in the parsed text cannot overwrite it.
            LoadEntity("", "CfgName", "\"Spiral\"", "Configuration Type",
                       true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();

            // Spiral
            LoadEntity("Spiral", "PointSpacing", "", "Spiral scan point spacing (angle)",
                       true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);

            LoadEntity("Spiral", "LineSpacing", "", "Spiral scan line spacing (angle)",
                       true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);

            LoadEntity("Spiral", "Radius", "", "Default radius of spiral (angle)",
                       true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);

            // StartAngle and RadialOffSet are the only hidden entries in this schema, and both are
            // also read-only.
            LoadEntity("Spiral", "StartAngle", "", "Start angle (angle)",
                       true, typeof(double), CfgEntry.doubleType.Angular, true, true, ConfigValueType.Standard);

            LoadEntity("Spiral", "RadialOffSet", "", "Radial offset (angle)",
                       true, typeof(double), CfgEntry.doubleType.Angular, true, true, ConfigValueType.Standard);
        }

        /// <summary>
        /// Section-cut schema: the shared groups, a long list of read-only debug flags appended to
        /// the existing "Debug" section, and then a "General" section.
        /// </summary>
        private void LoadSectionCut()
        {
            LoadEntity("", "CfgName", "\"SectionCut\"", "Configuration Type",
                       true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();

            // Debug
            LoadEntity("Debug", "WriteSectcutLog", "", "write sectcut.log",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // These entries join the "Debug" section created by LoadBasicDebugParameters, so they
            // share its number and follow its three entries in the output.
            LoadEntity("Debug", "WriteSectcutDat", "", "write sectcut.dat",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "ForceAutoFocus", "", "autofocus for all pts.",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "PauseAlg1", "", "Pause Alg One",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "NoAlgOneIntWithPlane", "", "Algorithm One: No Intersection With Plane",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "NoSectionCutTracking", "", "no SectionCutTracking()",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "InhibitAResync", "", "DONT'T do 2nd resync for point 0 LimitCount loop",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "NoNPeakSearch", "", "inhibit NPeakSearch()",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "UseApiAbortMove", "", "use ApiAbortMove()",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "CodesFor1st2Qual", "", "diag. replace 1st 2 qualities",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "WriteSectCutDiag", "", "append to SectCutDiag.dat",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "DebugPrintf", "", "use printf()'s for debug",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "NoInitExamineChordHeight", "", "No init. ExamineChordHeight()",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "NoSubsequentAlgorithmOne", "", "No subsequent AlgorithmOne()",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "ReturnAtLeastOnePoint", "", "Return at least 1 point",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "STATUS_FATAL_DEBUG4", "", "STATUS_FATAL_DEBUG4",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "DoAWriteError", "", "write_error() for ...",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // General
            LoadEntity("General", "AutoFocusDelta", "", "Auto Focus Delta",
                       true, typeof(double), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("General", "CollectDataSleep", "", "Collect Data Sleep",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("General", "FirstPointSleep", "", "Number of ms to sleep for 1st meas.",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // GotoVelocity is the only "General" entry here that is editable; the others pass true
            // for read-only.
            LoadEntity("General", "GotoVelocity", "", "Goto Velocity (angle/sec)",
                       true, typeof(double), CfgEntry.doubleType.Angular, false, false, ConfigValueType.Standard);

            LoadEntity("General", "LimitCount", "", "Limit count for 1st algorithm",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("General", "PseudoVisionVelocity", "", "Pseudo vision velocity (angle/sec)",
                       true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);

            LoadEntity("General", "PseudovisionStacking", "", "Pseudo vision stacking",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("General", "PseudovisionDoppler", "", "Pseudo vision doppler",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("General", "PostAbortSleep", "", "Post abort sleep",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // TransverseScanDeg is the only entry in this file registered with
            // ConfigValueType.Degrees; every other registration uses Standard.
            LoadEntity("General", "TransverseScanDeg", "", "Transverse scan angle (angle)",
                       true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);

            LoadEntity("General", "MaxOffPlanePoints", "", "Maximum number of off plane points",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("General", "DisplayUnits", "", "Display units",
                       true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("General", "Compensation", "", "Compensation",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
        }

        /// <summary>
        /// Stare schema: the shared groups plus one read-only "Scanning" entry, which opens a sixth
        /// section.
        /// </summary>
        private void LoadSurfaceStare()
        {
            LoadEntity("", "CfgName", "\"Stare\"", "Configuration Type",
                       true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();

            LoadEntity("Scanning", "SweepDelay", "", "Delay between calls to GetBufferedRanges() (msec)",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
        }

        /// <summary>
        /// Adds four read-only entries to the existing "Debug" section and creates a "Quality
        /// Search" section. LoadSurfaceEnhanced calls it after the basic debug entries, so "Debug"
        /// already exists when it runs.
        /// </summary>
        private void LoadQSFParameters()
        {
            // Debug
            LoadEntity("Debug", "FullDebugData", "", "Generate full debug data file",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "TimingData", "", "Generate timing log file",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "MaxScannerRetry", "", "Retry scanner motion for -1 measurements",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Debug", "ReportNominalAngle", "", "Report nominal angles instead of measured",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // Quality Search
            LoadEntity("Quality Search", "MaxSearchIterations", "", "Maximum number of quality searches",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            // ClusterBound is angular and Timeout is a time; the rest of this section are plain
            // counts or flags.
            LoadEntity("Quality Search", "ClusterBound", "", "Cluster bound (angle)",
                       true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Standard);

            LoadEntity("Quality Search", "NumSegments", "", "Number of scan segments",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Quality Search", "PointsPerSegment", "", "Number of points for each segment",
                       true, typeof(int), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);

            LoadEntity("Quality Search", "Timeout", "", "Scan timeout (sec)",
                       true, typeof(double), CfgEntry.doubleType.Time, false, true, ConfigValueType.Standard);

            LoadEntity("Quality Search", "UsePVI", "", "Use PVI",
                       true, typeof(bool), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
        }

        /// <summary>
        /// Enhanced-surface schema: the shared groups followed by the quality-search parameters.
        /// </summary>
        private void LoadSurfaceEnhanced()
        {
            // The configuration name is registered as "\"qsf\"", which does not match the method
            // name. A file's own CfgName is ignored in favour of this value.
            LoadEntity("", "CfgName", "\"qsf\"", "Configuration Type",
                       true, typeof(string), CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard);
            LoadDspParameters();
            LoadScannerParameters();
            LoadBasicDebugParameters();
            // Must come after LoadBasicDebugParameters so that its debug entries follow the basic
            // ones inside the same numbered section.
            LoadQSFParameters();
        }
    }
}
