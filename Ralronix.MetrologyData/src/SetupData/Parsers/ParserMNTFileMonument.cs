/*
 * Reads a .mnt mount file of monument records and makes them the setup's full set of monuments.
 * Each T or F line becomes a MonumentData held in a local dictionary, taking PCE name and
 * description from a matching detector, an earlier monument or a PCE that lists it. Temperature
 * and CET lines set file-wide values. Only after the whole file is read are the old monuments
 * cleared, the new ones stamped with those values and added, and detectors of the same name
 * removed.
 */
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using System.IO;
using Ralronix.Core.Math;

namespace Ralronix.MetrologyData.SetupData.Parsers
{
	/// <summary>
	/// A Class that holds the MNT format ParserMNTFileMonumentFile.
	/// </summary>
	public class ParserMNTFileMonument : IParserBase
	{
		public void Parse(string filename, MetrologySetupData refMetrologySetupData)
		{
			string modelName = Path.GetFileNameWithoutExtension(filename);

			double unitPerFeet = 1;

			string line = string.Empty;
			int lineCount = 0;

			double meanTemp = 0;
			double CET = 0;
			double currentTemp = 0;

			if (filename.LastIndexOf(".mnt") < 0)
			{
				Exception newException = new Exception("Wrong file format.");
				throw newException;
			}

			string name = filename.Substring(filename.LastIndexOf("\\") + 1, filename.LastIndexOf(".mnt") - filename.LastIndexOf("\\"));

			MonumentData refMonument = null;
			Dictionary<string, IMonumentSetupData> updatedMonuments = new Dictionary<string, IMonumentSetupData>();

			try
			{
				using (StreamReader sr = new StreamReader(filename))
				{
					// As in the frame parser, the header line must contain MOUNT VER1 and is not
					// counted in lineCount.
					if (sr.ReadLine().IndexOf("MOUNT VER1") < 0)
					{
						throw new Exception("Not valid .mnt mount file format.");
					}

					while ((line = sr.ReadLine()) != null)
					{
						lineCount++;

						MatchCollection mc = Regex.Matches(line, "([\\S]+)");

						if (mc != null)
						{
							// Lines with fewer than two tokens are skipped, so a lone keyword is
							// ignored rather than reported.
							if (mc.Count > 1)
							{
								// Monuments
								if (mc[0].Value == "T" || mc[0].Value == "F")
								{
									// T and F are both read as monuments here; the line must be
									// letter, name, x, y, z, then three rotation values that are
									// not scaled.
									refMonument = new MonumentData(mc[1].Value);

									if (mc.Count < 8)
									{
										throw new Exception("not enough data in Monument. Line:" + lineCount.ToString() );
									}

									double x = 0;
									double y = 0;
									double z = 0;
									try
									{
										x = double.Parse(mc[2].Value, System.Globalization.CultureInfo.InvariantCulture) * unitPerFeet;
									}
									catch
									{
										throw new Exception(mc[1].Value + ": X has a wrong format. Line:" + lineCount.ToString() );
									}
									try
									{
										y = double.Parse(mc[3].Value, System.Globalization.CultureInfo.InvariantCulture) * unitPerFeet;
									}
									catch
									{
										throw new Exception(mc[1].Value + ": Y has a wrong format. Line:" + lineCount.ToString() );
									}
									try
									{
										z = double.Parse(mc[4].Value, System.Globalization.CultureInfo.InvariantCulture) * unitPerFeet;
									}
									catch
									{
										throw new Exception(mc[1].Value + ": Z has a wrong format. Line:" + lineCount.ToString() );
									}


									refMonument.Position.X = x;
									refMonument.Position.Y = y;
									refMonument.Position.Z = z;
									try
									{
										refMonument.Position.Rx = double.Parse(mc[5].Value, System.Globalization.CultureInfo.InvariantCulture);
									}
									catch
									{
										throw new Exception(mc[1].Value + ": i has a wrong format. Line:" + lineCount.ToString() );
									}
									try
									{
										refMonument.Position.Ry = double.Parse(mc[6].Value, System.Globalization.CultureInfo.InvariantCulture);
									}
									catch
									{
										throw new Exception(mc[1].Value + ": j has a wrong format. Line:" + lineCount.ToString() );
									}
									try
									{
										refMonument.Position.Rz = double.Parse(mc[7].Value, System.Globalization.CultureInfo.InvariantCulture);
									}
									catch
									{
										throw new Exception(mc[1].Value + ": k has a wrong format. Line:" + lineCount.ToString() );
									}

									// Dictionary.Add throws ArgumentException when a name appears
									// twice in the same file.
									updatedMonuments.Add(refMonument.Name, (IMonumentSetupData)refMonument);

									// If this monument is also a detector, copy PCE name and description; the detector entry is removed once the whole file has been read
									if (refMetrologySetupData.Detectors.ContainsKey(refMonument.Name))
									{
										// The three lookups run in order and later ones overwrite:
										// a name that is both a detector and an existing monument
										// ends with the monument's PCE name and description, and
										// PCE membership below overrides the PCE name again.
										updatedMonuments[refMonument.Name].PCEName = refMetrologySetupData.Detectors[refMonument.Name].PCEName;
										updatedMonuments[refMonument.Name].Description = refMetrologySetupData.Detectors[refMonument.Name].Description;
									}
									// If this monument previously existed, copy PCE name and description
									if (refMetrologySetupData.Monuments.ContainsKey(refMonument.Name))
									{
										updatedMonuments[refMonument.Name].PCEName = refMetrologySetupData.Monuments[refMonument.Name].PCEName;
										updatedMonuments[refMonument.Name].Description = refMetrologySetupData.Monuments[refMonument.Name].Description;
									}

									// Find the PCE to which this monument if a part of and copy its name
									foreach (IPCESetupData refPCEData in refMetrologySetupData.PCEs.Values)
									{
										// The break leaves only the inner loop, so the search
										// continues over the other PCEs and the last one listing
										// this name sets PCEName.
										foreach (string detectorName in refPCEData.Detectors.Keys)
										{
											if (detectorName == refMonument.Name)
											{
												updatedMonuments[refMonument.Name].PCEName = refPCEData.PCEName;
												break;
											}
										}
									}
								}
								else if (mc[0].Value.ToLower() == "scale")
								{
									// Scale is optional here: without it the factor stays 1, and
									// it affects only lines after it.
									if( mc[1].Value == "in" )
										unitPerFeet = 1/12.0;
									else if( (mc[1].Value == "ft")  || (mc[1].Value == "feet") )
										unitPerFeet = 1.0;
									else if( mc[1].Value == "mm" )
										unitPerFeet = 1/304.8;
									else if( mc[1].Value == "m" )
										unitPerFeet = 1/0.3048;
									else
									{
										throw new Exception("Unknown unit. Line:" + lineCount.ToString() );
									}
								}
								else if (mc[0].Value.ToLower() == "measuredtemp")
								{
									if (mc.Count < 3)
									{
										throw new Exception("Measured temperature does not have enough data.");
									}
									try
									{
										meanTemp = Convert.ToDouble(mc[1].Value, System.Globalization.CultureInfo.InvariantCulture);
									}
									catch
									{
										throw new Exception("Measured temperature has wrong format.");
									}

									// Units other than c and f leave the value as read; f is
									// converted to Celsius, so 212 f becomes 100 and 32 f becomes
									// 0.
									if (mc[2].Value.ToLower() != "c")
									{
										if (mc[2].Value.ToLower() == "f")
										{
											meanTemp = (5.0 / 9.0) * (meanTemp - 32.0);
										}
									}
								}
								else if (mc[0].Value.ToLower() == "currenttemp")
								{
									if (mc.Count < 3)
									{
										throw new Exception("Current temperature does not have enough data.");
									}
									try
									{
										currentTemp = Convert.ToDouble(mc[1].Value, System.Globalization.CultureInfo.InvariantCulture);
									}
									catch
									{
										throw new Exception("Current temperature has wrong format.");
									}

									// currentTemp follows the same rule, and a later CurrentTemp
									// line replaces an earlier one.
									if (mc[2].Value.ToLower() != "c")
									{
										if (mc[2].Value.ToLower() == "f")
										{
											currentTemp = (5.0 / 9.0) * (currentTemp - 32.0);
										}
									}
								}
								else if (mc[0].Value.IndexOf("CET") >= 0)
								{
									// Any first token containing CET in upper case selects this
									// branch; the value is taken from the second token.
									if (mc.Count < 2)
									{
										throw new Exception("CET does not have enough data.");
									}
									try
									{
										CET = Convert.ToDouble(mc[1].Value, System.Globalization.CultureInfo.InvariantCulture);
									}
									catch
									{
										throw new Exception("CET has wrong format.");
									}
								}
							}
						}
					}
				}

				// update the monument values
				if (updatedMonuments.Count > 0)
				{
					// Existing monuments are all discarded, so one missing from this file
					// disappears; a file without monument lines leaves Monuments untouched and its
					// temperatures unused.
					refMetrologySetupData.Monuments.Clear();

					foreach (KeyValuePair<string, IMonumentSetupData> pair in updatedMonuments)
					{
						// Temperatures and CET are the last values read anywhere in the file, so a
						// MeasuredTemp line after the monuments still applies to all of them.
						pair.Value.MeasuredTemp = meanTemp;
						pair.Value.CurrentTemp = currentTemp;
						pair.Value.CET = CET;
						// A detector that is now a monument is removed from Detectors, after its
						// PCE name and description were copied above.
						if (refMetrologySetupData.Detectors.ContainsKey(pair.Key))
							refMetrologySetupData.Detectors.Remove(pair.Key);
						refMetrologySetupData.Monuments.Add(pair.Key, pair.Value);
					}
				}
			}
			catch(Exception ex)
			{
				// Exceptions go on to the caller; since Monuments is changed only after the read,
				// an error while reading the file leaves it as it was.
				throw ex;
			}
		}
	}
}
