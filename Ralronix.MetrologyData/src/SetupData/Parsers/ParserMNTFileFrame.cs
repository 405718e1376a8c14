/*
 * Reads a .mnt mount file into one new frame and adds it to the setup's Frames, registering each
 * detector it names in the setup's Detectors along the way. After a header line that must contain
 * MOUNT VER1, each line is split on whitespace and its first token picks the record: frame
 * options, tip and reference points, point fits, detector positions (F) and targets (T). Lengths
 * are multiplied by the factor from the most recent Scale line, which starts at 1, and a Scale
 * line is required somewhere in the file. The point-fit count check and the frame-name uniqueness
 * check run only after the last line is read.
 */
using System.Collections;
using System;
using System.Text.RegularExpressions;
using System.IO;
using Ralronix.Core.Math;
 
namespace Ralronix.MetrologyData.SetupData.Parsers
{
	/// <summary>
	/// A Class that holds the MNT format ParserMNTFileFrameFile.
	/// </summary>
	public class ParserMNTFileFrame : IParserBase
	{
		/// <summary>
		/// Only the frame name is taken from the path: the file name without folder or extension,
		/// so arm.mnt yields a frame named arm.
		/// </summary>
		public void Parse(string filename, MetrologySetupData refMetrologySetupData)
		{
			string modelName = Path.GetFileNameWithoutExtension(filename);

			Coord3D tipPoint = null;

			double refX = 0;
			double refY = 0;
			double refZ = 0;

			ArrayList pointFits = new ArrayList();

			// Factor applied to coordinates as they are read. The Scale line changes it only for
			// lines that follow it, so a tip, reference, detector or target line placed before
			// Scale keeps a factor of 1.
			double unitPerFeet = 1;

			string line = string.Empty;
			int lineCount = 0;
			bool scaleWasSet = false;

			// The .mnt test is case-sensitive and matches anywhere in the path, not only at its
			// end.
			if (filename.LastIndexOf(".mnt") < 0)
			{
				Exception newException = new Exception("Wrong file format.");
				throw newException;
			}

			FrameData refFrame = new FrameData( modelName );

			DetectorData refDetector = null;

			int numberOfSpecifiedPointFits = 0;

			try
			{
				using (StreamReader sr = new StreamReader(filename))
				{
					// Only the first line is checked for the version marker; it is consumed here
					// and never parsed as a record.
					if (sr.ReadLine().IndexOf("MOUNT VER1") < 0)
					{
						throw new Exception("Not valid .mnt mount file format. MOUNT VER# is missing.");
					}

					while ((line = sr.ReadLine()) != null)
					{
						// The header line is not counted, so Line:1 in any message below means the
						// first line after the header.
						lineCount++;
						
						// Each run of non-whitespace is one token; a blank line yields no tokens
						// and is skipped by the Count check below, and a first token that matches
						// no keyword is ignored.
						MatchCollection mc = Regex.Matches(line, "([\\S]+)");

						if (mc != null)
						{
							if (mc.Count >= 1)
							{

								// Frame
								// Rapid Update Rate
								if (mc[0].Value.ToLower() == "rapidupdaterate")
								{
									// Keywords are matched case-insensitively through ToLower,
									// unlike the F and T record letters further down, which must
									// be upper case.
									if( mc.Count < 2 )
									{
										throw new Exception("Rapid update rate is not set. Line:" + lineCount.ToString() );
									}
									try
									{
										refFrame.RapidUpdateRate = double.Parse(mc[1].Value, System.Globalization.CultureInfo.InvariantCulture);
									}
									catch
									{
										throw new Exception("Rapid update rate is not a valid number.Line:" + lineCount.ToString() );
									}
								}
								// Rapid Update. Line exist, so just need the key word.
								else if (mc[0].Value.ToLower() == "rapidupdate")
								{
									refFrame.RapidUpdate = true;
								}
								// Outlier Count
								else if (mc[0].Value.ToLower() == "outliercount")
								{
									if( mc.Count < 2 )
									{
										throw new Exception("Outlier Count has not enough data. Line:" + lineCount.ToString() );
									}
									try
									{
										refFrame.OutlierCount = (int.Parse(mc[1].Value, System.Globalization.CultureInfo.InvariantCulture));
									}
									catch
									{
										throw new Exception("Outlier Count has a wrong format. Line:" + lineCount.ToString() );
									}
								}
								// Tip Point
								else if (mc[0].Value.ToLower() == "tippoint")
								{
									// Tokens past the fourth are ignored; x, y and z are
									// multiplied by the current factor, so Scale must come first
									// for them to be converted.
									if (mc.Count < 4)
									{
										throw new Exception("Tip Point have wrong data format. Not enough data. Line:" + lineCount.ToString() );
									}

									double x = 0;
									double y = 0;
									double z = 0;
									try
									{
										x = double.Parse(mc[1].Value, System.Globalization.CultureInfo.InvariantCulture) * unitPerFeet;
									}
									catch
									{
										throw new Exception("Tip point X has a wrong format. Line:" + lineCount.ToString() );
									}
									try
									{
										y = double.Parse(mc[2].Value, System.Globalization.CultureInfo.InvariantCulture) * unitPerFeet;
									}
									catch
									{
										throw new Exception("Tip point Y has a wrong format. Line:" + lineCount.ToString() );
									}
									try
									{
										z = double.Parse(mc[3].Value, System.Globalization.CultureInfo.InvariantCulture) * unitPerFeet;
									}
									catch
									{
										throw new Exception("Tip point Z has a wrong format. Line:" + lineCount.ToString() );
									}

									tipPoint = new Coord3D(x, y, z);
									refFrame.TipPoint = tipPoint;

									refFrame.ValidTipPoint = true;
								}
								// Scale
								else if (mc[0].Value.ToLower() == "scale")
								{
									// Every factor converts to feet: with in, 6 becomes 0.5; with
									// mm, 304.8 becomes 1.0; with m, 1 becomes about 3.2808. Unit
									// tokens are matched case-sensitively, so MM is rejected as an
									// unknown unit.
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
									// Setting it once satisfies the check after the loop, even if
									// the Scale line comes after all coordinates.
									scaleWasSet = true;
								}
								// Reference
								else if (mc[0].Value.ToLower() == "reference")
								{
									if (mc.Count < 4)
									{
										throw new Exception("Reference Point have wrong data format. Not enough data. Line:" + lineCount.ToString() );
									}
								
									// The flag is set before the numbers are parsed, but a parse
									// failure throws out of Parse, so a frame with a bad reference
									// line is never stored.
									refFrame.ValidReferencePoint = true;

									try
									{
										refX = double.Parse(mc[1].Value,System.Globalization.CultureInfo.InvariantCulture) * unitPerFeet;
									}
									catch
									{
										throw new Exception("Reference point X has a wrong format. Line:" + lineCount.ToString() );
									}
									try
									{
										refY = double.Parse(mc[2].Value, System.Globalization.CultureInfo.InvariantCulture) * unitPerFeet;
									}
									catch
									{
										throw new Exception("Reference point Y has a wrong format. Line:" + lineCount.ToString() );
									}
									try
									{
										refZ = double.Parse(mc[3].Value, System.Globalization.CultureInfo.InvariantCulture) * unitPerFeet;
									}
									catch
									{
										throw new Exception("Reference point Z has a wrong format. Line:" + lineCount.ToString() );
									}

									refFrame.ReferencePosition = new Coord3D(refX, refY, refZ);
								}
								//PointFit
								else if (mc[0].Value.ToLower() == "pointfit")
								{
									// Each PointFit line appends its values to refFrame.PointFits,
									// while the count kept for the later check is replaced by that
									// line's own number of values.
									refFrame.UserPointFits = true;
									for(int i = 1; i < mc.Count; i++)
									{
										pointFits.Add( double.Parse(mc[i].Value,System.Globalization.CultureInfo.InvariantCulture) );
										refFrame.PointFits.Add( double.Parse(mc[i].Value,System.Globalization.CultureInfo.InvariantCulture) );
									}

									numberOfSpecifiedPointFits = mc.Count-1;
								}
									// Detectors
								else if (mc[0].Value == "F")
								{
									// A detector line is F name x y z i j k; the position is
									// scaled, and the i, j, k direction components are used as
									// written.
									if (mc.Count < 8)
									{
										throw new Exception("Detectors have wrong data format. Not enough data. Line:" + lineCount.ToString() );
									}
									refDetector = new DetectorData(mc[1].Value);

									double x = 0;
									double y = 0;
									double z = 0;

									double i = 0;
									double j = 0;
									double k = 0;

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
									try
									{
										i = double.Parse(mc[5].Value, System.Globalization.CultureInfo.InvariantCulture);
									}
									catch
									{
										throw new Exception(mc[1].Value + ": i has a wrong format. Line:" + lineCount.ToString() );
									}
									try
									{
										j = double.Parse(mc[6].Value, System.Globalization.CultureInfo.InvariantCulture);
									}
									catch
									{
										throw new Exception(mc[1].Value + ": j has a wrong format. Line:" + lineCount.ToString() );
									}
									try
									{
										k = double.Parse(mc[7].Value, System.Globalization.CultureInfo.InvariantCulture);
									}
									catch
									{
										throw new Exception(mc[1].Value + ": k has a wrong format. Line:" + lineCount.ToString() );
									}

									refFrame.DetectorPositions.Add(refDetector.Name, new Position3D(x, y, z, i, j, k));
									// A detector already in the setup is kept rather than
									// replaced, so data attached to it elsewhere survive; the new
									// position is recorded only on this frame.
									if( refMetrologySetupData.Detectors.ContainsKey( refDetector.Name ) == false )
									{
										refMetrologySetupData.Detectors.Add( refDetector.Name, refDetector );
									}
									else
									{
										refMetrologySetupData.Detectors[refDetector.Name].Name = refDetector.Name;
									}
								}
									// Targets
								else if (mc[0].Value == "T")
								{
									// A target line is T name x y z; extra tokens are ignored.
									if (mc.Count < 5)
									{
										throw new Exception("Target have wrong data format. Not enough data. Line:" + lineCount.ToString() );
									}

									NamedCoord3D refTarget = new NamedCoord3D();
									refTarget.Name = mc[1].Value;
									try
									{
										refTarget.X = double.Parse(mc[2].Value, System.Globalization.CultureInfo.InvariantCulture) * unitPerFeet;
									}
									catch
									{
										throw new Exception(mc[1].Value + ": X has a wrong format. Line:" + lineCount.ToString() );
									}
									try
									{
										refTarget.Y = double.Parse(mc[3].Value, System.Globalization.CultureInfo.InvariantCulture) * unitPerFeet;
									}
									catch
									{
										throw new Exception(mc[1].Value + ": Y has a wrong format. Line:" + lineCount.ToString() );
									}
									try
									{
										refTarget.Z = double.Parse(mc[4].Value, System.Globalization.CultureInfo.InvariantCulture) * unitPerFeet;
									}
									catch
									{
										throw new Exception(mc[1].Value + ": Z has a wrong format. Line:" + lineCount.ToString() );
									}

									refFrame.FrameTargets.Add(refTarget);
								}
							}
						}
					}

					// The count check runs only when both point fits and detectors were given; for
					// example, three F lines with a single PointFit 1.0 2.0 line throw, while a
					// file with no PointFit line passes.
					if( (numberOfSpecifiedPointFits > 0) && (refFrame.DetectorPositions.Count > 0) )
					{
						if(refFrame.DetectorPositions.Count != numberOfSpecifiedPointFits )
							throw new Exception("Number of point fit data does not match number of detectors. Line:" + lineCount.ToString() );
					}

					// Scale is mandatory even though missing it would leave every length at a
					// factor of 1.
					if( scaleWasSet == false )
					{
						throw new Exception("Scale is not set. Pelase set scale using [Scale (in/ft/mm/m)] set the scale.");
					}

				}

				// The frame is stored only after the whole file parsed; a duplicate name throws
				// here, but detectors from its F lines were already added to the setup's Detectors
				// above and stay there.
				if( refMetrologySetupData.Frames.ContainsKey( refFrame.Name ) == false )
				{
					refMetrologySetupData.Frames.Add( refFrame.Name, refFrame );
				}
				else
				{
					throw new Exception("The frame: " + refFrame.Name + " already exist. Delete it first." );
				}
			}
			catch(Exception ex)
			{
				// Errors are not handled here; each one, including the parse messages above, goes
				// on to the caller.
				throw ex;
			}
		}
	}
}
