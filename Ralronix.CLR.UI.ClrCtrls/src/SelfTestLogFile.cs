/*
 * Builds an HTML self-test log that keeps the history of runs. UpdateLogFile reads the existing
 * file and keeps only the blocks between the entry markers. It then adds a block for the current
 * Results, headed by the time and a verdict, and rewrites the whole page with a heading and an
 * optional table of contents. FormatEntry lays out each block as a table of measured values
 * against the thresholds in Results.Constants, with Row, Number, Length and Html formatting and
 * escaping the cells. Set LogfileName and Results before calling UpdateLogFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Ralronix.CLR.Comm;
using Ralronix.CLR.Controller;
using Ralronix.CLR.Core;

namespace Ralronix.CLR.UI.ClrCtrls
{
    /// <summary>
    /// The HTML log of the self test. UpdateLogFile adds the Results of one run to LogfileName,
    /// keeping the runs already in the file, and rewrites the page with an optional table of
    /// contents. Lengths are shown in the session's display units.
    /// </summary>
    internal class SelfTestLogFile
    {
        /// <summary>
        /// These markers delimit each run in the written page. UpdateLogFile finds earlier runs
        /// only by them, so changing either string leaves the entries of existing logs
        /// unrecognised, and those runs are dropped on the next write.
        /// </summary>
        private const string ENTRY_START = "<!-- entry -->";
        private const string ENTRY_END = "<!-- /entry -->";

        private Session _session;
        private string _strLogfileName;
        private string _strNodeName;
        private string _strLogfileTitle;
        private SelfTestStatusEventArgs _results;
        private bool _bIncludeTOC;

        public SelfTestLogFile(Session session)
        {
            _session = session;
        }

        public string LogfileName
        {
            get { return _strLogfileName; }
            set { _strLogfileName = value; }
        }

        public string NodeName
        {
            get { return _strNodeName; }
            set { _strNodeName = value; }
        }

        public string LogfileTitle
        {
            get { return _strLogfileTitle; }
            set { _strLogfileTitle = value; }
        }

        public SelfTestStatusEventArgs Results
        {
            get { return _results; }
            set { _results = value; }
        }

        public bool IncludeTOC
        {
            get { return _bIncludeTOC; }
            set { _bIncludeTOC = value; }
        }

        /// <summary>
        /// Writes the log with the earlier entries of the file and one for Results.
        /// </summary>
        public void UpdateLogFile()
        {
            List<string> entries = new List<string>();
            // Only text inside marker pairs survives. The old html head, h1 and table of contents
            // are discarded and generated again below.
            if (File.Exists(LogfileName))
            {
                string old = File.ReadAllText(LogfileName);
                int nStart = old.IndexOf(ENTRY_START);
                while (nStart >= 0)
                {
                    // Each start marker pairs with the first end marker after it. A start marker
                    // with no end stops the scan, so everything from it onwards is dropped.
                    int nEnd = old.IndexOf(ENTRY_END, nStart);
                    if (nEnd < 0)
                        break;
                    entries.Add(old.Substring(nStart, nEnd + ENTRY_END.Length - nStart));
                    nStart = old.IndexOf(ENTRY_START, nEnd);
                }
            }
            string heading = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " - " + Verdict();
            // The new run is numbered after the entries kept. With two earlier runs it gets the
            // anchor id run3, which the table of contents below reaches as index 2 plus 1.
            entries.Add(FormatEntry(entries.Count + 1, heading));

            StringBuilder sb = new StringBuilder();
            sb.Append("<html>\n<head>\n").Append(LogfileTitle).Append("</head>\n<body>\n");
            sb.AppendFormat("<h1>Self test log: {0}</h1>\n", Html(NodeName));
            if (IncludeTOC)
            {
                sb.Append("<ul>\n");
                for (int n = 0; n < entries.Count; n++)
                {
                    string entry = entries[n];
                    // The first quote-bracket in an entry closes the h2 tag written by
                    // FormatEntry, because the marker line before it contains none. The text up to
                    // the closing h2 tag is the heading, already HTML-encoded, so it is reused as
                    // it is.
                    int nH = entry.IndexOf("\">") + 2;
                    sb.AppendFormat("<li><a href=\"#run{0}\">{1}</a></li>\n", n + 1, entry.Substring(nH, entry.IndexOf("</h2>") - nH));
                }
                sb.Append("</ul>\n");
            }
            foreach (string entry in entries)
                sb.Append(entry).Append('\n');
            sb.Append("</body>\n</html>\n");
            File.WriteAllText(LogfileName, sb.ToString());
        }

        private string Verdict()
        {
            // PassedOverall is a nullable flag, and null means the run gave no verdict. The cancel
            // flag is then checked before the timeout flag, and STOPPED covers the remaining
            // cases.
            if (Results.PassedOverall == true)
                return "PASSED";
            if (Results.PassedOverall == false)
                return "FAILED";
            if (Results.UserCancel)
                return "CANCELLED";
            if (Results.TimedOut)
                return "TIMED OUT";
            return "STOPPED";
        }

        private string FormatEntry(int nRun, string heading)
        {
            DisplayFormat format = _session.Prefs.DisplayFormat;
            SelfTestConstants constants = Results.Constants;
            StringBuilder sb = new StringBuilder();
            sb.Append(ENTRY_START).Append('\n');
            sb.AppendFormat("<h2 id=\"run{0}\">{1}</h2>\n", nRun, Html(heading));
            sb.Append("<table border=\"1\">\n<tr><th>Test</th><th>Value</th><th>Threshold</th><th>Result</th></tr>\n");
            Row(sb, "Reference arm quality (dB)", Number(Results.RefArmQuality, "F1"),
                constants == null ? "" : ">= " + constants.RefArmQualityThreshold, Results.PassedRefArmQuality);
            // Without constants the delta is NaN, which Length turns into an empty cell.
            double dDelta = (constants == null) ? double.NaN : Math.Abs(Results.RefArmLength - constants.RefArmNominal);
            Row(sb, "Reference arm delta of measurement and nominal", Length(format, dDelta), "", null);
            // With no mirror measurements the value cells stay empty instead of showing a mean or
            // deviation of nothing.
            Row(sb, "Mirror offset delta", Results.MirrorRangeStat.Count == 0 ? "" : Length(format, Results.MirrorRangeStat.Mean),
                constants == null ? "" : "< " + Length(format, constants.OffsetDeltaThreshold), Results.PassedMirrorOffsetDelta);
            Row(sb, "Mirror offset standard deviation", Results.MirrorRangeStat.Count == 0 ? "" : Length(format, Results.MirrorRangeStat.StandardDeviation),
                constants == null ? "" : "< " + Length(format, constants.OffsetStdDevThreshold), Results.PassedMirrorOffsetStdDev);
            Row(sb, "Mirror mean quality (dB)", Results.MirrorQualityStat.Count == 0 ? "" : Number(Results.MirrorQualityStat.Mean, "F1"),
                constants == null ? "" : ">= " + constants.MeanQualityThreshold, Results.PassedMirrorMeanQuality);
            sb.Append("</table>\n");
            sb.AppendFormat("<p>Mirror measurements: {0}</p>\n<p>Status: {1}</p>\n", Results.MirrorRangeStat.Count, Html(Results.StatusMessage));
            sb.Append(ENTRY_END);
            return sb.ToString();
        }

        /// <summary>
        /// Every cell text is HTML-encoded. A null passed flag leaves the Result cell empty, for
        /// rows such as the reference arm delta that have no pass or fail test.
        /// </summary>
        private static void Row(StringBuilder sb, string name, string value, string threshold, bool? passed)
        {
            sb.AppendFormat("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td></tr>\n", Html(name), Html(value), Html(threshold),
                passed == null ? "" : (passed == true ? "Passed" : "Failed"));
        }

        private static string Number(double value, string strFormat)
        {
            return double.IsNaN(value) ? "" : value.ToString(strFormat);
        }

        /// <summary>
        /// The value is converted from the session's linear units to the user's units, formatted,
        /// and given the unit suffix. For example, a NaN value gives an empty string, so missing
        /// data leaves a blank cell.
        /// </summary>
        private static string Length(DisplayFormat format, double value)
        {
            return double.IsNaN(value) ? "" : format.FormatLinearToString(format.LinearUnitsToUserUnits(value)) + format.LinearUnitsSuffix;
        }

        private static string Html(string str)
        {
            // A null string is encoded as empty text, so missing node names or status messages
            // produce empty output.
            return WebUtility.HtmlEncode(str ?? "");
        }
    }
}
