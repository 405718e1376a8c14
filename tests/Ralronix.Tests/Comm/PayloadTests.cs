/*
 * Round-trip tests for the transaction framing. Each payload is packed with ToBytes and read back
 * with FromBytes. The read transaction must keep the payload class, code, TransID and Success
 * flag, and must pack again to the same bytes. AllPayloads builds one transaction per payload
 * shape through T, which stamps fixed header values that the assertions then check. A second test
 * checks that FromBytes picks the payload class from the code, and for measurements from the
 * target type, rather than from the class the sender packed.
 */
using System;
using System.Collections.Generic;
using Ralronix.CLR.Comm;
using Ralronix.CLR.Core;
using Ralronix.CLR.MathLibCS;
using Xunit;

namespace Ralronix.Tests.Comm
{
    public class PayloadTests
    {
        /// <summary>
        /// T wraps the payload in the generic ClrTransaction&lt;TP&gt; and returns it as the base
        /// class, so every payload shape can come from one sequence. TransID 7 and Success false
        /// are fixed here so EveryPayloadPacksAndReadsBackEqual can compare the read header against
        /// known values.
        /// </summary>
        private static ClrTransaction T<TP>(ClrCode code, TP payload) where TP : Txn, new()
        {
            return new ClrTransaction<TP>(code, payload) { TransID = 7, Success = false };
        }

        /// <summary>
        /// Several codes appear more than once with different payload classes: MEASCMD five times
        /// and SETFOCUS twice. This exercises the reader's choice of class per target type and per
        /// payload, not just per code.
        /// </summary>
        private static IEnumerable<ClrTransaction> AllPayloads()
        {
            // a and b are reused as pattern points, tape ends, section-cut plane and scan ends,
            // and scan samples.
            AzElRange a = new AzElRange(0.1, -0.2, 3.5), b = new AzElRange(0.3, 0.4, 4.5);
            TxnClrPosition pos = new TxnClrPosition { Speed = 0.5, Wrap = true, Compensation = Compensation.COMP_AIR, InhibitLens = true, IsHomed = true };
            // Set takes range, azimuth and elevation in that order, as SessionTests reads them
            // back as Range, Az and El.
            pos.Set(2.5, 0.1, 0.2);
            pos.SetTol(0.00001, 0.5);
            yield return T(ClrCode.CLR_TD_POSCMD, pos);
            yield return T(ClrCode.CLR_TD_GETVERSION, new TxnVersion(3, 2, 1, TxnVersion.VersionType.Beta));
            // SETFOCUS also carries TxnClrFocusStage further down. This one must still read back
            // as TxnError, so the error payload cannot simply follow the code.
            yield return T(ClrCode.CLR_TD_SETFOCUS, new TxnError(ClrError.CLR_E_INVALID_PARAMETER, "bad focus"));
            // TxnUnknown is the only payload exempt from the frame-longer-than-header check in the
            // test.
            yield return T(ClrCode.CLR_TD_HOMESCANNER, new TxnUnknown());
            yield return T(ClrCode.CLR_TD_STOP, new TxnStop { StopTID = 42 });
            // Mirror and trihedral measurements share MEASCMD, and only their TargetType tells the
            // reader which class to build.
            yield return T(ClrCode.CLR_TD_MEASCMD, new TxnClrMeasure { TargetType = TargetType.TGT_MIRROR, Compensation = Compensation.COMP_MET_FIX, Radius = 0.01, Range1 = 1, Az1 = 2, El1 = 3, Range2 = 4, Az2 = 5, El2 = 6, Quality = 71.5 });
            yield return T(ClrCode.CLR_TD_MEASCMD, new TxnClrMeasureTrihedral { TargetType = TargetType.TGT_TRIHEDRAL, Az = 0.1, El = 0.2, Range = 3, Alpha = 0.4, Beta = 0.5, Gamma = 0.6, Quality = 70 });
            // The spiral-scan target type must lead the reader to this exact pairing of
            // input-parameter and aux-data types, or the class check fails.
            TxnClrMeasure<MeasureInputParmsScanlines, MeasureSpiralData> spiral = new TxnClrMeasure<MeasureInputParmsScanlines, MeasureSpiralData> { TargetType = TargetType.TGT_SPIRAL_SCAN };
            spiral.InputParms.Stacking = 8; spiral.InputParms.TgtType = 1;
            spiral.AuxData.LineSpacing = 0.002f; spiral.AuxData.PointSpacing = 0.001f; spiral.AuxData.RadialOffset = 0.0005f; spiral.AuxData.StartAngle = 0.3f; spiral.AuxData.TermRadius = 0.02f; spiral.AuxData.IsScan = true;
            yield return T(ClrCode.CLR_TD_MEASCMD, spiral);
            TxnClrMeasure<MeasureInputParmsPatternMetrology, MeasureAuxUserPatternMetrologyData> pm = new TxnClrMeasure<MeasureInputParmsPatternMetrology, MeasureAuxUserPatternMetrologyData> { TargetType = TargetType.TGT_PATTERN_METROLOGY };
            // Points gives this payload a variable-length array of two coordinates.
            pm.InputParms.Stacking = 4; pm.InputParms.PointsPerSegment = 5; pm.InputParms.ShortSegmentLength = 0.01; pm.AuxData.Points = new[] { a, b };
            yield return T(ClrCode.CLR_TD_MEASCMD, pm);
            TxnClrMeasure<MeasureInputParmsUser, MeasureAuxRetroReflectorData> retro = new TxnClrMeasure<MeasureInputParmsUser, MeasureAuxRetroReflectorData> { TargetType = TargetType.TGT_USER, Radius = 0.0127 };
            retro.InputParms.Tolerance = 0.001; retro.InputParms.SearchRadius = 0.02; retro.InputParms.Stacking = 2; retro.InputParms.MaxIter = 9; retro.AuxData.IsSpherical = true;
            yield return T(ClrCode.CLR_TD_MEASCMD, retro);
            // A continuous PVI target under the PVI code keeps its generic class. The hole target
            // in the second test, sent under the same code, does not.
            TxnClrMeasure<MeasureInputParmsTape, MeasureAuxTapeData> tape = new TxnClrMeasure<MeasureInputParmsTape, MeasureAuxTapeData> { TargetType = TargetType.TGT_PVI_CONT };
            tape.InputParms.Tolerance = 1; tape.InputParms.TapeWidth = 2; tape.InputParms.TapeThickness = 3; tape.InputParms.MaxSpacing = 4; tape.InputParms.MinSpacing = 5; tape.InputParms.MaxChordHeight = 6; tape.InputParms.Stacking = 7;
            tape.AuxData.Start = a; tape.AuxData.End = b;
            yield return T(ClrCode.CLR_TD_PVI, tape);
            yield return T(ClrCode.CLR_TD_SECTCUT, new TxnClrSectionCut { PlaneNormal = a, PlanePoint = b, ScanStart = a, ScanEnd = b, QualityThreshold = 55, Spare1 = 1, MoveIncrementDist = 0.002f, ChordHeightLimit = 0.001f, MaxContigLowQual = 3, MaxPointsToMeasure = 99, Compensation = Compensation.COMP_AIR });
            yield return T(ClrCode.CLR_TD_DATACOLLECT, new TxnClrScan { ScanType = ScanDataModel.SDM_RAW });
            // Scan and stare data are arrays of samples, one and two entries here.
            yield return T(ClrCode.CLR_TD_SCANDATANOTIFY, new TxnClrScanData { ScanData = new[] { new AzElRangeVectorQuality(a, b, 66.5) } });
            yield return T(ClrCode.CLR_TD_STARESCANDATA, new TxnClrStareScanData { ScanData = new[] { new AzElRangeQuality(a, 61.0), new AzElRangeQuality(b, 62.0) } });
            yield return T(ClrCode.CLR_TD_CHART, new TxnClrChart { Title = "IR Power (P-U)", XLabel = "2 kHz (0.25 m)", YLabel = "dB", X = new[] { 0f, 2f }, Y = new[] { -90f, -20f }, YMin = -90, YMax = -20, AutoScale = true, ChartType = ChartType.ScatterWithLines });
            yield return T(ClrCode.CLR_TD_SETSIGPROC, new TxnClrSigProc { Set = true, Stacking = 32 });
            yield return T(ClrCode.CLR_TD_SETFOCUS, new TxnClrFocusStage { LaserType = LaserType.Red, CurrentFocus = 2500, UseRange = true });
            yield return T(ClrCode.CLR_TD_SETFOCUSLMTS, new TxnClrFocusLimits { MinLimit = 0.7, MaxLimit = 30 });
            yield return T(ClrCode.CLR_TD_SETCAMFOCUS, new TxnClrCameraFocus { CameraFocus = 1.5 });
            yield return T(ClrCode.CLR_TD_SETCAMZOOM, new TxnClrCameraZoom { CameraZoom = 2.5 });
            yield return T(ClrCode.CLR_TD_SETCAMZOOMFACTOR, new TxnClrCameraZoomFactor { CameraZoomFactor = 3.5 });
            yield return T(ClrCode.CLR_TD_CAMAUTOFOCUS, new TxnClrCameraAutoFocus { AutoFocusEnabled = true });
            CfgGeneric cfg = new CfgGeneric(ConfigType.CFG_CAMERA, 5, 1, 6);
            cfg.FromString("");
            // The configuration payload nests the CfgGeneric built above, with the same ConfigType
            // in both places.
            yield return T(ClrCode.CLR_TD_SETSCANNERCFG, new TxnClrConfiguration { Type = ConfigType.CFG_CAMERA, File = true, ConfigData = cfg });
            yield return T(ClrCode.CLR_TD_GETCFGIDS, new TxnConfigIds { Ids = new[] { ConfigType.CFG_CAMERA, ConfigType.CFG_DDCPARMS } });
            yield return T(ClrCode.CLR_TD_SETREDLASERINT, new TxnLaserIntensity { Intensity = 77 });
            yield return T(ClrCode.CLR_TD_ENABLEREDLASERFOCUS, new TxnClrEnableRedLaserFocus { Enable = true });
            yield return T(ClrCode.CLR_TD_SETAMPLIFIER, new TxnClrSetAmp { Axis = AxisType.Elevation, MotorEnabled = true });
            yield return T(ClrCode.CLR_TD_ENVIRONMENT, new TxnClrEnvironment { TemperatureHead = 24.5, TemperatureAir = 21, Pressure = 1000, Humidity = 40 });
            yield return T(ClrCode.CLR_TD_GETEXTERNALPROBES, new TxnClrExtProbes { Temperatures = new[] { 20.1, 20.2 } });
            yield return T(ClrCode.CLR_TD_GETSCANNERINFO, new TxnClrScannerInfo { SerialNumber = "SN-1", HostType = HostType.Clr300 });
            yield return T(ClrCode.CLR_TD_LINEARIZEDATA, new TxnClrLinearization { Step = 2, Steps = 5 });
            yield return T(ClrCode.CLR_TD_QUERYLINEARIZATION, new TxnClrQueryLinearization { State = TxnClrQueryLinearization.LinState.Running });
            // SelfTestConstants is a nested object, set with six distinct values.
            yield return T(ClrCode.CLR_TD_SELFTEST, new TxnClrSelfTest { Constants = new SelfTestConstants { OffsetStdDevThreshold = 1, MeanQualityThreshold = 2, RefArmQualityThreshold = 3, OffsetDeltaThreshold = 4, RefArmNominal = 5, MirrorOffset = 6 } });
        }

        [Fact]
        public void EveryPayloadPacksAndReadsBackEqual()
        {
            // The iterator builds fresh objects on each pass, so no payload is shared between
            // transactions.
            foreach (ClrTransaction sent in AllPayloads())
            {
                byte[] frame = sent.ToBytes();
                ClrTransaction read = ClrTransaction.FromBytes(frame);
                string what = sent.Payload.GetType().Name;
                // The code picks the payload class, and for measurements the target type does.
                Assert.True(sent.Payload.GetType() == read.Payload.GetType(), what + " read as " + read.Payload.GetType().Name);
                Assert.Equal(sent.ClrCode, read.ClrCode);
                Assert.Equal(7, read.TransID);
                Assert.False(read.Success);
                // Every payload except TxnUnknown must add bytes beyond c_nHeaderSize.
                Assert.True(frame.Length > ClrTransaction.c_nHeaderSize || sent.Payload is TxnUnknown, what);
                // Packing the read transaction again must give a byte-identical frame. This
                // catches any field lost or altered in reading without per-class assertions.
                Assert.Equal(frame, read.ToBytes());
            }
        }

        [Fact]
        public void RequestsWithoutDataReadAsTheReplyClassOfTheirCode()
        {
            // The controller sends GETCAMFOCUS and ENVIRONMENT as TxnUnknown; both ends read them
            // under the payload class of the code, with the defaults.
            ClrTransaction read = ClrTransaction.FromBytes(new ClrTransaction<TxnUnknown>(ClrCode.CLR_TD_GETCAMFOCUS).ToBytes());
            // The request carried no data, yet FromBytes builds the reply class for GETCAMFOCUS.
            Assert.IsType<ClrTransaction<TxnClrCameraFocus>>(read);
            Assert.IsType<ClrTransaction<TxnClrEnvironment>>(ClrTransaction.FromBytes(new ClrTransaction<TxnUnknown>(ClrCode.CLR_TD_ENVIRONMENT).ToBytes()));
            // A trihedral is requested as a plain measurement and read under the trihedral class.
            ClrTransaction tri = ClrTransaction.FromBytes(new ClrTransaction<TxnClrMeasure>(ClrCode.CLR_TD_MEASCMD, new TxnClrMeasure { TargetType = TargetType.TGT_TRIHEDRAL }).ToBytes());
            // The sender packed TxnClrMeasure, but the TGT_TRIHEDRAL target makes the reader build
            // TxnClrMeasureTrihedral.
            Assert.IsType<ClrTransaction<TxnClrMeasureTrihedral>>(tri);
            // PVI replies are plain measurements whatever input parameters the request carried.
            TxnClrMeasure<MeasureInputParmsUser> hole = new TxnClrMeasure<MeasureInputParmsUser> { TargetType = TargetType.TGT_HOLE, Range1 = 2.0 };
            // The request's class has a MeasureInputParmsUser type argument. It reads back as
            // non-generic TxnClrMeasure, and Range1 = 2.0 surviving shows the common measurement
            // fields are still read.
            ClrTransaction pvi = ClrTransaction.FromBytes(new ClrTransaction<TxnClrMeasure<MeasureInputParmsUser>>(ClrCode.CLR_TD_PVI, hole).ToBytes());
            Assert.Equal(2.0, Assert.IsType<ClrTransaction<TxnClrMeasure>>(pvi).Transaction.Range1);
        }
    }
}
