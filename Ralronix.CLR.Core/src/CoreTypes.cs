using System;

namespace Ralronix.CLR.Core
{
    /// <summary>
    /// Kind of a configuration object; CfgGeneric picks its template by it and the scanner's
    /// configuration transaction carries it.
    /// </summary>
    public enum ConfigType
    {
        CFG_UNKNOWN = 0,
        CFG_TRIHEDRAL_110,
        CFG_MINUS_90_EL_MIRROR,
        CFG_REFERENCE_ARM,
        CFG_TARGET_SURFACE,
        CFG_SURFACE_OTHER_LO,
        CFG_SURFACE_PATCH,
        CFG_SURFACE_VECTOR_INTERSECTION,
        CFG_FIND_EDGE,
        CFG_SURFACE_STARE,
        CFG_SURFACE_ENHANCED,
        CFG_HOLE,
        CFG_SPIRAL,
        CFG_SURFACE_FIND_FOCUS,
        CFG_SECTION_CUT,
        CFG_SCANLINES,
        CFG_TARGET_TOOLINGBALL,
        CFG_TB_FIND_FOCUS,
        CFG_TARGET_RETROREFLECTOR,
        CFG_TARGET_METROLOGY,
        CFG_TARGET_PSEUDOVISION,
        CFG_EDGE_SEARCH,
        CFG_WSCAN,
        CFG_TAPE,
        CFG_TRACK,
        CFG_FAST_METROLOGY,
        CFG_PLANE_VECTOR_INTERSECTION,
        CFG_DSPPARMS,
        CFG_SCANPARMS,
        CFG_DDCPARMS,
        CFG_COMPENSATION,
        CFG_WAVEFORM,
        CFG_WAVEFORM_DDC,
        CFG_LINEARIZATION,
        CFG_CAMERA,
        CFG_CAMERACAL,
        CFG_DSPHELPER,
        CFG_NETSERVER,
        CFG_REDLASER_TASK,
        CFG_ENVIRONMENT,
        CFG_ENVDIAGNOSTICS,
        CFG_SUPERVISOR,
        CFG_GAP
    }

    /// <summary>
    /// Kind of target a measurement is taken on. CAL drive files store it as a number, so the
    /// values are fixed; a shiny tooling ball is type 48 (a back-face one is written as 200).
    /// </summary>
    public enum TargetType
    {
        TGT_TOOLINGBALL = 0,
        TGT_TRIHEDRAL = 1,
        TGT_MIRROR = 2,
        TGT_REF_ARM = 3,
        TGT_SURFACE = 4,
        TGT_CONTINUOUS_SURFACE = 5,
        TGT_SV_INTERSECTION = 6,
        TGT_USER = 7,
        TGT_SPIRAL_SCAN = 8,
        TGT_STARE = 9,
        TGT_PATTERN_METROLOGY = 10,
        TGT_EDGELOC = 11,
        TGT_FIT_TO_DATA = 12,
        TGT_HOLE = 13,
        TGT_PVI = 14,
        TGT_PVI_CONT = 15,
        TGT_TRIHEDRAL_110 = 16,
        TGT_TOOLING_BALL_SHINY = 48
    }

    /// <summary>
    /// The scanner's two lasers; each has its own focus.
    /// </summary>
    public enum LaserType
    {
        IR = 0,
        Red = 1
    }

    /// <summary>
    /// What changed in DisplayFormat; passed with its change event.
    /// </summary>
    public enum DisplayFormatChangedAction
    {
        LinearConversionChanged,
        AngularConversionChanged,
        TemperatureUnitsChanged,
        PressureConversionChanged,
        LinearPrecisionChanged,
        AngularPrecisionChanged,
        VectorPrecisionChanged,
        TemperaturePrecisionChanged,
        PressurePrecisionChanged,
        CustomLinear
    }

    public enum LinearUnits { Meters, Centimeters, Millimeters, Microns, Feet, Inches, Yards, Custom }

    public enum AngularUnits { Radians, Degrees, ArcSeconds, Microradians, Custom }

    public enum PressureUnits { MmHg, InHg, Mbar, Pa, Custom }

    public enum TemperatureUnits { Celsius, Fahrenheit, Kelvin }

    /// <summary>
    /// A message that packs itself into bytes; BytePacker.PackMsg writes what ToBytes returns.
    /// </summary>
    public interface IBinaryMsg
    {
        byte[] ToBytes();
    }
}
