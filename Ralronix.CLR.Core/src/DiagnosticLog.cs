/*
 * Writes text lines to log files, configured lazily on first use from per-user registry values.
 * Every Log overload funnels into the single-string Log, which tests the output flags and appends
 * the line to a timestamped file in the configured directory, to the fixed root file, or to both.
 * The severity overloads drop a message whose severity exceeds the configured threshold.
 * Initialize runs once until Reset clears the flag, after which the next Log call rereads the
 * registry and, for directory output, starts a new file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Microsoft.Win32;
using System.Collections.Generic;

namespace Ralronix.CLR.Core
{
    /// <summary>
    /// A utility class that writes logs to the hard drive, through an IO adapter to which
    /// textual information is provided.
    /// </summary>
    public class DiagnosticLog
    {
        #region Public members
        /// <summary>
        /// Generic logger object.
        /// </summary>
        public static DiagnosticLog Instance = new DiagnosticLog();

        /// <summary>
        /// Reset the diagnostic log to uninitialized state.
        /// </summary>
        public void Reset()
        {
            // Only the flag is cleared; the next Log call runs Initialize, which resets the output
            // target and file name before rereading the registry.
            _bInitialized = false;
        }

        /// <summary>
        /// Log with a certain message severity.
        /// </summary>
        public void Log(int severity, string str, params object[] args)
        {
            if (!_bInitialized)
                Initialize();

            // A message passes when its severity is at or below the threshold, so with the default
            // threshold 0 only severity 0 or lower is written, and severity 2 against threshold 1
            // is dropped.
            if (severity <= _severity)
                Log(str, args);
        }

        /// <summary>
        /// Log a new line.
        /// </summary>
        public void Log(string str, params object[] args)
        {
            // Formatting happens before the output check, so a malformed format string throws a
            // FormatException even when output is None.
            string logString = string.Format(str, args);
            Log(logString);
        }

        /// <summary>
        /// Log with a certain message severity.
        /// </summary>
        public void Log(int severity, string str)
        {
            if (!_bInitialized)
                Initialize();

            if (severity <= _severity)
                Log(str);
        }

        /// <summary>
        /// Log a new line.
        /// </summary>
        public void Log(string str)
        {
            if (!_bInitialized)
                Initialize();

            if (_bOutputType == LogOutput.None)
                return;
                
            // Each flag is tested on its own, so an output value of 3 writes the same line to both
            // files.
            if ( (_bOutputType & LogOutput.SpecifiedPath) != 0)
                LogTo(_strSpecifiedPathFile, str);
                
            if ( (_bOutputType & LogOutput.RootPath) != 0)
                LogTo(c_strRootPathFile, str);
        }
        #endregion

        /// <summary>
        /// Specific log output style to log into.
        /// </summary>
        [Flags]
        public enum LogOutput
        {
            /// <summary>
            /// The registry integer is cast straight to this enum, so 3 selects both targets.
            /// </summary>
            None = 0,

            // Requires full-trust.
            SpecifiedPath = 1,

            // Is 'c:\log.txt'.
            RootPath = 2,
        }

        /// <summary>
        /// Actual logging target.
        /// </summary>
        public LogOutput OutputType
        {
            get
            {
                return _bOutputType;
            }
        }

        #region Private members        
        /// <summary>
        /// Opens, appends and closes the file for every line, so each line reaches disk at once.
        /// The lock serializes writers sharing this instance. ASCII encoding turns non-ASCII
        /// characters into '?'. Failures are swallowed after a debug assertion, so logging does not
        /// throw to the caller.
        /// </summary>
        private void LogTo(string strFile, string strLine)
        {
            try
            {
                lock(this)
                {
                    StreamWriter writer = new StreamWriter(strFile, true, Encoding.ASCII);
                    writer.WriteLine(strLine);
                    writer.Close();                    
                }
            }
            catch(Exception)
            {
                Debug.Assert(false);
            }
        }
        
        /// <summary>
        /// Private, so callers go through Instance.
        /// </summary>
        private DiagnosticLog()
        {
        }
        
        private string _strSpecifiedPathFile = "";
        private string c_strRootPathFile = @"c:\log.txt";
        
        private void Initialize()
        {
            #region Initialize all to undesired state.
            
            // Cleared first so that a re-initialization after Reset does not keep the previous
            // target.
            _strSpecifiedPathFile = "";            
            _bOutputType = LogOutput.None;
            
            // Prevent initialize from re-occurring.
            _bInitialized = true;
            #endregion

            #region Read settings from registry.
            
            try
            {
                // Probe file folder settings.
                RegistryKey pKeySettings = Registry.CurrentUser.CreateSubKey(@"Software\Ralronix\CLR\DiagnosticLog");
                // CreateSubKey creates the key when absent, so on a first run no values are found
                // and output stays None.
                if (pKeySettings != null)
                {
                    object pOutput = pKeySettings.GetValue("LogOutput");
                    if (pOutput != null)
                    {
                        // Only DWORD values arrive as int; other value types leave the defaults in
                        // place.
                        if (pOutput is int)
                            _bOutputType = (LogOutput)pOutput;
                    }
                    
                    pOutput = pKeySettings.GetValue("LogOutputDirectory");
                    // Without a directory string the SpecifiedPath flag is cleared, since there is
                    // nowhere to create the file.
                    if (pOutput != null && pOutput is string)
                        _strSpecifiedPathFile = (string)pOutput;
                    else
                        _bOutputType &= ~LogOutput.SpecifiedPath; // Directory not specified

                    pOutput = pKeySettings.GetValue("LogSeverity");
                    if (pOutput != null)
                    {
                        if (pOutput is int)
                            _severity = (int)pOutput;
                    }
                }

                // Cleanup of old logs runs only when the directory already existed; a missing one
                // is just created.
                if ( (_bOutputType & LogOutput.SpecifiedPath) != 0)
                {
                    // Initialize target path & file.
                    if (!Directory.Exists(_strSpecifiedPathFile))
                        Directory.CreateDirectory(_strSpecifiedPathFile);
                    else
                    {
                        // Wipe out logs older than a month.
                        DateTime pNow = DateTime.Now;
                        // Files ending in -Log.txt that were created more than 30 days before now
                        // are deleted; one created 31 days ago goes, one created 29 days ago
                        // stays.
                        DateTime pMonthAgo = pNow.Subtract(TimeSpan.FromDays(30));
                        List<string> pFileNames = new List<string>(Directory.GetFiles(_strSpecifiedPathFile));

                        foreach(string strFileName in pFileNames)
                        {
                            if (File.Exists(strFileName) &&
                                strFileName.EndsWith("-Log.txt"))
                            {
                                DateTime pFileNow = File.GetCreationTime(strFileName);
                        
                                if (pFileNow.CompareTo(pMonthAgo) < 0)
                                    File.Delete(strFileName);
                            }
                        }
                    }
                    
                    DateTime pTime = DateTime.Now;
                    string strPostFix = "{0}-{1}-{2}-{3}-{4}-{5}-Log.txt";
                    // Parts are not zero-padded, so a file opened at 9:05:07 on day 3 of month 4
                    // is named Year-4-3-9-5-7-Log.txt, and names do not sort by time as text.
                    string strActualFile = string.Format(strPostFix, pTime.Year, pTime.Month, pTime.Day, pTime.Hour, pTime.Minute, pTime.Second);
                    // From here on the field holds the full file path rather than the directory.
                    _strSpecifiedPathFile = Path.Combine(_strSpecifiedPathFile, strActualFile);
                    
                    // Open-close file to ensure creation.
                    StreamWriter pSpecifiedFile = new StreamWriter(_strSpecifiedPathFile);
                    pSpecifiedFile.Close();                    
                }
            }
            catch(Exception)
            {
                // Do not crash due to a trailing problem!
                Debug.Assert(false);
                
                // On any failure only directory output is turned off; RootPath stays, and the
                // initialized flag stays set, so the registry is not reread until Reset.
                _strSpecifiedPathFile = "";
            
                // Prohibit disk I/O.
                _bOutputType &= ~LogOutput.SpecifiedPath;           
        
            }
            #endregion
        }

        /// <summary>
        /// None until Initialize reads the registry.
        /// </summary>
        private LogOutput _bOutputType;
        private bool _bInitialized = false;

        /// <summary>
        /// Threshold for the severity overloads; kept across Reset unless the registry supplies a
        /// new value.
        /// </summary>
        private int _severity = 0;
        #endregion
    }
}
