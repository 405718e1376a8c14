using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Ralronix.CLR.Core
{
	public partial class CfgGeneric : CfgObj, ICustomTypeDescriptor
	{
		/// <summary>
		/// Selects how CfgEntry.StandardizedValue converts between the stored string and the value
		/// it hands out. Standard passes the text through unchanged, Degrees converts between
		/// degrees and radians, and Inches converts between inch-based and metre-based values.
		/// </summary>
		internal enum ConfigValueType { Standard = 0, Degrees = 1, Inches = 2 }

		internal partial class CfgEntry
		{
			/// <summary>
			/// For Inches entries, this picks which direction the inch/metre scaling goes.
			/// Converter also uses it to pick the display factor and precision. Angular, Time and
			/// Unknown get no inch scaling.
			/// </summary>
			public enum doubleType { Linear, Angular, Time, UnknownPerLinear, Unknown }

			/// <summary>
			/// Gives the entry's value in standardized units as an invariant-culture string, and
			/// accepts a typed value in those units to store back. GetValue and SetValue in
			/// CustomPropertyDescriptor go through it, so the raw ConfigStrValue keeps the file's
			/// own units.
			/// </summary>
			internal object StandardizedValue
			{
				get
				{
					if (_typ == typeof(double))
					{
						if (ConfigValueType == ConfigValueType.Standard)
						{
							return ConfigStrValue;

						}
						else if (ConfigValueType == ConfigValueType.Degrees)
						{
							// A stored "90" becomes roughly 1.5707963 radians, written back with
							// the invariant culture so the result parses on any machine.
							double dRadians = Double.Parse(ConfigStrValue, CultureInfo.InvariantCulture) * Math.PI / 180.0;
							return dRadians.ToString(CultureInfo.InvariantCulture);

						}
						else if (ConfigValueType == ConfigValueType.Inches)
						{
							if (DoubleValueType == doubleType.Linear)
							{
								// Stored inches become metres: 10.0 gives 0.254.
								double dMeters = Double.Parse(ConfigStrValue, CultureInfo.InvariantCulture) * 25.4 / 1000.0;
								return dMeters.ToString(CultureInfo.InvariantCulture);
							}
							else if (DoubleValueType == doubleType.UnknownPerLinear)
							{
								// A per-inch value becomes per-metre: 1.0 per inch gives about
								// 39.37 per metre.
								double dPerMeter = Double.Parse(ConfigStrValue, CultureInfo.InvariantCulture) * 1000.0 / 25.4;
								return dPerMeter.ToString(CultureInfo.InvariantCulture);
							}
						}
					}

					// Non-double entries, Standard doubles, and Inches doubles whose type is not
					// Linear or UnknownPerLinear all return the stored text unchanged.
					return ConfigStrValue;
				}
				// This runs the getter's conversion backwards. A value whose runtime type differs
				// from _typ is dropped without any change to the stored text.
				set
				{
					// An entry with no detected type keeps the value's ToString(). The type test
					// that follows cannot match a null _typ, so nothing else is written.
					if (_typ == null)
						ConfigStrValue = value.ToString();
					if (value.GetType() == _typ)
					{
						if (_typ == typeof(double))
						{
							double tmpValue = (double)value;
							// Each branch reverses the matching getter step. A Linear value of
							// 0.254 m is stored as 10 inches, and an UnknownPerLinear value per
							// metre is turned back into a value per inch.
							if (ConfigValueType == ConfigValueType.Degrees)
							{
								tmpValue *= DisplayFormat.CONVERSION_DEGREES;
							}
							else if (ConfigValueType == ConfigValueType.Inches)
							{
								if (DoubleValueType == doubleType.Linear)
									tmpValue *= (1000.0 / 25.4);
								else if (DoubleValueType == doubleType.UnknownPerLinear)
									tmpValue *= (25.4 / 1000.0);
							}
							// Writing with the invariant culture keeps the text readable by the
							// getter's invariant Double.Parse.
							ConfigStrValue = tmpValue.ToString(CultureInfo.InvariantCulture);
						}
						else if (_typ == typeof(string))
							ConfigStrValue = (string)value;
						else if (_typ == typeof(int))
							ConfigStrValue = ((int)value).ToString();
						else if (_typ == typeof(UInt32))
							ConfigStrValue = ((UInt32)value).ToString();
						else if (_typ == typeof(bool))
							ConfigStrValue = value.ToString();
						else if (_typ == typeof(double[]))
							ConfigStrValue = "";
						else if (_typ == typeof(string[]))
							ConfigStrValue = "";
						else if (_typ == typeof(int[]))
							ConfigStrValue = "";
						else if (_typ == typeof(bool[]))
							ConfigStrValue = "";
					}
				}
			}

			/// <summary>
			/// Accepts text wrapped in double quotes as a string entry and sets _typ. The search
			/// covers only the inner characters, so "\"abc\"" and "\"\"" are accepted, while
			/// "\"a\",\"b\"" is rejected because a quote followed by a comma appears inside.
			/// </summary>
			bool CheckStringEntry(string str)
			{
				if ((str.Length >= 2) && (str[0] == '"') && (str[str.Length - 1] == '"'))
				{    // might be a string
						 // check if contents is a string
					int nCommaIndex = str.IndexOf("\",", 1, str.Length - 2);
					if (nCommaIndex < 0)
					{
						_typ = typeof(string);
						return true;
					}
					return false;
				}
				return false;
			}

			/// <summary>
			/// The match ignores case through ToUpper, and the stored text is normalized to "true"
			/// or "false". For example, "Yes" or "on" becomes "true", which Boolean.Parse in the
			/// typed accessors accepts.
			/// </summary>
			bool CheckBoolEntry(string str)
			{
				string strTmp = str.ToUpper();
				if ((strTmp == "TRUE") || (strTmp == "YES") || (strTmp == "ON"))
				{
					_typ = typeof(bool);
					ConfigStrValue = "true";
					return true;
				}
				else if ((strTmp == "FALSE") || (strTmp == "NO") || (strTmp == "OFF"))
				{
					_typ = typeof(bool);
					ConfigStrValue = "false";
					return true;
				}
				return false;
			}

			/// <summary>
			/// Only the character set and the presence of at least one '.' are checked, not the
			/// order of the characters. "1.5" and "-2.0e3" become double. "1e5" is rejected here
			/// because it has no '.', and CheckIntEntry also rejects it because of the 'e'.
			/// </summary>
			bool CheckRealEntry(string str)
			{
				bool bDecimal = false;
				foreach (char ch in str)
				{
					if ((Char.IsDigit(ch) == false) &&
							(ch != '+') &&
							(ch != '-') &&
							(ch != '.') &&
							(ch != 'E') &&
							(ch != 'e'))
						return false;
					if ((ch == '.')
							&& (bDecimal == false))
						bDecimal = true;
				}
				if (bDecimal == false)
					return false;
				_typ = typeof(double);
				return true;
			}

			/// <summary>
			/// Any text made only of digits and signs returns true. An empty string passes the loop
			/// and reaches Int64.Parse, which throws a FormatException.
			/// </summary>
			bool CheckIntEntry(string str)
			{
				foreach (char ch in str)
				{
					if ((Char.IsDigit(ch) == false) &&
							(ch != '+') &&
							(ch != '-'))
						return false;
				}
				long lltmp = Int64.Parse(str);
				// Both bounds are strict. "3000000000" becomes UInt32, and so does "2147483647"
				// itself. Text at or beyond UInt32.MaxValue, or at or below Int32.MinValue, leaves
				// _typ unchanged but still returns true.
				if ((lltmp < Int32.MaxValue) && (lltmp > Int32.MinValue))
					_typ = typeof(int);
				else if (lltmp < UInt32.MaxValue && lltmp > 0)
					_typ = typeof(UInt32);

				return true;
			}

			/// <summary>
			/// None of the four array checks ever recognizes an entry, because each one returns
			/// false.
			/// </summary>
			private bool CheckStringArrayEntry(string str)
			{
				return false;
			}

			private bool CheckBoolArrayEntry(string str)
			{
				return false;
			}

			private bool CheckRealArrayEntry(string str)
			{
				return false;
			}

			private bool CheckIntArrayEntry(string str)
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Typed accessors for the "Linearization" and "Step Response" sections, built on the base
	/// indexer's string values. Floats are written in exponent or fixed form with the invariant
	/// culture, and ints are written invariant but parsed with the current culture. Strings are
	/// stored inside quotes and returned without them.
	/// </summary>
	public class CfgLinearization : CfgGeneric
	{
		public CfgLinearization(UInt32 maj, UInt32 min, UInt32 rev)
			: base(ConfigType.CFG_LINEARIZATION, maj, min, rev)
		{
		}

		/// <summary>
		/// "E3" keeps three decimals of the mantissa, so 0.00125 is stored as "1.250E-003". Any
		/// further digits are rounded off on write.
		/// </summary>
		public float ErrorCriterion { get { return Single.Parse(this["Linearization", "ErrorCriterion"], CultureInfo.InvariantCulture); } set { this["Linearization", "ErrorCriterion"] = value.ToString("E3", CultureInfo.InvariantCulture); } }
		public int ErrorNorm { get { return Int32.Parse(this["Linearization", "ErrorNorm"]); } set { this["Linearization", "ErrorNorm"] = value.ToString(CultureInfo.InvariantCulture); } }
		public float CurrentError { get { return Single.Parse(this["Linearization", "CurrentError"], CultureInfo.InvariantCulture); } set { this["Linearization", "CurrentError"] = value.ToString("E3", CultureInfo.InvariantCulture); } }
		public int MaxAuxCycles { get { return Int32.Parse(this["Linearization", "MaxAuxCycles"]); } set { this["Linearization", "MaxAuxCycles"] = value.ToString(CultureInfo.InvariantCulture); } }
		public int InTolIterations { get { return Int32.Parse(this["Linearization", "InTolIterations"]); } set { this["Linearization", "InTolIterations"] = value.ToString(CultureInfo.InvariantCulture); } }
		public int MaxIterations { get { return Int32.Parse(this["Linearization", "MaxIterations"]); } set { this["Linearization", "MaxIterations"] = value.ToString(CultureInfo.InvariantCulture); } }
		public float LinValueThreshold { get { return Single.Parse(this["Linearization", "LinValueThreshold"], CultureInfo.InvariantCulture); } set { this["Linearization", "LinValueThreshold"] = value.ToString("E3", CultureInfo.InvariantCulture); } }
		public int UpSweepTrigger { get { return Int32.Parse(this["Linearization", "UpSweepTrigger"]); } set { this["Linearization", "UpSweepTrigger"] = value.ToString(CultureInfo.InvariantCulture); } }
		public int UpSweepLength { get { return Int32.Parse(this["Linearization", "UpSweepLength"]); } set { this["Linearization", "UpSweepLength"] = value.ToString(CultureInfo.InvariantCulture); } }
		public int DownSweepTrigger { get { return Int32.Parse(this["Linearization", "DownSweepTrigger"]); } set { this["Linearization", "DownSweepTrigger"] = value.ToString(CultureInfo.InvariantCulture); } }
		public int DownSweepLength { get { return Int32.Parse(this["Linearization", "DownSweepLength"]); } set { this["Linearization", "DownSweepLength"] = value.ToString(CultureInfo.InvariantCulture); } }
		/// <summary>
		/// The getter drops the first and last characters, which the setter's added quotes fill. A
		/// stored value shorter than two characters makes Substring throw.
		/// </summary>
		public string WaveformFilter { get { return this["Linearization", "WaveformFilter"].Substring(1, this["Linearization", "WaveformFilter"].Length - 2); } set { this["Linearization", "WaveformFilter"] = ("\"" + value + "\"").ToString(); } }
		/// <summary>
		/// bool.ToString writes "True" or "False", and Boolean.Parse reads either case back.
		/// </summary>
		public bool PlotWaveform { get { return (Boolean.Parse(this["Linearization", "PlotWaveform"])); } set { this["Linearization", "PlotWaveform"] = value.ToString(); } }
		public int NumStack { get { return Int32.Parse(this["Linearization", "NumStack"]); } set { this["Linearization", "NumStack"] = value.ToString(CultureInfo.InvariantCulture); } }
		public int PhaseLength { get { return Int32.Parse(this["Linearization", "PhaseLength"]); } set { this["Linearization", "PhaseLength"] = value.ToString(CultureInfo.InvariantCulture); } }
		public int NumIFMAverage { get { return Int32.Parse(this["Linearization", "NumIFMAverage"]); } set { this["Linearization", "NumIFMAverage"] = value.ToString(CultureInfo.InvariantCulture); } }
		public int NumIFMFilter { get { return Int32.Parse(this["Linearization", "NumIFMFilter"]); } set { this["Linearization", "NumIFMFilter"] = value.ToString(CultureInfo.InvariantCulture); } }
		public bool EnableBL { get { return (Boolean.Parse(this["Linearization", "EnableBL"])); } set { this["Linearization", "EnableBL"] = value.ToString(); } }
		public bool PlotIFM { get { return (Boolean.Parse(this["Linearization", "PlotIFM"])); } set { this["Linearization", "PlotIFM"] = value.ToString(); } }

		public int StepStart { get { return Int32.Parse(this["Step Response", "StepStart"]); } set { this["Step Response", "StepStart"] = value.ToString(CultureInfo.InvariantCulture); } }
		/// <summary>
		/// "F1" keeps one decimal. For example, 0.04 is stored as "0.0" and 1.26 as "1.3".
		/// </summary>
		public float StepHeight { get { return Single.Parse(this["Step Response", "StepHeight"], CultureInfo.InvariantCulture); } set { this["Step Response", "StepHeight"] = value.ToString("F1", CultureInfo.InvariantCulture); } }
		public int StepLength { get { return Int32.Parse(this["Step Response", "StepLength"]); } set { this["Step Response", "StepLength"] = value.ToString(CultureInfo.InvariantCulture); } }
		public int StepStride { get { return Int32.Parse(this["Step Response", "StepStride"]); } set { this["Step Response", "StepStride"] = value.ToString(CultureInfo.InvariantCulture); } }
		public int NumSteps { get { return Int32.Parse(this["Step Response", "NumSteps"]); } set { this["Step Response", "NumSteps"] = value.ToString(CultureInfo.InvariantCulture); } }
		public bool PlotStep { get { return (Boolean.Parse(this["Step Response", "PlotStep"])); } set { this["Step Response", "PlotStep"] = value.ToString(); } }
		/// <summary>
		/// The getter uses the same quote stripping as WaveformFilter, so it has the same
		/// two-character minimum.
		/// </summary>
		public string StepResponse { get { string strResponse = this["Step Response", "StepResponse"]; string strResults = strResponse.Substring(1, strResponse.Length - 2); return strResults; } set { this["Step Response", "StepResponse"] = "\"" + value + "\""; } }
	}

	#region AttributeClass
	/// <summary>
	/// Tags a property with the section and entry numbers that CfgEntryInfo.CompareTo sorts by, and
	/// with a format string that CfgEntryInfo.FormatSpecifier exposes. Only one of these attributes
	/// is allowed per property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class ClrCfgFileAttribute : Attribute
	{
		public int SectionNumber;
		public int EntryNumber;
		public string FormatSpecifier;
		public ClrCfgFileAttribute(int nSectionNumber, int nEntryNumber, string strFormatSpecifier)
		{
			SectionNumber = nSectionNumber;
			EntryNumber = nEntryNumber;
			FormatSpecifier = strFormatSpecifier;
		}
	}
	#endregion;

	#region CustomTypeSupport
	/// <summary>
	/// Pairs a property's ClrCfgFileAttribute with its PropertyInfo. It reads and writes the
	/// property through reflection, and its category and comment come from the property's standard
	/// component-model attributes.
	/// </summary>
	public class CfgEntryInfo : IComparable
	{
		public ClrCfgFileAttribute Att;
		public PropertyInfo Pi;
		public CfgEntryInfo(ClrCfgFileAttribute att, PropertyInfo pi)
		{
			Att = att;
			Pi = pi;
		}
		public string Category
		{
			get
			{
				// Only the first CategoryAttribute declared directly on the property counts, with
				// inherited ones ignored. An empty string means none was found.
				Object[] attrs = Pi.GetCustomAttributes(typeof(CategoryAttribute), false);
				if (attrs != null && attrs.Length >= 1)
				{
					CategoryAttribute catAttr = (CategoryAttribute)attrs[0];
					return catAttr.Category;
				}
				return "";
			}
		}
		public string Name { get { return Pi.Name; } }
		public string Comment
		{
			get
			{
				Object[] attrs = Pi.GetCustomAttributes(typeof(DescriptionAttribute), false);
				if (attrs != null && attrs.Length >= 1)
				{
					DescriptionAttribute descAttr = (DescriptionAttribute)attrs[0];
					return descAttr.Description;
				}
				return "";
			}
		}
		public string FormatSpecifier { get { return Att.FormatSpecifier; } }
		public Type PropType { get { return Pi.PropertyType; } }
		public object Value(object obj)
		{
			// GetGetMethod returns only a public accessor. A property without a public getter
			// leaves getMethod null, and the Invoke call then throws.
			MethodInfo getMethod = Pi.GetGetMethod();
			return getMethod.Invoke(obj, null);
		}
		public void SetValue(object obj, object val)
		{
			MethodInfo setMethod = Pi.GetSetMethod();
			setMethod.Invoke(obj, new object[] { val });
		}

		#region IComparable Members

		/// <summary>
		/// Sorts by SectionNumber, then by EntryNumber. For example, (1,5) comes before (2,0), and
		/// (2,1) comes before (2,3). Any object that is not a CfgEntryInfo compares as equal.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj is CfgEntryInfo)
			{
				CfgEntryInfo entry = (CfgEntryInfo)obj;
				int cvalue = Att.SectionNumber.CompareTo(entry.Att.SectionNumber);
				if (cvalue != 0)
					return cvalue;
				return Att.EntryNumber.CompareTo(entry.Att.EntryNumber);
			}
			return 0;
		}

		#endregion
	}

	public partial class CfgGeneric : CfgObj, ICustomTypeDescriptor
	{
		/// <summary>
		/// Presents one CfgEntry as a component-model property named after entry.Entry, so
		/// consumers of ICustomTypeDescriptor can read, format and edit it. The component argument
		/// is ignored throughout, because all state comes from Entry.
		/// </summary>
		private class CustomPropertyDescriptor : PropertyDescriptor
		{
			public CfgGeneric.CfgEntry Entry;
			public CustomPropertyDescriptor(CfgGeneric.CfgEntry entry, Attribute[] attrs)
				: base(entry.Entry, attrs)
			{
				Entry = entry;
			}

			public override bool CanResetValue(object component)
			{
				return false;
			}

			public override Type ComponentType
			{
				get { return null; }
			}

			/// <summary>
			/// Converts the standardized string to the entry's type. For example, a Degrees entry
			/// stored as "90" yields the double 1.5707963, which Converter then scales for display.
			/// </summary>
			public override object GetValue(object component)
			{
				string val = (string)Entry.StandardizedValue;
				return Convert.ChangeType(val, PropertyType, CultureInfo.InvariantCulture);
			}
			public override string Description
			{
				// Strips a leading "//" marker and trims it, so "// gain limit" shows as "gain
				// limit". Other comments are shown as they are.
				get { return Entry.Comment.StartsWith("//") ? Entry.Comment.Substring(2).Trim() : Entry.Comment; }
			}
			public override string Category
			{
				// Pads the section prefix to two characters so the categories sort numerically as
				// text. For example, prefix 3 with section "Motion" gives " 3. Motion", and an
				// empty section gives " 3. <General>".
				get { return String.Format("{0,2:d}", Entry.SectionPrefix) + ". " + (Entry.Section.Length > 0 ? Entry.Section : "<General>"); }
			}
			public override string DisplayName
			{
				get { return Entry.Entry; }
			}
			public override bool IsReadOnly
			{
				get { return Entry.ReadOnly; }
			}
			public override void ResetValue(object component)
			{
			}

			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}
			/// <summary>
			/// Only a value whose runtime type exactly matches Entry.Typ is stored. Anything else
			/// is ignored without an error, and a null value throws at GetType.
			/// </summary>
			public override void SetValue(object component, object value)
			{
				if (Entry.Typ == value.GetType())
				{
					Entry.StandardizedValue = value;
				}				
			}

			public override Type PropertyType
			{
				// An entry with no detected type is presented and converted as a string.
				get { return (Entry.Typ == null) ? typeof(string) : Entry.Typ; }
			}

			/// <summary>
			/// A new converter is built on each call, so changes to DisplayFormat.TheInstance take
			/// effect the next time the value is read. UnknownPerLinear uses the reciprocal of the
			/// linear factor. Time and Unknown use a factor of 1 with linear precision.
			/// </summary>
			public override TypeConverter Converter
			{
				get
				{
					if (Entry.Typ == typeof(double))
					{
						string numberFmt = "F";
						double factor = 1.0;
						if (Entry.DoubleValueType == CfgEntry.doubleType.Angular)
						{
							factor = DisplayFormat.TheInstance.AngularConversionToUserUnits;
							numberFmt = "F" + DisplayFormat.TheInstance.AngularPrecision;
						}
						else if (Entry.DoubleValueType == CfgEntry.doubleType.Linear)
						{
							factor = DisplayFormat.TheInstance.LinearConversionToUserUnits;
							numberFmt = "F" + DisplayFormat.TheInstance.LinearPrecision;
						}
						else if (Entry.DoubleValueType == CfgEntry.doubleType.UnknownPerLinear)
						{
							factor = 1.0 / DisplayFormat.TheInstance.LinearConversionToUserUnits;
							numberFmt = "F" + DisplayFormat.TheInstance.LinearPrecision;
						}
						else
						{
							numberFmt = "F" + DisplayFormat.TheInstance.LinearPrecision;
						}
						return new DoubleFormatterConverter(numberFmt, factor);
					}
					
					return base.Converter;
				}
			}

		}


	}

	#endregion

	#region TypeConverters
	/// <summary>
	/// Scales doubles into user units for display and back again on input. With a factor of 1000
	/// and "F2", the value 0.254 shows as "254.00", and typing "254.00" returns 0.254. Both
	/// directions use the current culture.
	/// </summary>
	public class DoubleFormatterConverter : TypeConverter
	{
		private string _strFormat = "";
		private double _factor = 1.0;
		public DoubleFormatterConverter(string strFormat, double factor)
		{
			_strFormat = strFormat;
			_factor = factor;
		}

		/// <summary>
		/// Defers fully to the base behaviour, which supports conversion to string.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context,
					System.Type destinationType)
		{
			return base.CanConvertTo(context, destinationType);
		}
		public override object ConvertTo(ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			// Only double-to-string conversion is customized here. Every other pair of types falls
			// through to the base converter.
			if (destinationType == typeof(string) && value is Double)
			{
				return ((Double)(value) * _factor).ToString(_strFormat);
			}
			// Always call base, in case of an error.   
			return base.ConvertTo(context, culture, value, destinationType);
		}
		public override bool CanConvertFrom(ITypeDescriptorContext context,
					System.Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}
		public override object ConvertFrom(ITypeDescriptorContext context,
			CultureInfo culture, object value)
		{
			if (value is string)
			{
				try
				{
					// Any parse failure, including text in the wrong culture, is reported as an
					// ArgumentException that quotes the text.
					return Double.Parse((string)value) / _factor;
				}
				catch
				{
					throw new ArgumentException("Can not convert '" + (string)value + "' to type double");
				}
			}
			// Always call base, in case of an error.	
			return base.ConvertFrom(context, culture, value);
		}
	}
	#endregion

  /// <summary>
  /// A plain holder for six public double thresholds and offsets. Each one starts at 0 until it is
  /// assigned.
  /// </summary>
  public class SelfTestConstants 
  {
    public double OffsetStdDevThreshold;
    public double MeanQualityThreshold;
    public double RefArmQualityThreshold;
    public double OffsetDeltaThreshold;
    public double RefArmNominal;
    public double MirrorOffset;

    public SelfTestConstants()
    {
    }
  }

}
