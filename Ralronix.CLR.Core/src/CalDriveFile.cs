/*
 * Reads a line-based calibration file of target measurements into a list, writes that list back as
 * fixed-width text, and saves or restores the same state as XML. Load counts lines and hands each
 * one to ParseLine, which dispatches on the first token. Header lines set the unit conversion, the
 * transform and the column names. Every other line becomes a measurement built from the columns
 * and conversion parsed so far, so header lines must come before data lines to affect them. The
 * copy constructor builds new measurement objects and points each one back at the copy.
 */
using System;
using System.Collections.Generic;
using Ralronix.CLR.MathLibCS;
using System.IO;
using System.Xml;
using System.Globalization;

namespace Ralronix.CLR.Core
{
	public class CalDriveFile : ICloneable
	{
		/// <summary>
		/// Written as the Version attribute of the XML element.
		/// </summary>
		private const int c_nVerNum = 2;
		/// <summary>
		/// Counts the lines read by Load and is put into every parse error message; it is also
		/// saved and restored through XML.
		/// </summary>
		private int _nLineNum = 0;
		/// <summary>
		/// Starts at 1.0 when no units line has been read, and is passed to each measurement as it
		/// is parsed.
		/// </summary>
		private double _rConversion = 1.0;
        private AsiABGTransformationMatrix _transform = new AsiABGTransformationMatrix();
		/// <summary>
		/// Filled from every columns line and passed to each measurement constructor.
		/// </summary>
		private List<String> _arrColumns = new List<string>();
		private List<CalDriveFileMeasurement> _arrMeasurements = new List<CalDriveFileMeasurement>();

		public CalDriveFile()
		{
		}

		public CalDriveFile(CalDriveFile dfIn)
		{
			if (dfIn != null)
			{
				_nLineNum = dfIn._nLineNum;
				_rConversion = dfIn._rConversion;
                // Gives the copy its own matrix object instead of sharing the source's.
                _transform = new AsiABGTransformationMatrix(dfIn.Transform);
				foreach (String str in dfIn._arrColumns)
				{
					_arrColumns.Add(str);
				}
				CalDriveFileMeasurement dfm;
				foreach (CalDriveFileMeasurement d in dfIn._arrMeasurements)
				{
					dfm = new CalDriveFileMeasurement(d);
					// Points the copied measurement at this file rather than at the source file.
					dfm.DriveFile = this;
					_arrMeasurements.Add(dfm);
				}
			}
		}

		/// <summary>
		/// Only the line count, columns and measurements are cleared, so a file without units or
		/// transform lines keeps the conversion and transform already held. An exception from
		/// ParseLine stops the load and leaves the measurements read up to that line.
		/// </summary>
		public void Load(String strFileName)
		{
			_nLineNum = 0;
			_arrColumns.Clear();
			_arrMeasurements.Clear();

			using (StreamReader sr = new StreamReader(strFileName))
			{
				String str = "";
				while ((str = sr.ReadLine()) != null)
				{
					++_nLineNum;
					ParseLine(str);
				}
			}
		}

		public void Save(String strFileName)
		{
			StreamWriter sw = new StreamWriter(strFileName, false);
			// The header always writes a zero transform and meters, whatever Transform and the
			// loaded units held.
			sw.WriteLine("transform = 0. 0. 0. 0. 0. 0.");
			sw.WriteLine("units = meters");
			sw.WriteLine("columns = TargetName TargetType Confidence X Y Z Xnom Ynom Znom Range Az El SearchRadius");
			sw.WriteLine("*                  1           2         3 4 5 6    7    8    9    10 11 12           13");
			sw.WriteLine("*");
			sw.WriteLine("* TargetName Targ       Con           X           Y           Z        Xnom        Ynom        Znom      Range          Az          El SearchRad");
			sw.WriteLine("data = ascii");
			foreach (CalDriveFileMeasurement dfm in Measurements)
			{
				// PadLeft never truncates, so a value longer than its width runs into the next
				// column.
				String strTargetName = dfm.TargetName.PadLeft(32, ' ');
				int n = (int)dfm.TargetType;
				String strTargetType = n.ToString().PadLeft(20, ' ');
				AsiPoint3D ptBase = dfm.AER.ToAsiPoint3D();
                // Load applies no transform to X/Y/Z, so the point is written as it was loaded.
                AsiPoint3D ptLocal = ptBase;
				String strX = String.Format(CultureInfo.InvariantCulture, "{0:F6}", ptLocal.X).PadLeft(20, ' ');
				String strY = String.Format(CultureInfo.InvariantCulture, "{0:F6}", ptLocal.Y).PadLeft(20, ' ');
				String strZ = String.Format(CultureInfo.InvariantCulture, "{0:F6}", ptLocal.Z).PadLeft(20, ' ');
				String strConfidence = String.Format(CultureInfo.InvariantCulture, "{0:F6}", dfm.Confidence).PadLeft(20, ' ');
				String strRange = String.Format(CultureInfo.InvariantCulture, "{0:F6}", dfm.Range).PadLeft(20, ' ');
				// Az and El are converted from radians to degrees; for example, π/2 is written as
				// 90.000000.
				String strAz = String.Format(CultureInfo.InvariantCulture, "{0:F6}", dfm.Az*180/Math.PI).PadLeft(20, ' ');
				String strEl = String.Format(CultureInfo.InvariantCulture, "{0:F6}", dfm.El*180/Math.PI).PadLeft(20, ' ');
				String strSearchRadius = String.Format(CultureInfo.InvariantCulture, "{0:F6}", dfm.SearchRadius).PadLeft(20, ' ');

				// The same X/Y/Z strings fill both the measured and the nominal columns, giving
				// the 13 fields that ParseMeasurement requires.
				sw.WriteLine(strTargetName + strTargetType + strConfidence +
					strX + strY + strZ + strX + strY + strZ + strRange + strAz + strEl + strSearchRadius);
			}
			sw.WriteLine("trailer");
			sw.WriteLine("num lines = {0}", Measurements.Count);
			sw.Close();
		}

		public List<CalDriveFileMeasurement> Measurements
		{
			get { return _arrMeasurements; }
		}

		/// <summary>
		/// Builds a new list on each call and keeps any measurement whose DriftVerification is not
		/// true; the measurement objects themselves are shared with Measurements.
		/// </summary>
		public List<CalDriveFileMeasurement> MeasurementsMinusDrift
		{
			get
			{
			    List<CalDriveFileMeasurement> newMeasurements = new List<CalDriveFileMeasurement>();
			    {
			        foreach(CalDriveFileMeasurement measurement in _arrMeasurements)
			        {
			            if (measurement.DriftVerification != true)
			            {
			                newMeasurements.Add(measurement);
			            }
			        }
			    }

				return newMeasurements;
			}
		}

        public AsiABGTransformationMatrix Transform
		{
			get { return _transform; }
			// Replaces the reference, so the caller's matrix becomes the one used by Reset and
			// XmlSerialize.
			set { _transform = value; }
		}

		/// <summary>
		/// Leaves the column names and the measurement list in place.
		/// </summary>
		public void Reset()
		{
			_transform.Reset();
			foreach (CalDriveFileMeasurement m in Measurements)
			{
				m.Reset();
			}
		}

		/// <summary>
		/// An empty measurement list counts as complete.
		/// </summary>
		public bool MeasurementComplete
		{
			get
			{
				foreach (CalDriveFileMeasurement m in Measurements)
				{
					if (m.MeasurementComplete != true)
					{
						return false;
					}
				}
				return true;
			}
		}

		private void ParseLine(String str)
		{
			// Turns "units = meters" into "units meters"; a keyword written with no spaces around
			// "=" stays a single token and falls to the measurement case.
			str = str.Replace(" = ", " ");
			// Each run of several spaces or tabs leaves empty tokens, and a line with leading
			// whitespace gets an empty first token, so it is parsed as a measurement.
			String[] strs = str.Split(new char[] { ' ', '\t' });
			// Split never returns an empty array, so a blank line (or one of only spaces and tabs)
			// is found by its trimmed text and skipped.
			if (str.Trim().Length == 0)
			{
				return;
			}
			// Keywords are matched without regard to case. "num" catches the trailer's "num lines"
			// line, and "*" matches only when the star stands alone as a token.
			switch (strs[0].ToLower())
			{
				case "units":
					ParseUnits(strs);
					break;
				case "transform":
					ParseTransform(strs);
					break;
				case "columns":
					ParseColumns(strs);
					break;
				case "num":
					ParseNumLines(strs);
					break;
				case "data":
					break;
				case "*":
					// ignore comment lines
					break;
				case "trailer":
					// ignore trailer lines
					break;
				default:
					ParseMeasurement(strs);
					break;
			}
		}

		private void ParseUnits(String[] strs)
		{
			// Exactly two tokens are allowed, so a trailing space adds an empty third token and
			// the line is rejected.
			if (strs.Length != 2)
			{
				throw (new Exception(String.Format(Core.GetLocalStr("DriveFileErrorUnits"), _nLineNum)));
			}
			switch (strs[1].ToLower())
			{
				case "meters":
					// Each unit stores the reciprocal of its DisplayFormat constant.
					_rConversion = 1 / DisplayFormat.CONVERSION_METERS;
					break;
				case "centimeters":
					_rConversion = 1 / DisplayFormat.CONVERSION_CENTIMETERS;
					break;
				case "inches":
					_rConversion = 1 / DisplayFormat.CONVERSION_INCHES;
					break;
				case "feet":
					_rConversion = 1 / DisplayFormat.CONVERSION_FEET;
					break;
				default:
					throw (new Exception(String.Format(Core.GetLocalStr("DriveFileErrorUnitsUnknown"), _nLineNum, strs[1])));
			}
		}

		private void ParseTransform(String[] strs)
		{
			// The keyword plus six values are needed and any extra tokens are ignored. An empty
			// token from a doubled space reaches double.Parse, which throws without the line
			// number.
			if (strs.Length < 7)
			{
				throw (new Exception(String.Format(Core.GetLocalStr("DriveFileErrorTransform"), _nLineNum)));
			}
			Double[] rVals = new double[6];
			for (int i = 0; i < 6; ++i)
			{
				// "0.", as Save writes it, parses as zero under the invariant culture.
				rVals[i] = double.Parse(strs[i + 1], CultureInfo.InvariantCulture);
			}
			_transform.SetTransform(rVals);
		}

		private void ParseColumns(String[] strs)
		{
			// Names are appended, so a second columns line extends the list instead of replacing
			// it.
			for (int i = 1; i < strs.Length; ++i)
			{
				String strColumn = strs[i].Trim();
				if (strColumn.Length > 0)
				{
					_arrColumns.Add(strColumn);
				}
			}
		}

		/// <summary>
		/// The trailer count is accepted but not compared with the number of measurements read.
		/// </summary>
		private void ParseNumLines(String[] strs)
		{
		}

		private void ParseMeasurement(String[] strs)
		{
			List<String> arrNewStrs = new List<string>();
			for (int i = 0; i < strs.Length; ++i)
			{
				if (strs[i].Length > 0)
				{
					arrNewStrs.Add(strs[i]);
				}
			}
			strs = arrNewStrs.ToArray();
			// Empty tokens have been removed, so any spacing is accepted here, but the line must
			// hold exactly 13 fields.
			if (strs.Length != 13)
			{
				throw (new Exception(String.Format(Core.GetLocalStr("DriveFileErrorMeasurement"), _nLineNum)));
			}
			try
			{
				_arrMeasurements.Add(new CalDriveFileMeasurement(this, strs, _arrColumns, _rConversion));
			}
			catch (Exception)
			{
				// Any failure inside the measurement constructor is reported with this line
				// number; the original exception is not attached.
				throw (new Exception(String.Format(Core.GetLocalStr("DriveFileErrorMeasurement"), _nLineNum)));
			}
		}

		#region ICloneable Members

		public object Clone()
		{
			return new CalDriveFile(this);
		}

		#endregion

		#region IXmlSerializeable Members
		public void XmlSerialize(XmlWriter xw)
		{
			xw.WriteStartElement("ClrCalDriveFile");

			xw.WriteAttributeString("Version", Version.ToString());
			xw.WriteAttributeString("LineNumber", _nLineNum.ToString());
			// "R" keeps the full double value, so XmlDeserialize reads back the same number.
			xw.WriteAttributeString("Conversion", _rConversion.ToString("R", CultureInfo.InvariantCulture));
			xw.WriteAttributeString("Transform-X", _transform.Origin.X.ToString("R", CultureInfo.InvariantCulture));
			xw.WriteAttributeString("Transform-Y", _transform.Origin.Y.ToString("R", CultureInfo.InvariantCulture));
			xw.WriteAttributeString("Transform-Z", _transform.Origin.Z.ToString("R", CultureInfo.InvariantCulture));
			xw.WriteAttributeString("Transform-A", _transform.Matrix.Alpha.ToString("R", CultureInfo.InvariantCulture));
			xw.WriteAttributeString("Transform-B", _transform.Matrix.Beta.ToString("R", CultureInfo.InvariantCulture));
			xw.WriteAttributeString("Transform-G", _transform.Matrix.Gamma.ToString("R", CultureInfo.InvariantCulture));

			xw.WriteStartElement("Columns");
			for (int i=0; i < _arrColumns.Count; i++)
			{
                // The columns become numbered attributes Col0, Col1 and so on, all on one element.
                xw.WriteAttributeString(string.Format("Col{0}", i), _arrColumns[i]);
			}
			xw.WriteEndElement();

			xw.WriteStartElement("Measurements");
			foreach (CalDriveFileMeasurement m in Measurements)
			{
				m.XmlSerialize(xw);
			}
			xw.WriteEndElement();

			xw.WriteEndElement(); // main element
		}

		public void XmlDeserialize(XmlReader xr)
		{
			if (xr.NodeType != XmlNodeType.Element || xr.Name != "ClrCalDriveFile")
			{
				throw new Exception("Invalid XML Encountered in ClrCalDriveFile");
			}

			// The return value of MoveToAttribute is not checked, so a missing attribute leaves
			// the reader where it was and the parse uses that node's value.
			xr.MoveToAttribute("Version");			
			int nXmlVersion = int.Parse(xr.Value, CultureInfo.InvariantCulture);
			xr.MoveToAttribute("LineNumber");
			_nLineNum = int.Parse(xr.Value, CultureInfo.InvariantCulture);
			xr.MoveToAttribute("Conversion");
			_rConversion = double.Parse(xr.Value, CultureInfo.InvariantCulture);

			double rTransformX, rTransformY, rTransformZ, rTransformA, rTransformB, rTransformG;

			xr.MoveToAttribute("Transform-X");
			rTransformX = double.Parse(xr.Value, CultureInfo.InvariantCulture);
			xr.MoveToAttribute("Transform-Y");
			rTransformY = double.Parse(xr.Value, CultureInfo.InvariantCulture);
			xr.MoveToAttribute("Transform-Z");
			rTransformZ = double.Parse(xr.Value, CultureInfo.InvariantCulture);
			xr.MoveToAttribute("Transform-A");
			rTransformA = double.Parse(xr.Value, CultureInfo.InvariantCulture);
			xr.MoveToAttribute("Transform-B");
			rTransformB = double.Parse(xr.Value, CultureInfo.InvariantCulture);
			xr.MoveToAttribute("Transform-G");
			rTransformG = double.Parse(xr.Value, CultureInfo.InvariantCulture);
			// Values are passed in the same X, Y, Z, A, B, G order in which XmlSerialize writes
			// them.
			_transform.SetTransform(rTransformX, rTransformY, rTransformZ, rTransformA, rTransformB, rTransformG);
			
			// move to first element - Columns
			xr.Read();
			_arrColumns.Clear();
			if (xr.NodeType == XmlNodeType.Element && xr.Name == "Columns")
			{
				// Reading stops at the first missing ColN index, so the names must be numbered
				// with no gaps from zero.
				for (int i=0; true; i++)
				{
					if (!xr.MoveToAttribute(String.Format("Col{0}", i)))
					{
						break;
					}
					_arrColumns.Add(xr.Value);
				}
			}

			// move past open of Measurements element
			xr.Read();			
			Measurements.Clear();
			if (xr.NodeType == XmlNodeType.Element && xr.Name == "Measurements")
			{
				// Each measurement's XmlDeserialize must move the reader past its own element, or
				// this loop cannot advance.
				xr.Read();
				while (xr.NodeType == XmlNodeType.Element && xr.Name == "ClrCalDriveFileMeasurement")
				{
					CalDriveFileMeasurement dfm = new CalDriveFileMeasurement();
					dfm.XmlDeserialize(xr);
					Measurements.Add(dfm);
				}
				xr.ReadEndElement();
			}

			xr.ReadEndElement();
		}

		public int Version
		{
			get { return c_nVerNum; }
		}
		#endregion
	}
}
