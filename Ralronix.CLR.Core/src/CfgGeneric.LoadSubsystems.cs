/*
 * Builds the entry schemas for seven configuration kinds: waveform, DDC parameters, linearization,
 * camera, DSP helper, network server and red laser. Each kind has its own private method on the
 * partial CfgGeneric class. Every method is a flat run of LoadEntity calls on this instance, with
 * no branching, so entries are registered strictly in the order written. Each method starts with a
 * CfgName entry whose value is the kind's name wrapped in literal double quotes, then adds the
 * kind's keys under section strings. Beyond the first four arguments and the type, every call
 * passes the same tail: true, CfgEntry.doubleType.Unknown, false, true, ConfigValueType.Standard.
 */
using System;
using ComponentModel = System.ComponentModel;


namespace Ralronix.CLR.Core
{
	public partial class CfgGeneric : CfgObj, ComponentModel.ICustomTypeDescriptor
	{

		/// <summary>
		/// Registers the waveform schema across eight section strings, from Waveform Board to
		/// Debug. Every value argument here is empty except CfgName's. Some key names repeat under
		/// different sections within this method, such as SettingsFile under both DDC Information
		/// and Linearization, so a key is told apart only together with its section string.
		/// </summary>
		private void LoadWaveform()
		{
			// The value literal keeps its escaped quotes, so the stored text is the ten characters
			// "waveform" including both quote marks, not the bare eight-letter word. The other
			// kinds follow the same pattern with their own names.
			LoadEntity("",
				"CfgName",
				"\"waveform\"",
				"Configuration Type",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);


			// Revision is typed Double, the only Double in the Waveform Board section, so a
			// fractional revision number fits where an Int32 entry would not.
			LoadEntity("Waveform Board",
				"Revision",
				"",
				"Waveform board revision number",
				true,
				typeof(System.Double),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// The meaning of each numeric code for WaveformSource exists only in the description
			// text given here. Nothing in these arguments restricts the Int32 to those codes.
			LoadEntity("Waveform Board",
				"WaveformSource",
				"",
				"Waveform source (0 = file, 1 = DC)",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// WaveformValDC is a plain Int32 with no default. Its description ties it to the DC
			// choice of WaveformSource above.
			LoadEntity("Waveform Board",
				"WaveformValDC",
				"",
				"DC Waveform value",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// WaveformFile is held as a String path with no default value.
			LoadEntity("Waveform Board",
				"WaveformFile",
				"",
				"Waveform samples file",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// The backup file is a separate String entry with the same shape as WaveformFile.
			// Nothing in this method links the two entries.
			LoadEntity("Waveform Board",
				"BackupWaveformFile",
				"",
				"Backup waveform samples file",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// The up and down sweep trigger and length keys are all Int32. The same four key names
			// are registered again under the Linearization section in LoadLinearization, as
			// entries of a different kind.
			LoadEntity("Waveform Board",
				"UpSweepTrigger",
				"",
				"Up sweep trigger sample",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);


			// Pairs with UpSweepTrigger above. Both are Int32 with no default.
			LoadEntity("Waveform Board",
				"UpSweepLength",
				"",
				"Up sweep trigger length",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// The down sweep pair mirrors the up sweep pair in type and arguments.
			LoadEntity("Waveform Board",
				"DownSweepTrigger",
				"",
				"Down sweep trigger sample",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// This completes the four sweep entries of the Waveform Board section.
			LoadEntity("Waveform Board",
				"DownSweepLength",
				"",
				"Down sweep trigger length",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// LinearityBroadcast is a Boolean switch. The Int32 delay entry that follows is
			// described in milliseconds.
			LoadEntity("Diagnostics",
				"LinearityBroadcast",
				"",
				"Enable broadcasting",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// The delay is an Int32 count of milliseconds with no default. For example, a stored
			// 500 would read as half a second.
			LoadEntity("Diagnostics",
				"LinearityBroadcastDelay",
				"",
				"Broadcast delay (msec)",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// Status is typed UInt32, the only unsigned entry in this method. The identical
			// Diagnostics/Status entry, with the same type, is registered again in LoadRedLaser.
			LoadEntity("Diagnostics",
				"Status",
				"",
				"Status (read only)",
				true,
				typeof(System.UInt32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// The DSP section holds two String file entries followed by an Int32 debug level.
			LoadEntity("DSP",
				"ImageFile",
				"",
				"Waveform board DSP image file",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// MapFile is registered with the same arguments as ImageFile except for its key and
			// description.
			LoadEntity("DSP",
				"MapFile",
				"",
				"Waveform board DSP map file",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// Debug is an Int32 level with no default value.
			LoadEntity("DSP",
				"Debug",
				"",
				"Debug level",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// The FPGA section pairs a Boolean Enable with two String entries.
			LoadEntity("FPGA",
				"Enable",
				"",
				"Load FPGA (rev 2.0 or higher)",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// PortAddress is typed String rather than a number. The red laser's ControlPort and
			// InfiberLaserPort entries are registered the same way.
			LoadEntity("FPGA",
				"PortAddress",
				"",
				"FPGA ISA address",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// CodeFile is a String with no default value.
			LoadEntity("FPGA",
				"CodeFile",
				"",
				"FPGA code file",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// InputChannel is an Int32 with no default value.
			LoadEntity("DDC Information",
				"InputChannel",
				"",
				"DDC input channel",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// MixingFrequency is a Double given in MHz per its description, so fractional
			// frequencies are representable.
			LoadEntity("DDC Information",
				"MixingFrequency",
				"",
				"DDC mixing frequency (MHz)",
				true,
				typeof(System.Double),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// This is one of two SettingsFile keys in this method. The other sits under the
			// Linearization section just below.
			LoadEntity("DDC Information",
				"SettingsFile",
				"",
				"DDC settings file",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// This is the Linearization section of the waveform kind. It is distinct from the
			// separate linearization kind built by LoadLinearization.
			LoadEntity("Linearization",
				"SettingsFile",
				"",
				"Linearization settings file",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// Per its description, a value of 0 turns the periodic update off. Any positive Int32
			// is a period in milliseconds.
			LoadEntity("DynamicRangeParameters",
				"RefArmMeasFreqUpdatePeriod",
				"",
				"(msec) [0 = off]",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// Sigma is a Double whose description refers to RefArmMeasFreq. A value of 0 means no
			// correction is applied.
			LoadEntity("DynamicRangeParameters",
				"Sigma",
				"",
				"for RefArmMeasFreq [0 = no correction]",
				true,
				typeof(System.Double),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// FftSize is an Int32 with no default value.
			LoadEntity("DynamicRangeParameters",
				"FftSize",
				"",
				"FFT length",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// The Debug section mixes Int32 periods in milliseconds, Boolean chart and log
			// switches, and one Double offset.
			LoadEntity("Debug",
				"ChartUpdatePeriod",
				"",
				"Chart update period (msec)",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// ChartIFMs is a Boolean switch, as are the other Chart entries that follow.
			LoadEntity("Debug",
				"ChartIFMs",
				"",
				"Chart IFMs",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// ChartSweeps is another Boolean chart switch.
			LoadEntity("Debug",
				"ChartSweeps",
				"",
				"Chart Sweeps",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// ChartAutoVlo is a Boolean switch described in terms of the Ref. Arm Auto-VLO.
			LoadEntity("Debug",
				"ChartAutoVlo",
				"",
				"Chart Ref. Arm Auto-VLO Up and Dn",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// QualityIsMeanPower is a Boolean whose description ties it to the Ref. Arm Auto-VLO.
			LoadEntity("Debug",
				"QualityIsMeanPower",
				"",
				"for Ref. Arm Auto-VLO",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// PercentFftBinsToDisplay is an Int32. Its description, like the one above, refers to
			// the Ref. Arm Auto-VLO.
			LoadEntity("Debug",
				"PercentFftBinsToDisplay",
				"",
				"(for Ref. Arm Auto-VLO",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// LogUpdatePeriod is an Int32 in milliseconds, like ChartUpdatePeriod.
			LoadEntity("Debug",
				"LogUpdatePeriod",
				"",
				"Log update period (msec)",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// The Log entries from here on are all Boolean switches.
			LoadEntity("Debug",
				"LogLinearity",
				"",
				"Log linearity values",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// LogEnvironment is another Boolean log switch.
			LoadEntity("Debug",
				"LogEnvironment",
				"",
				"Log environmental values",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// LogRefArmMeasFreq is a Boolean log switch for the reference arm frequency.
			LoadEntity("Debug",
				"LogRefArmMeasFreq",
				"",
				"Log Reference Arm Measured Frequency",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// LogUpSweeps and LogDnSweeps are separate Boolean switches for the two sweep
			// directions.
			LoadEntity("Debug",
				"LogUpSweeps",
				"",
				"Log up sweeps",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// LogDnSweeps matches LogUpSweeps in type and arguments.
			LoadEntity("Debug",
				"LogDnSweeps",
				"",
				"Log down sweeps",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// RefArmMeasFreqOffset is typed Double, the only Double in the Debug section.
			LoadEntity("Debug",
				"RefArmMeasFreqOffset",
				"",
				"Reference Arm Frequency Offset",
				true,
				typeof(System.Double),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// LogDspTaskComm is the last entry registered by LoadWaveform.
			LoadEntity("Debug",
				"LogDspTaskComm",
				"",
				"Log communication with dsp task",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

		}

		/// <summary>
		/// Registers the DDC parameter schema: four top-level entries, two Control_Registers header
		/// entries, 28 register entries, one FIR count and 128 coefficient entries, 163 in all.
		/// </summary>
		private void LoadWaveformDdcParms()
		{
			// CfgName uses the same quoted-literal form as the other kinds.
			LoadEntity("",
				"CfgName",
				"\"DdcParms\"",
				"Configuration Type",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// Decimation is an Int32 with no default value.
			LoadEntity("",
				"Decimation",
				"",
				"Decimation factor",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// Sample_Freq is a Double in MHz.
			LoadEntity("",
				"Sample_Freq",
				"",
				"Sampling frequency (MHz)",
				true,
				typeof(System.Double),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// Cutoff_Freq is a Double in MHz, described as the filter width.
			LoadEntity("",
				"Cutoff_Freq",
				"",
				"Filter Width (MHz)",
				true,
				typeof(System.Double),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// Control_regs is an Int32 count with no default value. The loop below registers 28
			// register keys no matter what this count holds.
			LoadEntity("Control_Registers",
				"Control_regs",
				"",
				"Number of control regs to set",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// Order is kept as a String with no default, so the load order is held as text.
			LoadEntity("Control_Registers",
				"Order",
				"",
				"Order control registers are loaded",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// Runs i from 0 through 27, registering a fixed set of 28 register entries.
			for (int i = 0; i < 28; i++)
			{
				// The d2 format pads to two digits, so i = 5 gives "Register[05]" and i = 27 gives
				// "Register[27]". This keeps the names the same width and in sorted order.
				string LongKey = string.Format("Register[{0:d2}]", i);

				// Each register entry is a String with no default, under the same
				// Control_Registers section as the count above.
				LoadEntity("Control_Registers",
					LongKey,
					"",
					"DDC control word",
					true,
					typeof(System.String),
					CfgEntry.doubleType.Unknown,
					false,
					true, ConfigValueType.Standard);
			} 

			// FIR_coefficients is an Int32 count with no default value. The coefficient loop below
			// registers 128 taps regardless of this count.
			LoadEntity("FIR",
				"FIR_coefficients",
				"",
				"Number of coefficients to use",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// Runs i from 0 through 127, registering 128 coefficient entries.
			for (int i = 0; i < 128; i++)
			{
				// The d3 format pads to three digits, so i = 7 gives "Coefficient[007]" and i =
				// 127 gives "Coefficient[127]".
				string LongKey = string.Format("Coefficient[{0:d3}]", i);

				// Each tap is registered as a Double with no default value.
				LoadEntity("FIR",
					LongKey,
					"",
					"FIR tap",
					true,
					typeof(System.Double),
					CfgEntry.doubleType.Unknown,
					false,
					true, ConfigValueType.Standard);
			}

		}

		/// <summary>
		/// Registers the linearization schema, with a Linearization section followed by a Step
		/// Response section. This is the only method here that passes non-empty values for ordinary
		/// keys: 14 entries carry text defaults.
		/// </summary>
		private void LoadLinearization()
		{
			// CfgName uses the same quoted-literal form as the other kinds.
			LoadEntity("",
				"CfgName",
				"\"Linearization\"",
				"Configuration Type",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// ErrorCriterion is a Double in MHz.
			LoadEntity("Linearization",
				"ErrorCriterion",
				"",
				"Error Criterion (MHz)",
				true,
				typeof(System.Double),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// ErrorNorm is an Int32 with no default value.
			LoadEntity("Linearization",
				"ErrorNorm",
				"",
				"Error Norm",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// CurrentError is a Double in MHz, with the same unit as ErrorCriterion.
			LoadEntity("Linearization",
				"CurrentError",
				"",
				"Current Error (MHz)",
				true,
				typeof(System.Double),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// MaxAuxCycles is an Int32 count of extra inversion cycles.
			LoadEntity("Linearization",
				"MaxAuxCycles",
				"",
				"Maximum number of extra inversion cycles",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// InTolIterations is an Int32 count of in-tolerance iterations.
			LoadEntity("Linearization",
				"InTolIterations",
				"",
				"Number of in tolerance iterations",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// MaxIterations is an Int32 upper bound on iterations.
			LoadEntity("Linearization",
				"MaxIterations",
				"",
				"Maximum number of iterations",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);


			// LinValueThreshold is a Double, described in kHz while the error entries above are in
			// MHz.
			LoadEntity("Linearization",
				"LinValueThreshold",
				"",
				"Lin Deviation Threshold(kHz)",
				true,
				typeof(System.Double),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// This is the first entry with a default value. The value is passed as text regardless
			// of the declared type, and here the Boolean default is lower-case "false", while
			// later Boolean defaults use "True" and "False".
			LoadEntity("Linearization",
				"EnableBL",
				"false",
				"Enable Background Linearization",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// The four sweep trigger and length keys repeat those of the waveform kind's Waveform
			// Board section, but here they belong to the Linearization section.
			LoadEntity("Linearization",
				"UpSweepTrigger",
				"",
				"Up sweep trigger sample",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// UpSweepLength is an Int32 with no default value.
			LoadEntity("Linearization",
				"UpSweepLength",
				"",
				"Up sweep trigger length",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// DownSweepTrigger is an Int32 with no default value.
			LoadEntity("Linearization",
				"DownSweepTrigger",
				"",
				"own sweep trigger sample",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// DownSweepLength completes the four sweep entries of this section.
			LoadEntity("Linearization",
				"DownSweepLength",
				"",
				"Down sweep trigger length",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);


			// WaveformFilter is kept as a String with no default value.
			LoadEntity("Linearization",
				"WaveformFilter",
				"",
				"Waveform low-pass filter",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// PlotWaveform is a Boolean with no default value.
			LoadEntity("Linearization",
				"PlotWaveform",
				"",
				"Plot waveform",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);


			// NumStack is an Int32 count of sweeps per stack.
			LoadEntity("Linearization",
				"NumStack",
				"",
				"Number of sweeps per stack",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// PhaseLength is an Int32 with no default value.
			LoadEntity("Linearization",
				"PhaseLength",
				"",
				"Stacking phase estimation length",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// NumIFMAverage is an Int32 count of IFMs averaged.
			LoadEntity("Linearization",
				"NumIFMAverage",
				"",
				"Number of IFMs averaged",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// NumIFMFilter is an Int32 count of points in the box filter.
			LoadEntity("Linearization",
				"NumIFMFilter",
				"",
				"Number of points in IFM box filter",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// PlotIFM is a Boolean with no default value.
			LoadEntity("Linearization",
				"PlotIFM",
				"",
				"Plot IFM",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// The default "1" is integer text matching the Int32 type.
			LoadEntity("Linearization",
				"SmoothIterations",
				"1",
				"Number of iterations for smoothing",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// The Double default is written with four decimals as "1.0700", the same style as the
			// other Double defaults in this method.
			LoadEntity("Linearization",
				"TransitionFitBoundary",
				"1.0700",
				"Size of fitting bound",
				true,
				typeof(System.Double),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// The Boolean default is given as "True".
			LoadEntity("Linearization",
				"Taper",
				"True",
				"Taper Linearization region",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// LinearizationTaper defaults to "1.0000", written in the four-decimal style.
			LoadEntity("Linearization",
				"LinearizationTaper",
				"1.0000",
				"Minimum weight for linearization taper",
				true,
				typeof(System.Double),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// The Int32 default "25" is a count of samples.
			LoadEntity("Linearization",
				"TransitionTaperLength",
				"25",
				"Number of samples for taper to zero",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// TransitionWeight defaults to the Double text "0.1000".
			LoadEntity("Linearization",
				"TransitionWeight",
				"0.1000",
				"Weight for the smoothed transition replacement",
				true,
				typeof(System.Double),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// The mode defaults to "2". Which behavior each mode number selects is not recorded in
			// these arguments.
			LoadEntity("Linearization",
				"ErrTransitionMode",
				"2",
				"Mode for filling err transition",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// WriteDataFiles defaults to "False".
			LoadEntity("Linearization",
				"WriteDataFiles",
				"False",
				"Write Data Files from linearization process",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// PostCorrectionSmoothing defaults to "True".
			LoadEntity("Linearization",
				"PostCorrectionSmoothing",
				"True",
				"Smooth transitions after each correction",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);


			// The key is registered with its spelling exactly as written here. Any lookup of this
			// entry by name must use the same text.
			LoadEntity("Linearization",
				"PreLinearaiztionTransitionSmoothing",
				"False",
				"Smooth transitions before linearization",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// Per its description, the "50" default is a count of linearization iterations between
			// smoothing passes.
			LoadEntity("Linearization",
				"SmoothFrequency",
				"50",
				"Number of linearizations iterations between smoothing",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// Log defaults to "False".
			LoadEntity("Linearization",
				"Log",
				"False",
				"Write to the lin log file",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// The default "1.0000" is a fraction of the correction, so 1.0 applies it in full and
			// 0.5 would apply half.
			LoadEntity("Linearization",
				"UpdateWeight",
				"1.0000",
				"Fraction of linearization correction to use",
				true,
				typeof(System.Double),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);


			// The Step Response section defines a series of steps by start, height, length, stride
			// and count. All its values are empty.
			LoadEntity("Step Response",
				"StepStart",
				"",
				"First step starting position",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// StepHeight is the only Double in this section.
			LoadEntity("Step Response",
				"StepHeight",
				"",
				"Step height",
				true,
				typeof(System.Double),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// StepLength is an Int32 with no default value.
			LoadEntity("Step Response",
				"StepLength",
				"",
				"Step length",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// StepStride is an Int32 with no default value.
			LoadEntity("Step Response",
				"StepStride",
				"",
				"Step starting position stride",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// NumSteps is an Int32 count with no default value.
			LoadEntity("Step Response",
				"NumSteps",
				"",
				"Number of steps",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// PlotStep is a Boolean with no default value.
			LoadEntity("Step Response",
				"PlotStep",
				"",
				"Plot step response",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);

			// StepResponse is kept as a String and is the last entry this method registers.
			LoadEntity("Step Response",
				"StepResponse",
				"",
				"Step responser",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);
		}


		/// <summary>
		/// Registers the camera schema: five entries, all sharing CfgName's section string.
		/// </summary>
		private void LoadCamera()
		{
			// CfgName uses the same quoted-literal form as the other kinds.
			LoadEntity("",
				"CfgName",
				"\"camera\"",
				"Configuration Type",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// Enable is a Boolean with no default value.
			LoadEntity("",
				"Enable",
				"",
				"Enable camera",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// The serial port is stored as an Int32 number rather than as text.
			LoadEntity("",
				"PortNumber",
				"",
				"Serial port",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// RetryDelay is an Int32 in milliseconds.
			LoadEntity("",
				"RetryDelay",
				"",
				"Time between communication retry attempts (msec)",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// The camera model is an Int32 code. Its mapping lives only in the description text.
			LoadEntity("",
				"CameraModel",
				"",
				"0 - EVI401, 1 - FCBIX45A",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

		}

		/// <summary>
		/// Registers the DSP helper schema across the Scanner Parameters, Laser Parameters and
		/// Debug sections.
		/// </summary>
		private void LoadDsphelper()
		{
			// CfgName uses the same quoted-literal form as the other kinds.
			LoadEntity("",
				"CfgName",
				"\"dsphelper\"",
				"Configuration Type",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// Position and FocusLimits are Strings, so each is held as a single text value.
			LoadEntity("Scanner Parameters",
				"Position",
				"",
				"Last scanner position.",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// FocusLimits is a String with no default value.
			LoadEntity("Scanner Parameters",
				"FocusLimits",
				"",
				"Last focus limits.",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// RedFocus is a Boolean with no default value.
			LoadEntity("Laser Parameters",
				"RedFocus",
				"",
				"Enable switching from IR to infiber red laser",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// LaserFocus is typed Int32, unlike the String scanner entries above.
			LoadEntity("Laser Parameters",
				"LaserFocus",
				"",
				"Last laser focus.",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// FocusDelay is a Boolean with no default value.
			LoadEntity("Debug",
				"FocusDelay",
				"",
				"Enable delay after laser focus switch",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

		}

		/// <summary>
		/// Registers the network server schema: the CfgName entry plus three entries in two
		/// sections.
		/// </summary>
		private void LoadNetserver()
		{
			// CfgName uses the same quoted-literal form as the other kinds.
			LoadEntity("",
				"CfgName",
				"\"netserver\"",
				"Configuration Type",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// The key Type appears twice in this method, once here and once under Scanner
			// Information, with different code lists in their descriptions. Only the section
			// string separates the two entries.
			LoadEntity("Host Information",
				"Type",
				"",
				"CLR100b = 4, MV200 = 8, MV250 = 16, MV300 = 32",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);


			// This second Type is also an Int32 code. Its description lists values starting at 0.
			LoadEntity("Scanner Information",
				"Type",
				"",
				"MV200=0,MV200_60M=1,MV250=2",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// MceRev is a whole-number Int32 revision, unlike the Double Revision entry in the
			// waveform kind.
			LoadEntity("Scanner Information",
				"MceRev",
				"",
				"Revision of the MCE code",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

		}

		/// <summary>
		/// Registers the red laser schema across the Hardware, Infiber Laser, Collimated Laser and
		/// Diagnostics sections.
		/// </summary>
		private void LoadRedLaser()
		{
			// CfgName uses the same quoted-literal form as the other kinds.
			LoadEntity("",
				"CfgName",
				"\"redlaser\"",
				"Configuration Type",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// Both I/O port entries in the Hardware section are typed String.
			LoadEntity("Hardware",
				"ControlPort",
				"",
				"I/O port for control word",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// InfiberLaserPort is a String with no default value.
			LoadEntity("Hardware",
				"InfiberLaserPort",
				"",
				"I/O port for infiber red laser",
				true,
				typeof(System.String),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// Enabled is a Boolean with no default value.
			LoadEntity("Hardware",
				"Enabled",
				"",
				"Enable collimated/infiber red laser",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// Intensity is an Int32. The Min and Max entries that follow are separate Int32
			// values, and no bound between them is set by these calls.
			LoadEntity("Infiber Laser",
				"Intensity",
				"",
				"Current laser intensity",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// MinIntensity is an Int32 with no default value.
			LoadEntity("Infiber Laser",
				"MinIntensity",
				"",
				"Minimum laser intensity",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// MaxIntensity is an Int32 with no default value.
			LoadEntity("Infiber Laser",
				"MaxIntensity",
				"",
				"Maximum laser intensity",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// Mode is an Int32 whose two values are listed only in the description string. That
			// string contains a tab escape.
			LoadEntity("Collimated Laser",
				"Mode",
				"",
				"REDLASER_OFF\t= 0, REDLASER_ON = 1",
				true,
				typeof(System.Int32),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);

			// Installed is a Boolean with no default value.
			LoadEntity("Collimated Laser",
				"Installed",
				"",
				"Collimated red laser installed on system",
				true,
				typeof(System.Boolean),
				CfgEntry.doubleType.Unknown,
				false,
				true,
				ConfigValueType.Standard);


			// This repeats the waveform kind's Diagnostics/Status entry exactly, including the
			// UInt32 type, within this separate kind.
			LoadEntity("Diagnostics",
				"Status",
				"",
				"Status (read only)",
				true,
				typeof(System.UInt32),
				CfgEntry.doubleType.Unknown,
				false,
				true, ConfigValueType.Standard);
		}

	}



}
