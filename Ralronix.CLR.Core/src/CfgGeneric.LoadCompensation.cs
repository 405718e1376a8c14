/*
 * Builds the complete list of settings for a compensation configuration by calling LoadEntity once
 * per setting. The settings are grouped under category strings such as "Environment", "Scanner
 * Model" and "SSG Kinematics Model". LoadCompensation takes no input, reads no state and makes no
 * decisions, so the set and order of entries is fixed by this source text alone. Each call passes
 * a group string, a key, a third string, a description, true, and the entry's CLR type. Double
 * entries may add a CfgEntry.doubleType and, in some groups, false, true and a ConfigValueType
 * unit. Keys such as Date, Environment, EnableCompensation, D1, D2, X0 and Y0 repeat across
 * groups, so a key is only distinct when paired with its group string.
 */
using System;
using System.Text;
using System.ComponentModel;

namespace Ralronix.CLR.Core
{
	public partial class CfgGeneric
		: CfgObj, System.ComponentModel.ICustomTypeDescriptor
	{
		/// <summary>
		/// Registers every compensation setting with straight-line LoadEntity calls: there are no
		/// branches or loops, so each call runs once per invocation of this method. To add a
		/// setting, add one call with the right group string. To drop one, delete its call. The
		/// #region labels are not passed anywhere, and several differ from the group strings they
		/// wrap (Mercury versus MercuryEncoderCorrection, Self test versus Self test constants, SSG
		/// Kinematic Model versus SSG Kinematics Model). Renaming a region therefore changes
		/// nothing at run time. Renaming a group string changes what is passed for every entry in
		/// that group.
		/// </summary>
		private void LoadCompensation()
		{
			// This is the only call with an empty group string. It is also the only one whose
			// third argument is neither empty nor "0.0". The escaped quotes mean the string passed
			// contains the quote characters themselves: 12 letters of compensation plus 2 quotes
			// gives a 14-character value.
			LoadEntity("", "CfgName", "\"compensation\"", "Configuration Type", true, typeof(string));

			#region Range Calibration Information
			// Four groups follow with the same two keys, Date and Environment, both string-typed
			// and with an empty third argument. They differ only in group string and description,
			// so the group string is what keeps the four Date entries apart. The date is held as a
			// string, not a DateTime, so nothing here constrains its format.
			LoadEntity("Range Calibration Information", "Date", "", "Date of last range calibration", true, typeof(string));
				// This Environment is a string key inside the range calibration group. It is
				// distinct from the Environment group declared further down, which holds numeric
				// standard and calibration conditions.
				LoadEntity("Range Calibration Information", "Environment", "", "Environment at time of range calibration", true, typeof(string));
			#endregion

			#region Quick Compensation Information
			// Same key pair as the range calibration group; only the group string differs.
			LoadEntity("Quick Compensation Information", "Date", "", "Date of last quick compensation", true, typeof(string));
			LoadEntity("Quick Compensation Information", "Environment", "",  "Environment at time of quick compensation", true, typeof(string));
			#endregion

			#region Full Compensation Information
			// The Full and Complete groups are separate group strings, so their Date and
			// Environment entries do not overlap even though the keys match.
			LoadEntity("Full Compensation Information", "Date", "", "Date of last full compensation", true, typeof(string));
			LoadEntity("Full Compensation Information", "Environment", "", "Environment at time of full compensation", true, typeof(string));
			#endregion

			#region Complete Compensation Information
			LoadEntity("Complete Compensation Information", "Date", "", "Date of last complete compensation", true, typeof(string));
			LoadEntity("Complete Compensation Information", "Environment", "", "Environment at time of complete compensation", true, typeof(string));
			#endregion

			#region Environment
			// The Standard and Calibration entries come in matched pairs for pressure (mbar), air
			// temperature (C), humidity (%) and head temperature (C), eight doubles in all. None
			// of them passes a doubleType argument, so none is tagged Linear or Angular.
			LoadEntity("Environment", "StandardPressure", "", "Standard air pressure (mbar)", true, typeof(double));
			LoadEntity("Environment", "StandardTemperature", "", "Standard air temperature (C)", true, typeof(double));
			LoadEntity("Environment", "StandardHumidity", "", "Standard air humidity (%)", true, typeof(double));
			LoadEntity("Environment", "StandardHeadTemperature", "", "Standard head temperature (C)", true, typeof(double));
			LoadEntity("Environment", "CalibrationPressure", "", "Air Pressure (mbar) at calibration", true, typeof(double));
			LoadEntity("Environment", "CalibrationTemperature", "", "Air Temperature (C) at calibration", true, typeof(double));
			LoadEntity("Environment", "CalibrationHumidity", "", "Air Humidity (%) at calibration", true, typeof(double));
			LoadEntity("Environment", "CalibrationHeadTemperature", "", "Head temperature (C) at calibration", true, typeof(double));
			// UpdatePeriod is the one int in this group, described in milliseconds. A fractional
			// value therefore has no matching type here.
			LoadEntity("Environment", "UpdatePeriod", "", "Envionment update period (msec)", true, typeof(int));
			// This is the first of five EnableCompensation keys in this method. The others sit
			// under Scanner Model, IR-Red laser alignment, SSG Encoder Model and SSG Kinematics
			// Model. All five are bool, so searching by key alone finds all five, and the group
			// string is needed to pick one.
			LoadEntity("Environment", "EnableCompensation", "", "Enable environment compensation", true, typeof(bool));
			#endregion

			#region Structure Characteristics
			// In this group only the two lengths are tagged Linear and only the two elevation
			// limits are tagged Angular. The two thermal expansion coefficients are per degree C
			// and pass no doubleType, matching the untagged temperatures above.
			LoadEntity("Structure Characteristics", "HeadLength", "", "Head length (distance)", true, typeof(double), CfgEntry.doubleType.Linear);
			LoadEntity("Structure Characteristics", "HeadThermalExpansion", "", "Head thermal expansion (/C)", true, typeof(double));
			// HeadMinElevation and HeadMaxElevation are independent entries. Nothing in this
			// method relates one value to the other.
			LoadEntity("Structure Characteristics", "HeadMinElevation", "", "Head minimum elevation (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("Structure Characteristics", "HeadMaxElevation", "", "Head maximum elevation (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("Structure Characteristics", "OutsideFiberLength", "", "Outside oven fiber length (distance)", true, typeof(double), CfgEntry.doubleType.Linear);
			LoadEntity("Structure Characteristics", "FiberThermalExpansion", "", "Fiber thermal expansion (/C)", true, typeof(double));
			#endregion

			#region Hardware
			// FiberLengths is a single string entry although its description is plural. Nothing in
			// this method splits it into numbers.
			LoadEntity("Hardware", "FiberLengths", "", "Fiber lengths", true, typeof(string));
			// SampleFrequency is a plain double in MHz with no doubleType. The next entry, by
			// contrast, is tagged with a per-distance kind.
			LoadEntity("Hardware", "SampleFrequency", "", "Sample frequency (MHz)", true, typeof(double));
			// This is the only entry in the method tagged UnknownPerLinear, matching its
			// description of MHz over distance.
			LoadEntity("Hardware", "HzPerMeter", "", "(Read-only) (MHZ / distance)", true, typeof(double), CfgEntry.doubleType.UnknownPerLinear);
			LoadEntity("Hardware", "ReferenceArmFrequency", "", "(Read-only) (MHz)", true, typeof(double));
			#endregion

			#region Scanner Model
			// Angular Scanner Model entries use the longest argument shape in the method:
			// doubleType.Angular, then false, true, then ConfigValueType.Degrees. Every angular
			// entry in this group follows that shape. The one exception is among the polynomial
			// fit terms near the end, where only C- is angular.
			LoadEntity("Scanner Model", "A1", "", "Scanner elevation misalignment (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A2", "", "Mirror surface misalignment rotation par el. (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3", "", "Mirror surface misalignment rotation perp el. (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Ax", "", "Laser insertion rotation about X-axis (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Ay", "", "Laser insertion rotation about Y-axis (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			// Linear entries in this group (D1, D2, X0, Y0, D2_s and the four D2 harmonics) stop
			// after doubleType.Linear and pass no unit. The SSG Kinematics Model group reuses the
			// keys D1, D2, X0 and Y0, but there it adds false, true and ConfigValueType.Inches.
			LoadEntity("Scanner Model", "D1", "", "Distance between scanner axes (distance)", true, typeof(double), CfgEntry.doubleType.Linear);
			LoadEntity("Scanner Model", "D2", "", "Distance between el. axis & mirror (distance)", true, typeof(double), CfgEntry.doubleType.Linear);
			LoadEntity("Scanner Model", "X0", "", "Tilt of laser from az. axis along X-axis (distance)", true, typeof(double), CfgEntry.doubleType.Linear);
			LoadEntity("Scanner Model", "Y0", "", "Tilt of laser from az. axis along Y-axis (distance)", true, typeof(double), CfgEntry.doubleType.Linear);
			// The _s entries are slopes whose descriptions divide by F, the unit given for Tc near
			// the end of this group. The base terms with a slope directly after the D1 to Y0 block
			// are A1, A2, A3, Ax, Ay and D2.
			LoadEntity("Scanner Model", "A1_s", "", "A1 Slope (angle/F)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A2_s", "", "A2 Slope (angle/F)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3_s", "", "A3 Slope (angle/F)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Ax_s", "", "Ax Slope (angle/F)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Ay_s", "", "Ay Slope (angle/F)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "D2_s", "", "D2 Slope (distance/F)", true, typeof(double), CfgEntry.doubleType.Linear);
			// A1 harmonics come as A/B pairs for orders 1 through 9, eighteen entries. The two
			// order-2 slopes, A1_A2_s and A1_B2_s, are placed between orders 2 and 3, so order 2
			// is the only A1 harmonic with slope terms.
			LoadEntity("Scanner Model", "A1_A1", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A1_B1", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A1_A2", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A1_B2", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A1_A2_s", "", "A1_A2 Slope (angle/F)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A1_B2_s", "", "A1_B2 Slope (angle/F)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A1_A3", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A1_B3", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A1_A4", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A1_B4", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A1_A5", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A1_B5", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A1_A6", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A1_B6", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			// From order 7 upward the third argument is "0.0" instead of empty. For example, A1_B6
			// passes "" while A1_A7 passes "0.0". The same cut-over applies to A2 and A3 at order
			// 7, to Az at order 7, and to El at order 8.
			LoadEntity("Scanner Model", "A1_A7", "0.0", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A1_B7", "0.0", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A1_A8", "0.0", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A1_B8", "0.0", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A1_A9", "0.0", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A1_B9", "0.0", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			// A2 has odd orders only (1, 3, 5, 7, 9), ten entries in all, with no harmonic slope
			// terms. Orders 7 and 9 take "0.0" as the third argument.
			LoadEntity("Scanner Model", "A2_A1", "", "Mirror surface misalignment rotation par el. harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A2_B1", "", "Mirror surface misalignment rotation par el. harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A2_A3", "", "Mirror surface misalignment rotation par el. harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A2_B3", "", "Mirror surface misalignment rotation par el. harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A2_A5", "", "Mirror surface misalignment rotation par el. harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A2_B5", "", "Mirror surface misalignment rotation par el. harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A2_A7", "0.0", "Mirror surface misalignment rotation par el. harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A2_B7", "0.0", "Mirror surface misalignment rotation par el. harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A2_A9", "0.0", "Mirror surface misalignment rotation par el. harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A2_B9", "0.0", "Mirror surface misalignment rotation par el. harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			// A3 follows the A1 layout: A/B orders 1 to 9, slopes only on order 2, and "0.0" as
			// the third argument from order 7 on.
			LoadEntity("Scanner Model", "A3_A1", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3_B1", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3_A2", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3_B2", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			// These two slopes are the only A3 harmonic slopes. They sit after order 2 as in the
			// A1 series.
			LoadEntity("Scanner Model", "A3_A2_s", "", "A3_A2 Slope (angle/F)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3_B2_s", "", "A3_B2 Slope (angle/F)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3_A3", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3_B3", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3_A4", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3_B4", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3_A5", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3_B5", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3_A6", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3_B6", "", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3_A7", "0.0", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3_B7", "0.0", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3_A8", "0.0", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3_B8", "0.0", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3_A9", "0.0", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "A3_B9", "0.0", "Scanner elevation misalignment harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			// D2 harmonics stop at order 2 and pass doubleType.Linear with no unit. The only D2
			// slope entry is D2_s, declared earlier among the base-term slopes.
			LoadEntity("Scanner Model", "D2_A1", "", "Distance between el. axis & mirror harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear);
			LoadEntity("Scanner Model", "D2_B1", "", "Distance between el. axis & mirror harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear);
			LoadEntity("Scanner Model", "D2_A2", "", "Distance between el. axis & mirror harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear);
			LoadEntity("Scanner Model", "D2_B2", "", "Distance between el. axis & mirror harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear);
			// Azimuth harmonics list C before S. Order 1 carries no digit (Az_AzC, Az_AzS), and
			// orders 2 to 9 carry one (Az_2AzC through Az_9AzS), giving 18 entries. Only order 1
			// has slopes, which follow immediately.
			LoadEntity("Scanner Model", "Az_AzC", "", "Azimuth harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Az_AzS", "", "Azimuth harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Az_AzC_s", "", "Az_AzC Slope (angle/F)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Az_AzS_s", "", "Az_AzS Slope (angle/F)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Az_2AzC", "", "Azimuth harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Az_2AzS", "", "Azimuth harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Az_3AzC", "", "Azimuth harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Az_3AzS", "", "Azimuth harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Az_4AzC", "", "Azimuth harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Az_4AzS", "", "Azimuth harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Az_5AzC", "", "Azimuth harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Az_5AzS", "", "Azimuth harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Az_6AzC", "", "Azimuth harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Az_6AzS", "", "Azimuth harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			// Orders 7 to 9 switch the third argument to "0.0", six entries.
			LoadEntity("Scanner Model", "Az_7AzC", "0.0", "Azimuth harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Az_7AzS", "0.0", "Azimuth harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Az_8AzC", "0.0", "Azimuth harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Az_8AzS", "0.0", "Azimuth harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Az_9AzC", "0.0", "Azimuth harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "Az_9AzS", "0.0", "Azimuth harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			// Elevation harmonics in azimuth use even orders only (2, 4, 6, 8), eight entries.
			// Only order 2 has slopes.
			LoadEntity("Scanner Model", "El_2AzC", "", "Elevation harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "El_2AzS", "", "Elevation harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "El_2AzC_s", "", "El_2AzC Slope (angle/F)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "El_2AzS_s", "", "El_2AzS Slope (angle/F)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "El_4AzC", "", "Elevation harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "El_4AzS", "", "Elevation harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "El_6AzC", "", "Elevation harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "El_6AzS", "", "Elevation harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			// Order 8 is the only El order whose third argument is "0.0".
			LoadEntity("Scanner Model", "El_8AzC", "0.0", "Elevation harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "El_8AzS", "0.0", "Elevation harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			// El_ElS is listed before El_ElC, the reverse of the C-then-S order used by the Az and
			// El_nAz entries. Each of the two has a slope entry.
			LoadEntity("Scanner Model", "El_ElS", "", "Elevation harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "El_ElC", "", "Elevation harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "El_ElS_s", "", "El_ElS Slope (angle/F)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "El_ElC_s", "", "El_ElC Slope (angle/F)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			// These are seven polynomial fit coefficients. A+, B+ and D+ belong to the FSBS fit;
			// A-, B-, C- and D- belong to the Interball fit. The keys contain + and - characters,
			// so they cannot be used directly as C# identifiers. Most pass no doubleType; their
			// descriptions give units of 1/rad or 1/rad^2, and the first-order terms give none.
			LoadEntity("Scanner Model", "A+", "", "Polynomial fit FSBS 2nd order (1/rad)", true, typeof(double));
			LoadEntity("Scanner Model", "B+", "", "Polynomial fit FSBS 1st order", true, typeof(double));
			LoadEntity("Scanner Model", "D+", "", "Polynomial fit FSBS 3rd order (1/rad^2)", true, typeof(double));
			LoadEntity("Scanner Model", "A-", "", "Polynomial fit Interball 2nd order (1/rad)", true, typeof(double));
			LoadEntity("Scanner Model", "B-", "", "Polynomial fit Interball 1st order", true, typeof(double));
			// C- is the one fit term tagged Angular with Degrees. It is also the only constant
			// term among the seven.
			LoadEntity("Scanner Model", "C-", "", "Polynomial fit Interball constant (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true, ConfigValueType.Degrees);
			LoadEntity("Scanner Model", "D-", "", "Polynomial fit Interball 3rd order (1/rad^2)", true, typeof(double));
			// Tc is a plain double described in F, the unit the slope descriptions in this group
			// divide by.
			LoadEntity("Scanner Model", "Tc", "", "Compensation Temperature (F)", true, typeof(double));
			LoadEntity("Scanner Model", "EnableCompensation", "", "Enable scanner model compensation", true, typeof(bool));
			// Scanner Model has two bool switches, EnableCompensation and EnableT_Compensation,
			// which differ only in key.
			LoadEntity("Scanner Model", "EnableT_Compensation", "", "Enable scanner model compensation", true, typeof(bool));
			#endregion

			#region Mercury
			// The group string is MercuryEncoderCorrection, not the region label. Azimuth and
			// elevation each get a line count (int), an offset constant (double) and two string
			// coefficient entries. Key casing is mixed (Az_Lines beside AZ_K, El_Lines beside
			// EL_K), so copy these strings exactly as written.
			LoadEntity("MercuryEncoderCorrection", "EnableCorrection", "", "Enable the encoder correction for the Mercury encoders", true, typeof(bool));
			LoadEntity("MercuryEncoderCorrection", "Az_Lines", "", "Number of lines on the Az disc", true, typeof(int));
			LoadEntity("MercuryEncoderCorrection", "AZ_K", "", "Offset constant", true, typeof(double));
			// The cosine and sine coefficients for each axis are single string-typed entries.
			// Nothing in this method parses them into numbers.
			LoadEntity("MercuryEncoderCorrection", "AZ_A", "", "Az Cosine coeffiecients", true, typeof(string));	
			LoadEntity("MercuryEncoderCorrection", "AZ_B", "", "Az Sine coeffiecients", true, typeof(string));	
			LoadEntity("MercuryEncoderCorrection", "El_Lines", "", "Number of lines on the El disc", true, typeof(int));
			LoadEntity("MercuryEncoderCorrection", "EL_K", "", "Offset constant", true, typeof(double));
			LoadEntity("MercuryEncoderCorrection", "EL_A", "", "El Cosine coeffiecients", true, typeof(string));	
			LoadEntity("MercuryEncoderCorrection", "EL_B", "", "El Sine coeffiecients", true, typeof(string));	
			// WriteFiles is a bool in the same group as the correction settings.
			LoadEntity("MercuryEncoderCorrection", "WriteFiles", "", "Write out diagnostic files", true, typeof(bool));
			#endregion

			#region IR-Red
			// IR-Red entries are tagged Angular but pass none of the trailing false, true or unit
			// arguments used by the Scanner Model angles. The SSG Encoder Model angles below have
			// the same shape.
			LoadEntity("IR-Red laser alignment", "AngularOffset", "", "Angular offset of red laser from IR laser (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("IR-Red laser alignment", "PhaseAngle", "", "Angular rotation about the IR laser from Az. zero (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("IR-Red laser alignment", "EnableCompensation", "", "Enable laser alignment compensation", true, typeof(bool));
			#endregion

			#region Self test
			// Quality thresholds in dB pass no doubleType. CurrentMirrorOffset,
			// MirrorOffsetThreshold and MirrorStdThreshold are all Linear, so the stored offset
			// and the allowed change from it share one distance kind.
			LoadEntity("Self test constants", "MirrorQualityThreshold", "", "Min quality for mirror (dB)", true, typeof(double));
			LoadEntity("Self test constants", "CurrentMirrorOffset", "", "Offset generated at last selftest (distance)", true, typeof(double), CfgEntry.doubleType.Linear);
			LoadEntity("Self test constants", "MirrorOffsetThreshold", "", "Allowable delta from last seftest (distance)", true, typeof(double), CfgEntry.doubleType.Linear);
			LoadEntity("Self test constants", "MirrorStdThreshold", "", "Allowable deviation in measurements (distance)", true, typeof(double), CfgEntry.doubleType.Linear);
			LoadEntity("Self test constants", "RefArmQualityThreshold", "", "Min Reference arm quality (dB)", true, typeof(double));
			#endregion

			#region Encoder Model
			// Two home positions are followed by Alpha2 (elevation) and Beta2 (azimuth) harmonics
			// for orders 1 to 4, listed S before C: 16 harmonic entries, all Angular with no
			// trailing flags.
			LoadEntity("SSG Encoder Model", "EnableCompensation", "", "Enable encoder model compensation", true, typeof(bool));
			LoadEntity("SSG Encoder Model", "AzimuthHome", "", "Azimuth home position (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("SSG Encoder Model", "ElevationHome", "", "Elevation home position (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("SSG Encoder Model", "Alpha2_S1", "", "Elevation encoder - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("SSG Encoder Model", "Alpha2_C1", "", "Elevation encoder - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("SSG Encoder Model", "Alpha2_S2", "", "Elevation encoder - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("SSG Encoder Model", "Alpha2_C2", "", "Elevation encoder - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("SSG Encoder Model", "Alpha2_S3", "", "Elevation encoder - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("SSG Encoder Model", "Alpha2_C3", "", "Elevation encoder - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("SSG Encoder Model", "Alpha2_S4", "", "Elevation encoder - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("SSG Encoder Model", "Alpha2_C4", "", "Elevation encoder - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			// Beta2 repeats the Alpha2 layout entry for entry, only for the azimuth encoder.
			LoadEntity("SSG Encoder Model", "Beta2_S1", "", "Azimuth encoder - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("SSG Encoder Model", "Beta2_C1", "", "Azimuth encoder - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("SSG Encoder Model", "Beta2_S2", "", "Azimuth encoder - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("SSG Encoder Model", "Beta2_C2", "", "Azimuth encoder - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("SSG Encoder Model", "Beta2_S3", "", "Azimuth encoder - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("SSG Encoder Model", "Beta2_C3", "", "Azimuth encoder - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("SSG Encoder Model", "Beta2_S4", "", "Azimuth encoder - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			LoadEntity("SSG Encoder Model", "Beta2_C4", "", "Azimuth encoder - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular);
			#endregion

			#region SSG Kinematic Model
			// Linear entries here add false, true and ConfigValueType.Inches. Angular entries add
			// false, true with no unit argument, unlike the Degrees tag in Scanner Model. The keys
			// D1, D2, X0 and Y0 also appear in Scanner Model, so only the group string separates
			// the two sets.
			LoadEntity("SSG Kinematics Model", "EnableCompensation", "", "Enable scanner model compensation", true, typeof(bool));
			LoadEntity("SSG Kinematics Model", "D1", "", "Elevation axis offset from azimuth axis (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "D2", "", "Mirror offset from elevation axis (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "Alpha1", "", "Non-orthogonality of elevation axis and azimuth axis (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			LoadEntity("SSG Kinematics Model", "Alpha3", "", "Non-orthogonality of azimuth axis and mirror beam axis (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			// There are four error series: DeltaTheta, Theta, Xi and DeltaZ. Each has a _Con term
			// followed by S/C harmonics for orders 1 to 4, nine entries per series, thirty-six in
			// all.
			LoadEntity("SSG Kinematics Model", "DeltaTheta_Con", "", "Bearing translation error in direction of beam (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "DeltaTheta_S1", "", "Bearing translation error in direction of beam - harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "DeltaTheta_C1", "", "Bearing translation error in direction of beam - harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "DeltaTheta_S2", "", "Bearing translation error in direction of beam - harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "DeltaTheta_C2", "", "Bearing translation error in direction of beam - harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "DeltaTheta_S3", "", "Bearing translation error in direction of beam - harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "DeltaTheta_C3", "", "Bearing translation error in direction of beam - harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "DeltaTheta_S4", "", "Bearing translation error in direction of beam - harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "DeltaTheta_C4", "", "Bearing translation error in direction of beam - harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			// Theta is the angular counterpart of DeltaTheta, with the same Con plus S1 to C4
			// layout but Angular and no unit.
			LoadEntity("SSG Kinematics Model", "Theta_Con", "", "Bearing pitch wobble in direction of beam (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			LoadEntity("SSG Kinematics Model", "Theta_S1", "", "Bearing pitch wobble in direction of beam - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			LoadEntity("SSG Kinematics Model", "Theta_C1", "", "Bearing pitch wobble in direction of beam - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			LoadEntity("SSG Kinematics Model", "Theta_S2", "", "Bearing pitch wobble in direction of beam - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			LoadEntity("SSG Kinematics Model", "Theta_C2", "", "Bearing pitch wobble in direction of beam - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			LoadEntity("SSG Kinematics Model", "Theta_S3", "", "Bearing pitch wobble in direction of beam - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			LoadEntity("SSG Kinematics Model", "Theta_C3", "", "Bearing pitch wobble in direction of beam - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			LoadEntity("SSG Kinematics Model", "Theta_S4", "", "Bearing pitch wobble in direction of beam - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			LoadEntity("SSG Kinematics Model", "Theta_C4", "", "Bearing pitch wobble in direction of beam - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			// H is a single Linear entry with Inches placed between the Theta and Xi series. It
			// belongs to neither series.
			LoadEntity("SSG Kinematics Model", "H", "", "Distance from the wobble origin to the elevation axis (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "Xi_Con", "", "Bearing roll wobble, normal to beam direction (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			LoadEntity("SSG Kinematics Model", "Xi_S1", "", "Bearing roll wobble, normal to beam direction - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			LoadEntity("SSG Kinematics Model", "Xi_C1", "", "Bearing roll wobble, normal to beam direction - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			LoadEntity("SSG Kinematics Model", "Xi_S2", "", "Bearing roll wobble, normal to beam direction - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			LoadEntity("SSG Kinematics Model", "Xi_C2", "", "Bearing roll wobble, normal to beam direction - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			LoadEntity("SSG Kinematics Model", "Xi_S3", "", "Bearing roll wobble, normal to beam direction - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			LoadEntity("SSG Kinematics Model", "Xi_C3", "", "Bearing roll wobble, normal to beam direction - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			LoadEntity("SSG Kinematics Model", "Xi_S4", "", "Bearing roll wobble, normal to beam direction - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			LoadEntity("SSG Kinematics Model", "Xi_C4", "", "Bearing roll wobble, normal to beam direction - harmonic (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			// X0 and Y0 share one description, so only the key tells them apart.
			LoadEntity("SSG Kinematics Model", "X0", "", "Laser offset from azimuth axis (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "Y0", "", "Laser offset from azimuth axis (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			// GammaSinBeta and GammaCosBeta share one description and are both tagged Angular.
			LoadEntity("SSG Kinematics Model", "GammaSinBeta", "", "Laser direction cosines (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			LoadEntity("SSG Kinematics Model", "GammaCosBeta", "", "Laser direction cosines (angle)", true, typeof(double), CfgEntry.doubleType.Angular, false, true);
			// DeltaZ is the last series and the last group in the method. Anything added after it
			// appears after every kinematics entry.
			LoadEntity("SSG Kinematics Model", "DeltaZ_Con", "", "Vertical motion of elevation axis (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "DeltaZ_S1", "", "Vertical motion of elevation axis - harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "DeltaZ_C1", "", "Vertical motion of elevation axis - harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "DeltaZ_S2", "", "Vertical motion of elevation axis - harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "DeltaZ_C2", "", "Vertical motion of elevation axis - harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "DeltaZ_S3", "", "Vertical motion of elevation axis - harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "DeltaZ_C3", "", "Vertical motion of elevation axis - harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "DeltaZ_S4", "", "Vertical motion of elevation axis - harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			LoadEntity("SSG Kinematics Model", "DeltaZ_C4", "", "Vertical motion of elevation axis - harmonic (distance)", true, typeof(double), CfgEntry.doubleType.Linear, false, true, ConfigValueType.Inches);
			#endregion
		}
	}
}
