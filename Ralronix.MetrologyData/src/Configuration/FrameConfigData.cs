/*
 * Holds a frame's setup by forwarding every property to an inner IFrameSetupData, which is a new
 * FrameData unless the public field is given another object. It also turns a bracketed text list
 * of named locations and rotations into a dictionary of Position3D values. The class keeps no
 * frame values of its own, so whatever object sits in _FrameConfig is the object that all reads
 * and writes reach.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Xml.Serialization;

using Ralronix.Core.Configuration;
using Ralronix.Core.Math;
using Ralronix.MetrologyData.SetupData;
using System.ComponentModel;

#endregion Using Directives

namespace Ralronix.MetrologyData.Configuration
{
    public class FrameConfigData : ConfigurationContainer, IFrameSetupData
    {

        #region Public Properties

        /// <summary>
        /// Replacing this field redirects every property below to the new object. Setting it to
        /// null makes every property get and set throw NullReferenceException.
        /// </summary>
        public IFrameSetupData _FrameConfig = new FrameData();

        public string Name
        {
            get { return _FrameConfig.Name; }
            set { _FrameConfig.Name = value; }
        }

        public bool Enabled
        {
            get { return _FrameConfig.Enabled; }
            set { _FrameConfig.Enabled = value; }
        }

        public string FrameDescriptionID
        {
            get { return _FrameConfig.FrameDescriptionID; }
            set { _FrameConfig.FrameDescriptionID = value; }
        }

        public bool RapidUpdate
        {
            get { return _FrameConfig.RapidUpdate; }
            set { _FrameConfig.RapidUpdate = value; }
        }

        public string Description
        {
            get { return _FrameConfig.Description; }
            set { _FrameConfig.Description = value; }
        }

        public FrameType Type
        {
            get { return _FrameConfig.Type; }
            set { _FrameConfig.Type = value; }
        }

        public Coord3D Translation
        {
            get { return _FrameConfig.Translation; }
            set { _FrameConfig.Translation = value; }
        }

        public Coord3D Rotation
        {
            get { return _FrameConfig.Rotation; }
            set { _FrameConfig.Rotation = value; }
        }

        public bool ValidReferencePoint
        {
            get { return _FrameConfig.ValidReferencePoint; }
            set { _FrameConfig.ValidReferencePoint = value; }
        }

        public Coord3D ReferencePosition
        {
            get { return _FrameConfig.ReferencePosition; }
            set { _FrameConfig.ReferencePosition = value; }
        }

        public Dictionary<string, Position3D> DetectorPositions
        {
            get { return _FrameConfig.DetectorPositions; }
            set { _FrameConfig.DetectorPositions = value; }
        }

        public bool UserPointFits
        {
            get { return _FrameConfig.UserPointFits; }
            set { _FrameConfig.UserPointFits = value; }
        }

        public List<double> PointFits
        {
            get { return _FrameConfig.PointFits; }
            set { _FrameConfig.PointFits = value; }
        }

        public Coord3D TipPoint
        {
            get { return _FrameConfig.TipPoint; }
            set { _FrameConfig.TipPoint = value; }
        }

        public bool ValidTipPoint
        {
            get { return _FrameConfig.ValidTipPoint; }
            set { _FrameConfig.ValidTipPoint = value; }
        }

        public int WidePulseRejectLimit
        {
            get { return _FrameConfig.WidePulseRejectLimit; }
            set { _FrameConfig.WidePulseRejectLimit = value; }
        }

        public int NarrowPulseRejectLimit
        {
            get { return _FrameConfig.NarrowPulseRejectLimit; }
            set { _FrameConfig.NarrowPulseRejectLimit = value; }
        }

        public ushort LaserMT
        {
            get { return _FrameConfig.LaserMT; }
            set { _FrameConfig.LaserMT = value; }
        }

        public ushort StrobMT
        {
            get { return _FrameConfig.StrobMT; }
            set { _FrameConfig.StrobMT = value; }
        }

        public double RapidUpdateRate
        {
            get { return _FrameConfig.RapidUpdateRate; }
            set { _FrameConfig.RapidUpdateRate = value; }
        }

        public int OutlierCount
        {
            get { return _FrameConfig.OutlierCount; }
            set { _FrameConfig.OutlierCount = value; }
        }

        public bool ShowTimingMonitor
        {
            get { return _FrameConfig.ShowTimingMonitor; }
            set { _FrameConfig.ShowTimingMonitor = value; }
        }

        public bool HighAccuracy
        {
            get { return _FrameConfig.HighAccuracy; }
            set { _FrameConfig.HighAccuracy = value; }
        }

        public List<NamedCoord3D> FrameTargets
        {
            get { return _FrameConfig.FrameTargets; }
            set { _FrameConfig.FrameTargets = value; }
        }

        #endregion Public Properties

        #region Public static methods

        /// <summary>
        /// Parses text of the form "[name, Location (x, y, z), Rotation (pitch, roll, yaw)]" into
        /// named positions. The brackets, the "Location (" and "Rotation (" markers and "@@" are
        /// removed, then the text is split on commas, dropping items that hold only spaces. Each
        /// record takes seven items: a name followed by six numbers. The type parameters are not used.
        /// </summary>
        public static Dictionary<string, Position3D> ParseArray<TKey, TValue>(string input)
        {
            Dictionary<string, Position3D> rt = new Dictionary<string, Position3D>();
            // A null input throws NullReferenceException here. An empty input leaves no items, so
            // an empty dictionary is returned.
            input = input.Replace("[", "");
            input = input.Replace("]", "");
            input = input.Replace("Location (", "");
            input = input.Replace("Rotation (", "");
            // Each ")" becomes a separator, so the last location number and the first rotation
            // number end up in separate items. "[A, Location (1, 2, 3), Rotation (4, 5, 6)]"
            // becomes "A, 1, 2, 3, , 4, 5, 6, ", which yields the items "A", " 1", " 2", " 3", "
            // 4", " 5", " 6" once blank items are dropped.
            input = input.Replace(")", ", ");
            input = input.Replace("@@", "");
            // Items keep their leading spaces. Double.Parse accepts leading white space by
            // default, and names are trimmed when added.
            string[] items = Array.FindAll(input.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries), s => s.Trim().Length > 0);
            // The step "i = i + 6, i++" moves seven items per record. The condition requires all
            // seven items of a record to be present, so a trailing partial record is ignored. With
            // 14 items, records start at 0 and 7, and the loop stops at i = 14.
            for (int i = 0; i + 6 < items.GetLength(0); i = i + 6, i++)
            {
                // Items i+1 to i+6 are read in order as x, y, z, pitch, roll and yaw.
                double x = 0.0;
                // An unparsable value becomes 0.0 instead of failing the whole parse.
                try
                {
                    x = Double.Parse(items[i + 1], CultureInfo.InvariantCulture);
                }
                catch { }
                double y = 0.0;
                try
                {
                    y = Double.Parse(items[i + 2], CultureInfo.InvariantCulture);
                }
                catch { }
                double z = 0.0;
                try
                {
                    z = Double.Parse(items[i + 3], CultureInfo.InvariantCulture);
                }
                catch { }
                double pitch = 0.0;
                try
                {
                    pitch = Double.Parse(items[i + 4], CultureInfo.InvariantCulture);
                }
                catch { }
                double roll = 0.0;
                try
                {
                    roll = Double.Parse(items[i + 5], CultureInfo.InvariantCulture);
                }
                catch { }
                double yaw = 0.0;
                try
                {
                    yaw = Double.Parse(items[i + 6], CultureInfo.InvariantCulture);
                }
                catch { }
                Position3D point = new Position3D(x, y, z, pitch, roll, yaw);
                // The trimmed first item of the record is the key. A repeated name throws
                // ArgumentException from Add, and the whole parse then fails.
                rt.Add(items[i].Trim(), point);
            }
            return rt;
        }
        #endregion Public static methods
    }
}
