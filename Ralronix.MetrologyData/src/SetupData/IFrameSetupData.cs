using System;
using System.Collections.Generic;
using Ralronix.Core.Math;

namespace Ralronix.MetrologyData.SetupData
{
	/// <summary>
	/// Specifies the frame type.
	/// </summary>
	public enum FrameType
	{
		/// <summary>
		/// Normal frame type
		/// </summary>
		NormalFrame,
		/// <summary>
		/// Frame is called a MetrologyFrame, or ReferenceFrame, if it's used as a reference point.
		/// </summary>
		MetrologyFrame,
		/// <summary>
		/// Frame is a ScaleBar.
		/// </summary>
		ScaleBar,
		/// <summary>
		/// Frame is a VectorBar.
		/// </summary>
		VectorBar,
		/// <summary>
		/// Frame's type is not defined yet.
		/// </summary>
		Unknown
	};

	/// <summary>
	/// Describes common set of required data.
	/// </summary>
	public interface IFrameSetupData
	{
		/// <summary>
		/// Enables frame in triangulation engine.
		/// </summary>
		bool RapidUpdate { get; set; }

		/// <summary>
		/// frame name
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// free-format text
		/// </summary>
		string Description { get; set; }

		/// <summary>
		/// frame type
		/// </summary>
		FrameType Type { get; set; }

		/// <summary>
		///  Provides global frame translations.
		/// </summary>
		Coord3D Translation { get; set; }

		/// <summary>
		/// Rotation around x,y,z axis in degrees.
		/// </summary>
		Coord3D Rotation { get; set; }

		/// <summary>
		/// True if frame has associated reference point that we can to measure.
		/// </summary>
		bool ValidReferencePoint { get; set; }

		/// <summary>
		///  Frame distance from nominal CMM to detector.
		/// </summary>
		Coord3D ReferencePosition { get; set; }

		/// <summary>
		/// Controls frame-detector geometry.  A frame's detector constellation can be
		/// altered uniquely for each frame.
		/// </summary>
		Dictionary<string, Position3D> DetectorPositions { get; set; }

		/// <summary>
		/// True if user did point fits to define the tip point.
		/// </summary>
		bool UserPointFits { get; set; }

		/// <summary>
		/// If UserPointFits is true this is an array of residlauls from the point fit.
		/// </summary>
		List<double> PointFits { get; set; }

		/// <summary>
		///  Actual point used to define our frame's reference point.  This allows us to can to any part of the
		/// frame.  This can be approximate or should be defined by point fitting.
		/// </summary>
		Coord3D TipPoint { get; set; }

		/// <summary>
		/// True if the ValidReferencePoint and TipPoint are valid for triangulation.
		/// </summary>
		bool ValidTipPoint { get; set; }

		/// <summary>
		/// Unique identifier sent to frame agent.
		/// </summary>
		string FrameDescriptionID { get; set; }

		/// <summary>
		/// True if frame is used on metrology setup or enabled.
		/// </summary>
		bool Enabled { get; set; }

		/// <summary>
		/// Pulse reject window for large pulse width lasers.  This is rarely used.
		/// </summary>
		int WidePulseRejectLimit { get; set; }

		/// <summary>
		/// Pulse reject window for small pulse width lasers.  This is rarely used.
		/// </summary>
		int NarrowPulseRejectLimit { get; set; }

		/// <summary>
		/// Master tick laser counter.
		/// </summary>
		ushort LaserMT { get; set; }

		/// <summary>
		/// Matster tick strobe.
		/// </summary>
		ushort StrobMT { get; set; }

		/// <summary>
		/// Rate we expect to update this frame.
		/// </summary>
		double RapidUpdateRate { get; set; }

		/// <summary>
		/// Defines how many detectors we can have a non-zero average registration residual and still
		/// give us a valid frame sample.
		/// </summary>
		int OutlierCount { get; set; }

		/// <summary>
		/// When true then electronics measurement time and PC time are compared to so that we can
		/// diagnose time synchronization issues or develop algorithms that compensate for lost measurements.
		/// </summary>
		bool ShowTimingMonitor { get; set; }

		/// <summary>
		/// When true this frame is used to make more accurate transmitter calculations (higher resolution of laser gain).
		/// </summary>
		bool HighAccuracy { get; set; }

        /// <summary>
        /// Used by synchronize frames to other frames.
        /// </summary>
        List<NamedCoord3D> FrameTargets { get; set; }
	}
}
