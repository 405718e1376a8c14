using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;
using System.ComponentModel;

namespace Ralronix.CLR.Core
{
	/// <summary>
	/// This is a base class for all configuration objects.  These are the objects that
	/// represent ArcScan Configuration and Enhanced Systems files.  We can also make other
	/// objects that help to define the parameters in these files or in other related files.
	/// </summary>
	public class CfgObj
	{
		/// <summary>
		/// Defines the minimum width of a CFG entry output (for writing config files).  
		/// </summary>
		private const int c_nMinCfgEntryWidth = 24;

		/// <summary>
		/// Error builder that is used in output.
		/// </summary>
		private StringBuilder _sbError;

		/// <summary>
		/// Holds the current line number in a config file we are reading.
		/// </summary>
		private int _nCurLine;

		/// <summary>
		/// Output string builder, we use this in making output strings.
		/// </summary>
		protected StringBuilder _sbOut;

		/// <summary>
		/// Major version number.
		/// </summary>
		protected uint _majorVersion;

		/// <summary>
		/// Minor version number.
		/// </summary>
		protected uint _minorVersion;

		/// <summary>
		/// Revision version number.
		/// </summary>
		protected uint _revisionVersion;

		/// <summary>
		/// Our enum to help know what kind of configuration object we're dealing with.
		/// </summary>
		private ConfigType _myType = ConfigType.CFG_UNKNOWN;

		/// <summary>
		/// Our user name for the configuration object.  This isn't necessary in files but
		/// is helpful for things like cbx's.
		/// </summary>
		private string _strName = "";

		/// <summary>
		/// Keeps the current section name we're processing from a config file/string.
		/// </summary>
		protected string _strCurSec = "";

		/// <summary>
		/// Internal constructor, so only derived classes can make config objects.
		/// </summary>
		/// <param name="strName">Name of the object.</param>
		/// <param name="typ">Configuration object type.</param>
		/// <param name="maj">Major version number.</param>
		/// <param name="min">Minor version number.</param>
		/// <param name="rev">Revision version number.</param>
		protected CfgObj(string strName, ConfigType typ, uint maj, uint min, uint rev)
		{
			CfgName = strName;
			_myType = typ;
			_majorVersion = maj;
			_minorVersion = min;
			_revisionVersion = rev;
		}

		/// <summary>
		/// Type of configuration file we're working with.
		/// </summary>
		[Browsable(false)]
		public ConfigType ConfigType
		{
			get { return _myType; }
		}

		/// <summary>
		/// Name of the object.
		/// </summary>
		[ReadOnly(true)]
		[ClrCfgFile(-1, 1, "")]
		public string CfgName
		{
			get { return _strName; }
			set { _strName = value; }
		}

		/// <summary>
		/// Sets the data from strings.
		/// </summary>
		/// <param name="str">String to parse to get the data.</param>
		/// <returns>True if parsing was successful, false otherwise.  Check the ErrorString
		/// if false.</returns>
		public bool FromString(string str)
		{
			StringReader sr = new StringReader(str);
			return FromString(sr);
		}

		/// <summary>
		/// Will parse system strings from a text reader.
		/// </summary>
		/// <param name="sr">Text reader, which holds the string to parse.</param>
		/// <returns>True if parsed succesfully, false otherwise.</returns>
		public virtual bool FromString(TextReader sr)
		{
			_sbError = new StringBuilder();
			_nCurLine = 0;
			List<CfgEntryInfo> entries = GetEntries();
			string strCurSec = "";
			string line = "";
			// Lines are read one at a time and the line counter is advanced before any parsing, so
			// error messages report 1-based line numbers.
			while ((line = sr.ReadLine()) != null)
			{
				_nCurLine++;
				//empty line - skip
				if (line.Length == 0)
					continue;
				//embedded nulls - artifact of chaos format - skip
				if (line.Trim('\0').Length == 0)
					continue;
				//actual section
				if (line.StartsWith("[") && line.EndsWith("]"))
					strCurSec = line.Substring(1, line.Length - 2);
				else
				{
					// A space ends the name; a line with no space is a name with an empty value.
					int ind = line.IndexOf(' ');
					if (ind < 0)
						ind = line.Length;
					string lhs = line.Substring(0, ind);
					string rhs = line.Substring(ind);
					rhs = rhs.Trim();
					string comments = "";
					// Text after "//" becomes the comment; without "//", anything after the first
					// space that ends the value is treated as comment instead. A quoted string keeps
					// its spaces and "//", and array items keep the ", " that ToString joins them with.
					int valueEnd = rhs.StartsWith("\"") ? rhs.IndexOf('\"', 1) + 1 : 0;
					int commentStart = rhs.IndexOf("//", valueEnd);
					if (commentStart >= 0)
					{
						comments = rhs.Substring(commentStart);
						rhs = rhs.Substring(0, commentStart);
					}
					else
					{
						commentStart = rhs.IndexOf(" ", valueEnd);
						while ((commentStart > 0) && (rhs[commentStart - 1] == ','))
							commentStart = rhs.IndexOf(" ", commentStart + 1);
						if (commentStart >= 0)
						{
							comments = rhs.Substring(commentStart);
							rhs = rhs.Substring(0, commentStart);
						}
					}
					lhs = lhs.Trim();
					rhs = rhs.Trim();
					comments = comments.Trim();
					// Every non-section line is passed on even when no section has been seen yet,
					// in which case the section is the empty string.
					OnEntryParsed(entries, strCurSec, lhs, rhs, comments);
				}
			}
			// Success means no errors were recorded; exceptions thrown by the value parsers are
			// not caught here and propagate to the caller.
			return (ParsingError.Length == 0);
		}

		/// <summary>
		/// Returns parsing errors, if they exist.
		/// </summary>
		[Browsable(false)]
		public string ParsingError
		{
			get
			{
				if (_sbError != null)
					return _sbError.ToString();
				else
					return "";
			}
		}

		/// <summary>
		/// Adds an error string (if we have an error builder).
		/// </summary>
		/// <param name="str">Error text to add.</param>
		private void AddError(string str)
		{
			// Errors are only recorded once FromString has created the builder; before any parse
			// they are silently dropped.
			if (_sbError != null)
				_sbError.AppendFormat("Line {0}: {1}\n", _nCurLine, str);
		}

		/// <summary>
		/// This function is called when parsing has an item, so we can parse the item.
		/// </summary>
		/// <param name="entries">List of entries in this object.</param>
		/// <param name="strSection">Section name of the entry.</param>
		/// <param name="strEntry">Entry name.</param>
		/// <param name="strValue">Value of the entry.</param>
		/// <param name="strComment">Any comment information on the entry.</param>
		protected internal virtual void OnEntryParsed(List<CfgEntryInfo> entries, string strSection,
			string strEntry, string strValue, string strComment)
		{
			//Find the entry:
			CfgEntryInfo theEntry = null;
			// Matching uses the exact section and name with case-sensitive comparison, and the
			// first match wins if two entries share a category and name.
			foreach (CfgEntryInfo cei in entries)
			{
				if ((cei.Category == strSection) && (cei.Name == strEntry))
				{
					theEntry = cei;
					break;
				}
			}
			if (theEntry == null)
			{
				AddError(string.Format("Unknown category/name {0}/{1} encountered", strSection, strEntry));
				return;
			}

			//Parse the entry and set it in us:
			//Get the type and parse to it.
			Type myType = theEntry.PropType;
			// Every type that ToString writes is read back; array items are split at the commas
			// it joins them with.
			if (myType == typeof(String))
				theEntry.SetValue(this, ParseString(strValue));
			else if (myType == typeof(float))
				theEntry.SetValue(this, ParseFloat(strValue));
			else if (myType == typeof(double))
				theEntry.SetValue(this, ParseDouble(strValue));
			else if (myType == typeof(double[]))
				theEntry.SetValue(this, Array.ConvertAll(strValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), ParseDouble));
			else if (myType == typeof(int[]))
				theEntry.SetValue(this, Array.ConvertAll(strValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), ParseInt));
			else if (myType == typeof(int))
				theEntry.SetValue(this, ParseInt(strValue));
			else if (myType == typeof(bool))
				theEntry.SetValue(this, ParseBool(strValue));
		}

		/// <summary>
		/// Creates an output string from all the data.  This function uses reflection to build the
		/// output string from the class attributes added on construction.
		/// </summary>
		/// <returns>A string that represents the data.</returns>
		public override string ToString()
		{
			_sbOut = new StringBuilder();
			_strCurSec = "";
			List<CfgEntryInfo> entries = GetEntries();
			// Version 5.1.5 and earlier skip the entries listed below; for example 5.1.6 writes
			// them while 5.1.5 and 5.0.9 do not.
			bool bSkipWindowElements =
				((_majorVersion < 5) || ((_majorVersion == 5) && ((_minorVersion < 1) || ((_minorVersion == 1) && (_revisionVersion < 6)))));
			foreach (CfgEntryInfo cei in entries)
			{
				string nom = cei.Name;
				//Don't output in version 5.1.5 or previous systems files (incomplete changes in VMSC):
				if (bSkipWindowElements &&
					((nom == "A1_A7") || (nom == "A1_B7") || (nom == "A1_A8") || (nom == "A1_B8") || (nom == "A1_A9") || (nom == "A1_B9") ||
					(nom == "A2_A7") || (nom == "A2_B7") || (nom == "A2_A9") || (nom == "A2_B9") ||
					(nom == "A3_A7") || (nom == "A3_B7") || (nom == "A3_A8") || (nom == "A3_B8") || (nom == "A3_A9") || (nom == "A3_B9") ||
					(nom == "Az_7AzC") || (nom == "Az_7AzS") || (nom == "Az_8AzC") || (nom == "Az_8AzS") || (nom == "Az_9AzC") || (nom == "Az_9AzS") ||
					(nom == "El_8AzC") || (nom == "El_8AzS")))
				{
					continue;
				}
				//Get value in string format:
				object oVal = cei.Value(this);
				// Values of a type not listed here are silently left out of the output.
				if (oVal is string)
					OutputEntry(cei.Category, cei.Name, oVal as string, cei.Comment);
				else if (oVal is float)
					OutputEntry(cei.Category, cei.Name, (double)((float)oVal), cei.FormatSpecifier, cei.Comment);
				else if (oVal is double)
					OutputEntry(cei.Category, cei.Name, (double)oVal, cei.FormatSpecifier, cei.Comment);
				else if (oVal is double[])
					OutputEntry(cei.Category, cei.Name, oVal as double[], cei.FormatSpecifier, cei.Comment);
				else if (oVal is int)
					OutputEntry(cei.Category, cei.Name, (int)oVal, cei.Comment);
				else if (oVal is int[])
					OutputEntry(cei.Category, cei.Name, oVal as int[], cei.Comment);
				else if (oVal is bool)
					OutputEntry(cei.Category, cei.Name, (bool)oVal, cei.Comment);
			}
			// A final blank line is appended so the output always ends with an empty line.
			_sbOut.Append('\n', 1);
			return _sbOut.ToString();
		}

		/// <summary>
		/// Outputs a text field iem to our string builder to help create the output string.
		/// </summary>
		/// <param name="strSection">Name of the section.</param>
		/// <param name="strEntry">Name of the item.</param>
		/// <param name="strValue">Value of the item.</param>
		/// <param name="strComment">Comment for the item.</param>
		private void OutputEntry(string strSection, string strEntry, string strValue, string strComment)
		{
			// Strings are written in double quotes; ParseString strips them again on read, so
			// round-tripping keeps the text unchanged.
			OutputEntryInternal(strSection, strEntry, string.Format("\"{0}\"", strValue), strComment);
		}

		/// <summary>
		/// Outputs a floating point value iem to our string builder to help create the output string.
		/// </summary>
		/// <param name="strSection">Name of the section.</param>
		/// <param name="strEntry">Name of the item.</param>
		/// <param name="rVal">Value of the item.</param>
		/// <param name="strFormat">Number format when outputting.</param>
		/// <param name="strComment">Comment for the item.</param>
		private void OutputEntry(string strSection, string strEntry, double rVal, string strFormat,
			string strComment)
		{
			// The invariant culture keeps '.' as the decimal separator, matching ParseFloat on
			// read.
			string strVal = rVal.ToString(strFormat, System.Globalization.CultureInfo.InvariantCulture);
			OutputEntryInternal(strSection, strEntry, strVal, strComment);
		}

		/// <summary>
		/// Outputs a group of floating point values iem to our string builder to help create the output string.
		/// </summary>
		/// <param name="strSection">Name of the section.</param>
		/// <param name="strEntry">Name of the item.</param>
		/// <param name="rVal">Value of the items.</param>
		/// <param name="strFormat">Number format when outputting.</param>
		/// <param name="strComment">Comment for the item.</param>
		private void OutputEntry(string strSection, string strEntry, double[] rVal, string strFormat,
			string strComment)
		{
			StringBuilder strVals = new StringBuilder();
			for (int i = 0; i < rVal.Length; i++)
			{
				strVals.Append(rVal[i].ToString(strFormat, System.Globalization.CultureInfo.InvariantCulture));
				// Array items are joined with ", "; the reader keeps a space after a comma in the
				// value.
				if (i < rVal.Length - 1)
					strVals.Append(", ");
			}
			OutputEntryInternal(strSection, strEntry, strVals.ToString(), strComment);
		}

		/// <summary>
		/// Outputs a integer iem to our string builder to help create the output string.
		/// </summary>
		/// <param name="strSection">Name of the section.</param>
		/// <param name="strEntry">Name of the item.</param>
		/// <param name="nVal">Value of the item.</param>
		/// <param name="strComment">Comment for the item.</param>
		private void OutputEntry(string strSection, string strEntry, int nVal, string strComment)
		{
			string strVal = nVal.ToString(System.Globalization.CultureInfo.InvariantCulture);
			OutputEntryInternal(strSection, strEntry, strVal, strComment);
		}

		/// <summary>
		/// Outputs a group of integer iems to our string builder to help create the output string.
		/// </summary>
		/// <param name="strSection">Name of the section.</param>
		/// <param name="strEntry">Name of the item.</param>
		/// <param name="nVal">Value of the items.</param>
		/// <param name="strComment">Comment for the item.</param>
		private void OutputEntry(string strSection, string strEntry, int[] nVal, string strComment)
		{
			StringBuilder strVals = new StringBuilder();
			for (int i = 0; i < nVal.Length; i++)
			{
				strVals.Append(nVal[i].ToString(System.Globalization.CultureInfo.InvariantCulture));
				if (i < nVal.Length - 1)
					strVals.Append(", ");
			}
			OutputEntryInternal(strSection, strEntry, strVals.ToString(), strComment);
		}

		/// <summary>
		/// Outputs a boolean iem to our string builder to help create the output string.
		/// </summary>
		/// <param name="strSection">Name of the section.</param>
		/// <param name="strEntry">Name of the item.</param>
		/// <param name="bVal">Value of the item.</param>
		/// <param name="strComment">Comment for the item.</param>
		private void OutputEntry(string strSection, string strEntry, bool bVal, string strComment)
		{
			string strVal = bVal.ToString(System.Globalization.CultureInfo.InvariantCulture);
			OutputEntryInternal(strSection, strEntry, strVal, strComment);
		}

		/// <summary>
		/// Called by other OutputEntry functions to output a string value entry.
		/// </summary>
		/// <param name="strSection">Section of the entry.</param>
		/// <param name="strEntry">Entry name.</param>
		/// <param name="strValue">String value of the item.</param>
		/// <param name="strComment">Comment for the item.</param>
		protected void OutputEntryInternal(string strSection, string strEntry, string strValue, string strComment)
		{
			//Section break?
			if (_strCurSec != strSection)
			{
				// A section header is written only when the category changes, so entries must
				// arrive sorted by category or the same section is repeated.
				_sbOut.Append("\n");
				_sbOut.AppendFormat("[{0}]\n", strSection);
				_strCurSec = strSection;
			}
			string strCommentOut = strComment;
			// A comment that does not already start with "//" gets the prefix, so the reader can
			// find it again; an empty comment is left empty.
			if (!strComment.StartsWith("//") && (strComment.Length > 0))
				strCommentOut = "// " + strComment;
			// Name and value are left-aligned and padded to 24 characters; longer text is not cut,
			// it just pushes the comment along.
			_sbOut.AppendFormat("{0,-24} {1,-24} {2}\n", strEntry, strValue, strCommentOut);
		}

		/// <summary>
		/// For float values, parses from string format, given current culture.
		/// </summary>
		/// <param name="str">String to parse.</param>
		/// <returns>Float value of string.</returns>
		private float ParseFloat(string str)
		{
			return float.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// For double values, parses from string format, in the invariant culture ToString writes.
		/// </summary>
		/// <param name="str">String to parse.</param>
		/// <returns>Double value of string.</returns>
		private double ParseDouble(string str)
		{
			return double.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// For int values, parses from string format, given current culture.
		/// </summary>
		/// <param name="str">String to parse.</param>
		/// <returns>Int value of string.</returns>
		private int ParseInt(string str)
		{
			return int.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// For boolean values, parses from string format, given current culture.
		/// </summary>
		/// <param name="str">String to parse.</param>
		/// <returns>Boolean value of string.</returns>
		private bool ParseBool(string str)
		{
			return bool.Parse(str);
		}

		/// <summary>
		/// For string values, parses from string format, given current culture.
		/// </summary>
		/// <param name="str">String to parse.</param>
		/// <returns>String value of string.</returns>
		private string ParseString(string str)
		{
			// Quotes are removed only when both the first and last characters are quotes; a single
			// quote character of length one is returned with its quote removed as an empty string.
			if ((str.Length >= 1) && (str[0] == '\"') && (str[str.Length - 1] == '\"'))
				return str.Substring(1, str.Length - 2);
			return str;
		}

		/// <summary>
		/// Gets the list of config entries for this object.
		/// </summary>
		/// <returns>List of configuration entries (name, value, categroy).</returns>
		public List<CfgEntryInfo> GetEntries()
		{
			List<CfgEntryInfo> theList = new List<CfgEntryInfo>();
			Type thisType = this.GetType();
			foreach (PropertyInfo pi in thisType.GetProperties())
			{
				// Only properties with exactly one config attribute are included; properties with
				// none are ignored.
				object[] attr = pi.GetCustomAttributes(typeof(ClrCfgFileAttribute), false);
				if ((attr != null) && (attr.Length == 1))
				{
					theList.Add(new CfgEntryInfo(attr[0] as ClrCfgFileAttribute, pi));
				}
			}
			// Sorting by the entry's own ordering groups entries so that section headers in
			// ToString are written once per section.
			theList.Sort();
			return theList;
		}
	}
}
