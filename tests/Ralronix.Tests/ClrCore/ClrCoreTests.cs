/*
 * xUnit tests that run the CLR core types end to end: CAL drive files, TMapper coefficient files
 * and calibration, config objects, display formatting, byte packing with MList events, and
 * CalCalc's fit and view checks. Fixture files are read from a ClrCore folder beside the test
 * binaries. Saved files go into a fresh temporary folder that the constructor creates and Dispose
 * deletes; xUnit builds one instance per test, so each test gets its own folder. Helpers compare
 * measurements within a tolerance, compare every double field of two TMapper objects by
 * reflection, and turn XmlSerialize output into a string and back into a positioned XmlReader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using Ralronix.CLR.Core;
using Ralronix.CLR.MathLibCS;
using Xunit;

namespace Ralronix.Tests.ClrCore
{
    public class ClrCoreTests : IDisposable
    {
        /// <summary>
        /// Fixture files such as nest.cal and nest_inches.cal must be copied to this folder next to
        /// the test assembly.
        /// </summary>
        static readonly string DataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ClrCore");
        /// <summary>
        /// A GUID-named folder per instance keeps one test's saved files apart from another's.
        /// </summary>
        readonly string _tmp = Path.Combine(Path.GetTempPath(), "clrcore-" + Guid.NewGuid().ToString("N"));

        public ClrCoreTests() { Directory.CreateDirectory(_tmp); }
        /// <summary>
        /// The recursive delete removes everything a test wrote, including the bad.cal files.
        /// </summary>
        public void Dispose() { Directory.Delete(_tmp, true); }

        /// <summary>
        /// Name and type must match exactly and confidence to 6 decimal places, while the ten
        /// coordinates, nominals, angles, range and search radius must each fall within tol. The
        /// failure message gives the target and the array index; for example, value 7 is El.
        /// </summary>
        static void Same(CalDriveFileMeasurement a, CalDriveFileMeasurement b, double tol)
        {
            Assert.Equal(a.TargetName, b.TargetName);
            Assert.Equal(a.TargetType, b.TargetType);
            Assert.Equal(a.Confidence, b.Confidence, 6);
            double[] va = { a.X, a.Y, a.Z, a.Xnom, a.Ynom, a.Znom, a.Az, a.El, a.Range, a.SearchRadius };
            double[] vb = { b.X, b.Y, b.Z, b.Xnom, b.Ynom, b.Znom, b.Az, b.El, b.Range, b.SearchRadius };
            for (int i = 0; i < va.Length; i++)
                Assert.True(Math.Abs(va[i] - vb[i]) <= tol, $"{a.TargetName} value {i}: {va[i]} vs {vb[i]}");
        }

        /// <summary>
        /// Runs an XmlSerialize-style writer into a string without the XML declaration, so two
        /// outputs compare as plain text. The using block flushes the writer before the string is
        /// read.
        /// </summary>
        static string Xml(Action<XmlWriter> write)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter xw = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                write(xw);
            return sb.ToString();
        }

        /// <summary>
        /// MoveToContent leaves the reader on the root element, the position handed to the
        /// XmlDeserialize methods here.
        /// </summary>
        static XmlReader Reader(string xml)
        {
            XmlReader xr = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { IgnoreWhitespace = true });
            xr.MoveToContent();
            return xr;
        }

        /// <summary>
        /// The point and the nominal point both come from the same AER, so a reading starts with no
        /// deviation from nominal. PointNom is a separate object, so later changes to Point leave
        /// it alone.
        /// </summary>
        static CalDriveFileMeasurement Reading(string name, TargetType type, double az, double el, double range)
        {
            CalDriveFileMeasurement m = new CalDriveFileMeasurement { TargetName = name, TargetType = type, Confidence = 99 };
            m.AER = new AzElRange(az, el, range);
            m.Point = m.AER.ToAsiPoint3D();
            m.PointNom = new AsiPoint3D(m.Point);
            return m;
        }

        // Job 1: CAL drive file load, save and load again; XML; raw-data lines.
        [Fact]
        public void CalDriveFile_LoadSaveReload_Xml_And_RawLines()
        {
            CalDriveFile df = new CalDriveFile();
            df.Load(Path.Combine(DataDir, "nest.cal"));   // holds a blank line
            // The blank line in the file adds no measurement.
            Assert.Equal(6, df.Measurements.Count);
            CalDriveFileMeasurement tb02 = df.Measurements[2];
            Assert.Equal("TB02", tb02.TargetName);
            Assert.Equal(TargetType.TGT_TOOLING_BALL_SHINY, tb02.TargetType);
            // The assertion expects Az in radians: -8.5 degrees is about -0.14835.
            Assert.Equal(-8.5 * Math.PI / 180, tb02.Az, 12);
            Assert.Equal(7.8, tb02.Range, 12);
            Assert.Equal(TargetType.TGT_TRIHEDRAL_110, df.Measurements[0].TargetType);

            string saved = Path.Combine(_tmp, "saved.cal");
            df.Save(saved);
            CalDriveFile df2 = new CalDriveFile();
            df2.Load(saved);
            Assert.Equal(df.Measurements.Count, df2.Measurements.Count);
            // Values written to text and read back need only agree within 2e-6 each.
            for (int i = 0; i < df.Measurements.Count; i++)
                Same(df.Measurements[i], df2.Measurements[i], 2e-6);

            // A non-zero transform makes the XML round trip cover the transform too. The second
            // XML must match the first character for character, and the measurements must match
            // exactly.
            df.Transform.SetTransform(0.1, 0.2, 0.3, 0.01, 0.02, 0.03);
            string xml = Xml(df.XmlSerialize);
            CalDriveFile df3 = new CalDriveFile();
            df3.XmlDeserialize(Reader(xml));
            Assert.Equal(xml, Xml(df3.XmlSerialize));
            for (int i = 0; i < df.Measurements.Count; i++)
                Same(df.Measurements[i], df3.Measurements[i], 0);

            // A back-face shiny ball is written as target code 200 with its front-face reading.
            CalDriveFileMeasurement back = new CalDriveFileMeasurement(tb02);
            back.AER = tb02.AER.Flip();
            back.FrontSite = false;
            // The arguments 1 and 3 yield tab-separated fields, and field 11 carries the target
            // code.
            string[] fields = back.ToRawDataString(1, 3).Split('\t');
            Assert.Equal("200", fields[11]);
            CalDriveFileMeasurement raw = new CalDriveFileMeasurement();
            Assert.True(raw.ParseFromRawData(fields));
            Assert.False(raw.FrontSite);
            Assert.Equal(TargetType.TGT_TOOLING_BALL_SHINY, raw.TargetType);
            Assert.Equal(tb02.Az, raw.Az, 12);
            Assert.Equal(tb02.El, raw.El, 12);
            Assert.Equal(tb02.X, raw.X, 6);
            // An array of eleven null fields must be rejected with false rather than an exception.
            Assert.False(raw.ParseFromRawData(new string[11]));
        }

        [Fact]
        public void CalDriveFile_Units_Transform_And_Errors()
        {
            CalDriveFile inches = new CalDriveFile();
            inches.Load(Path.Combine(DataDir, "nest_inches.cal"));
            CalDriveFile meters = new CalDriveFile();
            meters.Load(Path.Combine(DataDir, "nest.cal"));
            // The same nest given in inches must load to the meter values within 1e-6, so units
            // are converted during Load.
            for (int i = 0; i < meters.Measurements.Count; i++)
                Same(meters.Measurements[i], inches.Measurements[i], 1e-6);
            Assert.Equal(-0.25, inches.Transform.Origin.Y);
            Assert.Equal(0.02 * -1, inches.Transform.Matrix.Beta);
            // Saved and loaded again, a file with a transform line keeps its points.
            string saved = Path.Combine(_tmp, "inches.cal");
            inches.Save(saved);
            inches.Load(saved);
            for (int i = 0; i < meters.Measurements.Count; i++)
                Same(meters.Measurements[i], inches.Measurements[i], 2e-6);

            string[][] bad = {
                new[] { "units = furlongs", "line 1", "furlongs" },
                new[] { "units = meters\ntransform = 1. 2. 3.", "line 2", "six values" },
                new[] { "units = meters\ncolumns = TargetName TargetType Confidence X Y Z Xnom Ynom Znom Range Az El SearchRadius\nTB01 48 99 1 2 3 1 2 3 4 5 6", "line 3", "13 values" },
                new[] { "columns = TargetName TargetType Confidence X Y Z Xnom Ynom Znom Range Az El SearchRadius\nTB01 48 99 1 2 3 1 2 3 4 5 six 0.1", "line 2", "13 values" } };
            foreach (string[] b in bad)
            {
                string path = Path.Combine(_tmp, "bad.cal");
                File.WriteAllText(path, b[0] + "\n");
                // ThrowsAny accepts any exception type; only the message text is checked.
                Exception e = Assert.ThrowsAny<Exception>(() => new CalDriveFile().Load(path));
                Assert.Contains(b[1], e.Message);
                Assert.Contains(b[2], e.Message);
            }
        }

        /// <summary>
        /// Gives each double field of TMapper a value cycling through (n % 13 - 6) / 1024: n = 1
        /// gives -5/1024, n = 6 gives 0 and n = 12 gives 6/1024. dTc is then set to 20.0 on its
        /// own.
        /// </summary>
        static TMapper SampleMapper()
        {
            TMapper map = new TMapper();
            int n = 1;
            foreach (FieldInfo f in typeof(TMapper).GetFields())
                if (f.FieldType == typeof(double))
                    f.SetValue(map, (n++ % 13 - 6) / 1024.0);   // exact in F16
            map.dTc = 20.0;
            return map;
        }

        /// <summary>
        /// Exact equality on every public double field, with the field name as the failure message.
        /// </summary>
        static void SameMapper(TMapper a, TMapper b)
        {
            foreach (FieldInfo f in typeof(TMapper).GetFields())
                if (f.FieldType == typeof(double))
                    Assert.True((double)f.GetValue(a) == (double)f.GetValue(b), f.Name);
        }

        // Job 2: embedded parameter file, and Calibrate forward and back.
        [Fact]
        public void TMapper_ParamFile_And_Calibrate_Reverse()
        {
            TMapper map = SampleMapper();
            string path = Path.Combine(_tmp, "emb.txt");
            // The written file must read back into identical coefficients and identical XML.
            map.WriteEmbParamFile(path);
            TMapper read = new TMapper();
            read.ReadEmbParamFile(path);
            SameMapper(map, read);
            Assert.Equal(Xml(map.XmlSerialize), Xml(read.XmlSerialize));
            // Writing into a folder that does not exist must throw.
            Assert.ThrowsAny<Exception>(() => map.WriteEmbParamFile(Path.Combine(_tmp, "missing", "emb.txt")));
            // A file holding only one coefficient line must be rejected rather than read in part.
            File.WriteAllText(path, " a1: 0.5\n");
            Assert.ThrowsAny<Exception>(() => new TMapper().ReadEmbParamFile(path));
            // In XML, a coefficient attribute left out is an error, not another coefficient's value.
            string xml = Xml(map.XmlSerialize);
            TMapper fromXml = new TMapper();
            fromXml.XmlDeserialize(Reader(xml));
            SameMapper(map, fromXml);
            Assert.ThrowsAny<Exception>(() => new TMapper().XmlDeserialize(Reader(xml.Replace(" dA2=", " xA2="))));

            // Both sites are tried: the back-site reading has elevation -π - 0.2 and FrontSite
            // false.
            foreach (bool front in new[] { true, false })
            {
                CalDriveFileMeasurement raw = Reading("TB01", TargetType.TGT_TOOLING_BALL_SHINY, 0.4, front ? 0.2 : -Math.PI - 0.2, 5.0);
                raw.FrontSite = front;
                raw.Temperature = 23.5;
                CalDriveFileMeasurement cal = new CalDriveFileMeasurement(raw);
                cal.Calibrate(read);
                // Calibrate must move each of az, el and range past its threshold, and the stored
                // point must still match the new AER.
                Assert.True(Math.Abs(cal.Az - raw.Az) > 1e-5 && Math.Abs(cal.El - raw.El) > 1e-5 && Math.Abs(cal.Range - raw.Range) > 1e-6);
                Assert.Equal(cal.AER.ToAsiPoint3D().X, cal.X, 12);
                // Calibrate with false must undo the first call to 10 decimal places, so the two
                // directions stay inverses at both sites.
                cal.Calibrate(false, read);
                Assert.Equal(raw.Az, cal.Az, 10);
                Assert.Equal(raw.El, cal.El, 10);
                Assert.Equal(raw.Range, cal.Range, 10);
            }
        }

        // Raw results come with the lower-case keys that TMapper reads; CfgCompensation must take
        // the same keys.
        [Fact]
        public void RawDataDictionary_Fills_TMapper_And_CfgCompensation_Alike()
        {
            // Each key is the field name without its first character, in lower case, with a
            // distinct multiple of 0.125: the first double field gets 0.125, the second 0.25. The
            // last assertion needs the field whose key is a3_a3 to exist.
            Dictionary<string, double> dict = new Dictionary<string, double>();
            int n = 1;
            foreach (FieldInfo f in typeof(TMapper).GetFields())
                if (f.FieldType == typeof(double))
                    dict[f.Name.Substring(1).ToLower()] = 0.125 * n++;
            TMapper map = new TMapper();
            map.FillFromRawDataDictionary(dict);
            CfgCompensation cfg = new CfgCompensation(1, 0, 0);
            cfg.FromString("");
            cfg.FillFromRawDataDictionary(dict);
            TMapper fromCfg = new TMapper();
            // Passing the coefficients through CfgCompensation and back must give the same TMapper
            // as filling it directly.
            fromCfg.FromCfgCompensation(cfg);
            SameMapper(map, fromCfg);
            Assert.Equal(dict["a3_a3"], cfg.A3_A3);
        }

        // Job 3: config objects to text and back; entries by section and name.
        [Fact]
        public void ConfigObjects_ToText_And_Back()
        {
            // Every ConfigType is built, loaded from empty text, written and loaded again. The
            // second text must equal the first, and a failure names the type with its
            // ParsingError.
            foreach (ConfigType t in Enum.GetValues(typeof(ConfigType)))
            {
                CfgGeneric g = new CfgGeneric(t, 1, 2, 3);
                Assert.True(g.FromString(""));
                string text = g.ToString();
                CfgGeneric back = new CfgGeneric(t, 1, 2, 3);
                Assert.True(back.FromString(text), t + ": " + back.ParsingError);
                Assert.Equal(text, back.ToString());
            }

            CfgCompensation comp = new CfgCompensation(1, 0, 0);
            comp.FromString("");
            comp.A1 = 1.25e-3;
            comp.FiberLengths = new[] { 12.5, 30.0 };
            // Entries can also be set as text by section and name; StandardPressure then reads
            // back as the number 1013.25.
            comp["Environment", "StandardPressure"] = "1013.25";
            CfgCompensation comp2 = new CfgCompensation(1, 0, 0);
            Assert.True(comp2.FromString(comp.ToString()), comp2.ParsingError);
            Assert.Equal(1.25e-3, comp2.A1);
            Assert.Equal(new[] { 12.5, 30.0 }, comp2.FiberLengths);
            // After the reload, the first fiber length must also show up as
            // SelfTestConstants.RefArmNominal.
            Assert.Equal(12.5, comp2.SelfTestConstants.RefArmNominal);
            Assert.Equal(1013.25, comp2.StandardPressure);

            CfgLinearization lin = new CfgLinearization(1, 0, 0);
            lin.FromString("");
            lin.ErrorNorm = 7;
            lin.WaveformFilter = "hann";
            CfgLinearization lin2 = new CfgLinearization(1, 0, 0);
            // A name with no value (a line without a space) does not stop the load.
            Assert.True(lin2.FromString("Reviewed\n" + lin.ToString()), lin2.ParsingError);
            Assert.Equal(7, lin2.ErrorNorm);
            Assert.Equal("hann", lin2.WaveformFilter);
            Assert.Equal("7", lin2["Linearization", "ErrorNorm"]);
            // An entry that does not exist reads as an empty string rather than throwing.
            Assert.Equal("", lin2["Linearization", "NoSuchEntry"]);
        }

        /// <summary>
        /// A minimal config object with one property of each kind: text, double, double array and
        /// int array, all in section Scan.
        /// </summary>
        class PlainCfg : CfgObj
        {
            public PlainCfg() : base("plain", ConfigType.CFG_GAP, 6, 0, 0) { }
            [System.ComponentModel.Category("Scan"), ClrCfgFile(1, 1, "")]
            public string Title { get; set; } = "";
            [System.ComponentModel.Category("Scan"), ClrCfgFile(1, 2, "R")]
            public double Gain { get; set; }
            [System.ComponentModel.Category("Scan"), ClrCfgFile(1, 3, "R")]
            public double[] Steps { get; set; } = new double[0];
            [System.ComponentModel.Category("Scan"), ClrCfgFile(1, 4, "")]
            public int[] Ids { get; set; } = new int[0];
        }

        // A config object's own properties, written without comment, read back as written.
        [Fact]
        public void ConfigObject_Properties_Read_Back_As_Written()
        {
            // The title holds a space and the steps hold a negative fraction, so the text form
            // must keep a spaced value and arrays of mixed sign.
            PlainCfg cfg = new PlainCfg { Title = "left wing", Gain = 0.1, Steps = new[] { 1.5, -2.25 }, Ids = new[] { 3, 4 } };
            PlainCfg back = new PlainCfg();
            Assert.True(back.FromString(cfg.ToString()), back.ParsingError);
            Assert.Equal("left wing", back.Title);
            Assert.Equal(0.1, back.Gain);
            Assert.Equal(new[] { 1.5, -2.25 }, back.Steps);
            Assert.Equal(new[] { 3, 4 }, back.Ids);
        }

        // Job 4: display units, formatting and change events.
        [Fact]
        public void DisplayFormat_Converts_Formats_And_Notifies()
        {
            DisplayFormat df = new DisplayFormat();
            List<DisplayFormatChangedAction> seen = new List<DisplayFormatChangedAction>();
            df.DisplayFormatChanged += (s, e) => seen.Add(e.Action);
            // This handler throws, so the setters below must neither fail nor skip the first
            // handler when a subscriber throws.
            df.DisplayFormatChanged += (s, e) => { throw new InvalidOperationException(); };

            df.LinearUnits = LinearUnits.Millimeters;
            // Setting the same unit again raises nothing, and setting LinearConversionToUserUnits
            // to 0 raises nothing either, so seven sets give the five expected events.
            df.LinearUnits = LinearUnits.Millimeters;
            df.LinearPrecision = 2;
            df.AngularUnits = AngularUnits.Degrees;
            df.TemperatureUnits = TemperatureUnits.Fahrenheit;
            df.PressureUnits = PressureUnits.MmHg;
            df.LinearConversionToUserUnits = 0;
            Assert.Equal(new[] { DisplayFormatChangedAction.LinearConversionChanged, DisplayFormatChangedAction.LinearPrecisionChanged,
                DisplayFormatChangedAction.AngularConversionChanged, DisplayFormatChangedAction.TemperatureUnitsChanged,
                DisplayFormatChangedAction.PressureConversionChanged }, seen.ToArray());

            Assert.Equal(LinearUnits.Millimeters, df.LinearUnits);
            // Internal units are meters, radians, degrees Celsius and hectopascals: 0.0254 m is
            // 25.4 mm, π/2 is 90 degrees, 100 C is 212 F, and 1013.25 is 760 mmHg.
            Assert.Equal(25.4, df.LinearUnitsToUserUnits(0.0254), 9);
            Assert.Equal(0.0254, df.UserUnitsToLinearUnits(25.4), 12);
            Assert.Equal("25.40", df.FormatLinearToString(df.LinearUnitsToUserUnits(0.0254)));
            Assert.Equal(90.0, df.AngularUnitsToUserUnits(Math.PI / 2), 9);
            Assert.Equal(212.0, df.TemperatureUnitsToUserUnits(100), 9);
            Assert.Equal(760.0, df.PressureUnitsToUserUnits(1013.25), 0);
            // The sign goes on the degrees: -1.5 degrees prints as -1° 30' 0.0".
            Assert.Equal("-1° 30' 0.0\"", df.AngleToDMSString(-1.5 * Math.PI / 180));

            // With the frame moved by (1, 2, 3) and a quarter turn about z, the point (1, 3, 3)
            // ends up at user X 1000 mm and Y 0. The inverse call brings Y back to 3 in meters.
            df.CoordinateSystem.SetTransform(1, 2, 3, 0, 0, Math.PI / 2);
            AsiPoint3D user = df.PointUnitsToUserUnits(new AsiPoint3D(1, 3, 3));
            Assert.Equal(1000.0, user.X, 9);
            Assert.Equal(0.0, user.Y, 9);
            AsiPoint3D back = df.UserUnitsToPointUnits(user);
            Assert.Equal(3.0, back.Y, 12);
        }

        /// <summary>
        /// A message whose bytes are 9, 8, 7, so PackMsg's output can be found in the stream.
        /// </summary>
        class Msg : IBinaryMsg
        {
            public byte[] ToBytes() { return new byte[] { 9, 8, 7 }; }
        }

        // Job 5: every packed type round trip, peeking, and MList events.
        [Fact]
        public void BytePacking_RoundTrip_And_MList_Events()
        {
            DateTime when = new DateTime(2024, 5, 6, 7, 8, 9);
            // By the offsets asserted below, enum, int and uint take four bytes each, and
            // everything up to the message ends at byte 47. The two trailing zeros bring this to
            // 49 of the 64 bytes.
            BytePacker p = new BytePacker(64);
            p.PackEnum((int)TargetType.TGT_TOOLING_BALL_SHINY);
            p.PackInt(-5);
            p.PackUInt(0xFEDCBA98);
            p.PackByte(200);
            // The string is packed into a fixed width of 4, so "ABCDE" is cut, and unpacking those
            // four bytes returns "ABC".
            p.PackString("ABCDE", 4);
            p.PackDouble(Math.PI);
            p.PackFloat(1.5f);
            p.PackBOOL(true);
            p.PackBool(true);
            p.PackDateTimeAsDouble(when);
            p.PackBytes(new byte[] { 1, 2 });
            p.PackMsg(new Msg());
            p.PackZeros(2);
            byte[] bytes = p.Bytes();
            // Bytes returns the whole 64-byte buffer, not just the 49 packed bytes.
            Assert.Equal(64, bytes.Length);

            BytePeeker peek = new BytePeeker(bytes);
            Assert.Equal((uint)TargetType.TGT_TOOLING_BALL_SHINY, peek.PeekEnum(0));
            Assert.Equal(-5, peek.PeekInt(4));
            Assert.Equal(0xFEDCBA98, peek.PeekUInt(8));
            // An int at offset 61 would need bytes 61 to 64 of a buffer that ends at 63, so the
            // peek throws.
            Assert.Throws<IndexOutOfRangeException>(() => peek.PeekInt(61));

            ByteUnpacker u = new ByteUnpacker(bytes);
            Assert.Equal((uint)48, u.UnpackEnum());
            Assert.Equal(-5, u.UnpackInt());
            Assert.Equal(0xFEDCBA98, u.UnpackUInt());
            Assert.Equal(200, u.UnpackByte());
            Assert.Equal("ABC", u.UnpackString(4));
            Assert.Equal(Math.PI, u.UnpackDouble());
            Assert.Equal(1.5f, u.UnpackFloat());
            Assert.True(u.UnpackBOOL());
            Assert.True(u.UnpackBool());
            Assert.Equal(when, u.UnpackDateTimeAsDouble());
            // PackBytes and PackMsg put their bytes back to back, so one read of five bytes
            // returns both.
            Assert.Equal(new byte[] { 1, 2, 9, 8, 7 }, u.UnpackBytes(5));
            Assert.Equal(47, u.Location);
            // The 17 zeros take the reader from 47 to the end of the buffer, after which IsFull
            // holds and any further read throws.
            u.UnpackZeros(17);
            Assert.True(u.IsFull);
            Assert.Throws<IndexOutOfRangeException>(() => u.UnpackByte());

            // A 4-byte packer cannot take an 8-byte double, and the overflow throws rather than
            // growing the buffer.
            BytePacker small = new BytePacker(4);
            Assert.Throws<IndexOutOfRangeException>(() => small.PackDouble(1.0));
            small.Close();

            MList<string> list = new MList<string>();
            List<string> log = new List<string>();
            // The log records + with the item and its index, - with the removed item, and clear
            // for Clear.
            list.OnItemAdded += (s, i) => log.Add("+" + s + i);
            list.OnItemRemoved += s => log.Add("-" + s);
            list.OnListCleared += () => log.Add("clear");
            list.Add("a");
            list.AddRange(new[] { "b", "c" });
            list.Insert(0, "d");
            list.InsertRange(1, new[] { "e", "f" });
            // Trace: a; then a b c; then d a b c; then d e f a b c. Removing the absent zz logs
            // nothing. Then a, the item at 0 (d), b by predicate and the first two (e, f) are each
            // logged. Clear logs only clear, not the remaining c.
            list.Remove("zz");
            list.Remove("a");
            list.RemoveAt(0);
            list.RemoveAll(s => s == "b");
            list.RemoveRange(0, 2);
            list.Clear();
            Assert.Equal("+a0 +b1 +c2 +d0 +e1 +f2 -a -d -b -e -f clear", string.Join(" ", log));
        }

        // Job 6: the view checks on points made from a known transform.
        [Fact]
        public void CalCalc_ViewChecks_On_A_Known_Transform()
        {
            // The origin (0.03, -0.02, 0.05) and the angles alpha, beta and gamma (0.002, -0.003,
            // 0.005) are what the fit must recover from exact data.
            AsiABGTransformationMatrix known = new AsiABGTransformationMatrix();
            known.SetTransform(0.03, -0.02, 0.05, 0.002, -0.003, 0.005);
            // Nominal nest: a trihedral and five balls, two of them 6 m apart on nearly one line
            // of sight, one pair low down.
            double[,] aer = { { 0, 0, 2.5 }, { 0.02, 0.01, 3 }, { 0.04, 0.02, 9 }, { 0.3, 0.1, 4 }, { -0.05, -0.6, 4 }, { 0.05, -0.55, 8 } };
            CalDriveFileMeasurement[] meas = new CalDriveFileMeasurement[6];
            for (int i = 0; i < 6; i++)
            {
                meas[i] = Reading("T" + i, i == 0 ? TargetType.TGT_TRIHEDRAL_110 : TargetType.TGT_TOOLING_BALL_SHINY, aer[i, 0], aer[i, 1], aer[i, 2]);
                // Each measured point is the nominal point moved by the known transform, and its
                // AER is recomputed to match.
                meas[i].Point = known.Multiply(meas[i].PointNom);
                meas[i].AER = AzElRange.FromPoint(meas[i].Point);
            }

            AsiABGTransformationMatrix fit = new AsiABGTransformationMatrix();
            double[] weights = { 1, 1, 1, 1, 1, 1 };
            // TB_Transform must return 0, and the fit must map every nominal point onto its
            // measurement within 1e-7.
            Assert.Equal(0, CalCalc.TB_Transform(meas, weights, 6, fit, new TMapper()));
            for (int i = 0; i < 6; i++)
                Assert.True(fit.Multiply(meas[i].PointNom).Distance(meas[i].Point) < 1e-7);
            Assert.Equal(0.005, fit.Matrix.Gamma, 7);
            Assert.Equal(0.03, fit.Origin.X, 7);

            CompOut co = new CompOut();
            // The checks must single out balls 1 and 2 (the pair on nearly one line of sight),
            // then 4 and 5 (the low pair). Given only the trihedral and two balls, EvaluateOutside
            // must return 2.
            Assert.Equal(0, CalCalc.EvaluateOutside(meas, fit, co));
            Assert.Equal(new[] { 1, 2 }, new[] { co.m_n1_d2, co.m_n2_d2 });
            Assert.Equal(0, CalCalc.EvaluateExtraOutside(meas, fit, co, 0));
            Assert.Equal(new[] { 4, 5 }, new[] { co.m_n1_cm, co.m_n2_cm });
            Assert.Equal(2, CalCalc.EvaluateOutside(new[] { meas[0], meas[3], meas[4] }, fit, co));

            // Three views of the balls, each taken from another scanner pose; ResidualPoints
            // brings them back onto one set of reference points.
            List<CalDriveFileMeasurement> inner = new List<CalDriveFileMeasurement>();
            // The first pose is all zeros, so the first five views are the balls as measured; the
            // other two poses move and turn the scanner.
            double[][] poses = { new double[6], new[] { 0.1, 0, -0.2, 0, 0.1, 0.2 }, new[] { -0.3, 0.1, 0.2, 0.05, 0, -0.1 } };
            foreach (double[] pose in poses)
            {
                AsiABGTransformationMatrix view = new AsiABGTransformationMatrix();
                view.SetTransform(pose);
                // Each view starts with a trihedral at azimuth 0, elevation 0 and range 2,
                // followed by the five balls seen from that pose.
                inner.Add(Reading("BP", TargetType.TGT_TRIHEDRAL_110, 0, 0, 2));
                for (int i = 1; i < 6; i++)
                {
                    CalDriveFileMeasurement m = new CalDriveFileMeasurement(meas[i]);
                    m.AER = AzElRange.FromPoint(view.Multiply(meas[i].Point));
                    inner.Add(m);
                }
            }
            AsiPoint3DCollection origin = new AsiPoint3DCollection(), truth = new AsiPoint3DCollection(), measured = new AsiPoint3DCollection();
            // Three views of five balls give 15 entries in each collection. Entry i belongs to
            // view i / 5 and ball 1 + i % 5; for example, i = 7 is view 1, ball 3. Measured must
            // match truth, truth the original ball, and origin the view's translation.
            new CalCalc().ResidualPoints(inner, null, null, null, new TMapper(), origin, truth, measured);
            Assert.Equal(15, measured.Count);
            for (int i = 0; i < 15; i++)
            {
                Assert.True(measured[i].Distance(truth[i]) < 1e-6);
                Assert.True(truth[i].Distance(meas[1 + i % 5].Point) < 1e-6);
                Assert.True(origin[i].Distance(new AsiPoint3D(poses[i / 5][0], poses[i / 5][1], poses[i / 5][2])) < 1e-6);
            }

            // No inner measurements: nothing is added.
            new CalCalc().ResidualPoints(new List<CalDriveFileMeasurement>(), null, null, null, new TMapper(), origin, truth, measured);
            Assert.Equal(15, measured.Count);

            // The scanner turned a radian about the vertical (beta) and readings about a millimetre
            // off: the refinement ends on the least-squares fit, so turning alpha either way by a
            // microradian raises the error.
            known.SetTransform(0.03, -0.02, 0.05, 0.1, 1.0, 0.2);
            for (int i = 0; i < 6; i++)
            {
                // The offsets are a fixed function of i, so every run repeats them, and each axis
                // is off by at most 1 mm.
                meas[i].Point = known.Multiply(meas[i].PointNom) + new AsiPoint3D(1e-3 * Math.Sin(3 * i + 1), 1e-3 * Math.Cos(5 * i), 1e-3 * Math.Sin(7 * i + 2));
                meas[i].AER = AzElRange.FromPoint(meas[i].Point);
            }
            Assert.Equal(0, CalCalc.TB_Transform(meas, weights, 6, fit, new TMapper()));
            // The sum of squared distances with only alpha varied and the other five parameters
            // taken from the fit.
            Func<double, double> error = alpha =>
            {
                AsiABGTransformationMatrix t = new AsiABGTransformationMatrix();
                t.SetTransform(fit.Origin.X, fit.Origin.Y, fit.Origin.Z, alpha, fit.Matrix.Beta, fit.Matrix.Gamma);
                double sum = 0;
                foreach (CalDriveFileMeasurement m in meas)
                    sum += Math.Pow(t.Multiply(m.PointNom).Distance(m.Point), 2);
                return sum;
            };
            Assert.True(error(fit.Matrix.Alpha) < error(fit.Matrix.Alpha + 1e-6) && error(fit.Matrix.Alpha) < error(fit.Matrix.Alpha - 1e-6));
        }
    }
}
