/*
 * Round-trips classes through their Serialize and Deserialize methods, calling both by reflection.
 * TravellingTypes finds the classes to test, and the theory rebuilds each type from its name.
 * Sample builds a richly filled instance, Blank builds a near-empty one, and Write serializes
 * either of them. The remaining tests check three things by hand: nested names and values survive
 * a round trip, reading an empty record replaces old list entries rather than adding to them, and
 * a foreign ITransmitterHealth implementation serializes the same bytes as the message class. The
 * counter field is per test-class instance, and xUnit makes a new instance for each test case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ralronix.Core.Communication;
using Ralronix.Core.Math;
using Ralronix.IST.iGPS.PublicInterface;
using Ralronix.MetrologyData;
using Ralronix.MetrologyData.StatusData;
using Xunit;

namespace Ralronix.Tests.MetrologyData
{
    /// <summary>
    /// Every class of Ralronix.MetrologyData and Ralronix.IST.iGPS.PublicInterface with Serialize() and
    /// Deserialize(byte[], ref int) is filled with distinct values (through its fullest constructor and
    /// its setters), written, read back into a fresh instance and written again: both writes must be
    /// the same bytes, all of them read.
    /// </summary>
    public class SerializationTests
    {
        /// <summary>
        /// Each Sample call increments this, so generated values differ from one another. The first
        /// call on a string gives "s1", and a following double call gives 2.25.
        /// </summary>
        int counter;

        /// <summary>
        /// A type qualifies if it is a public, concrete class with a parameterless Serialize and a
        /// Deserialize(byte[], ref int). Only full names are yielded, and the theory resolves them
        /// again in either assembly.
        /// </summary>
        public static IEnumerable<object[]> TravellingTypes()
        {
            Assembly[] assemblies = { typeof(MetrologyStatusData).Assembly, typeof(SurveyorClient).Assembly };
            return assemblies.SelectMany(a => a.GetTypes())
                .Where(t => t.IsClass && !t.IsAbstract && t.IsVisible
                    && t.GetMethod("Serialize", Type.EmptyTypes) != null
                    && t.GetMethod("Deserialize", new[] { typeof(byte[]), typeof(int).MakeByRefType() }) != null)
                .Select(t => new object[] { t.FullName });
        }

        [Theory]
        [MemberData(nameof(TravellingTypes))]
        public void ClassReadsBackWhatItWrote(string typeName)
        {
            // The name is looked up in the first assembly, then in the second.
            Type type = typeof(MetrologyStatusData).Assembly.GetType(typeName) ?? typeof(SurveyorClient).Assembly.GetType(typeName);
            object filled = Sample(type, 0);
            byte[] written = Write(filled);

            object read = Blank(type);
            int index = 0;
            // Invoke writes the by-ref index back into args[1], which is where the final read
            // position is found.
            object[] args = { written, index };
            type.GetMethod("Deserialize", new[] { typeof(byte[]), typeof(int).MakeByRefType() }).Invoke(read, args);

            // If the write produced N bytes, reading from index 0 must end at exactly N, so every
            // byte is consumed.
            Assert.Equal(written.Length, (int)args[1]);
            // Serializing the read copy must reproduce the first bytes, which shows that every
            // written field was restored.
            Assert.Equal(written, Write(read));
        }

        [Fact]
        public void NestedStatusReadsBackItsNamesAndValues()
        {
            MetrologyStatusData status = new MetrologyStatusData();
            status.CalibratedTransmitters = 5;
            DetectorStatusData detector = new DetectorStatusData("D1");
            detector.TransmitterPairs.Add(new TransmitterPair("T1-T2"));
            // The detector is stored under the same key as its name, with one transmitter pair
            // nested inside it.
            status.Detectors["D1"] = detector;
            FrameStatusData frame = new FrameStatusData("Probe1");
            // A value other than the default shows that the frame status is really read back.
            frame.Status = FrameStableStatus.UnBuildable;
            status.Frames["Probe1"] = frame;

            MetrologyStatusData read = new MetrologyStatusData();
            int index = 0;
            read.Deserialize(status.Serialize(), ref index);

            Assert.Equal(5, read.CalibratedTransmitters);
            Assert.Equal("T1-T2", read.Detectors["D1"].TransmitterPairs.Single().Name);
            Assert.Equal(FrameStableStatus.UnBuildable, read.Frames["Probe1"].Status);
        }

        [Fact]
        public void StatusReadFromEmptyListsKeepsNoneOfItsOldEntries()
        {
            // Each holder holds an entry in every list, then reads what a new one with none wrote.
            MetrologyStatusData status = new MetrologyStatusData();
            status.ActiveWatchAgents.Add(3);
            status.Frames["F"] = new FrameStatusData("F");
            status.Transmitters["T"] = new TransmitterStatusData("T");
            status.Detectors["D"] = new DetectorStatusData("D");
            status.Monuments["M"] = new MonumentStatusData("M");
            status.PCEs["P"] = new PCEStatusData();
            status.WatchAgents[7] = new WatchAgentStatusData(7);
            DetectorStatusData detector = new DetectorStatusData("D");
            detector.TransmitterPairs.Add(new TransmitterPair("T1-T2"));
            MonumentStatusData monument = new MonumentStatusData("M");
            monument.TransmitterPairs.Add(new TransmitterPair("T1-T2"));
            TransmitterStatusData transmitter = new TransmitterStatusData("T");
            transmitter.Monuments.Add(monument);
            FrameStatusData frame = new FrameStatusData("F");
            frame.DetectorTransmitterRays.Add(new RayStatusData("D", "T"));
            BundlingFrameData bundlingFrame = new BundlingFrameData("F");
            bundlingFrame.ReferenceList.Add(new BundlingReferenceData());
            BundledTransmitterData bundled = new BundledTransmitterData("T");
            bundled.PairList.Add(new BundledTransmitterPairData("T1", "T2"));
            BundlingReferenceData reference = new BundlingReferenceData();
            reference.BundleDetectorData.Add(new BundingDetectorData("D"));
            BundingDetectorData bundlingDetector = new BundingDetectorData("D");
            bundlingDetector.TransmitterRayData["T"] = new BundlingRayData("T");
            // The health message starts with one detector entry, so reading an empty record has
            // something to clear.
            FrameHealthMessage health = new FrameHealthMessage("F", new Dictionary<string, IDetectorHealth> { { "D", new DetectorHealthMessage() } }, FrameStableStatus.Stable);

            foreach (object holder in new object[] { status, detector, monument, transmitter, frame, bundlingFrame, bundled, reference, bundlingDetector, health })
            {
                // The bytes a blank instance of the same type writes serve as the empty record.
                // After the holder reads them, it must write identical bytes, so reading replaces
                // its lists instead of appending to them.
                byte[] empty = Write(Blank(holder.GetType()));
                object[] args = { empty, 0 };
                holder.GetType().GetMethod("Deserialize", new[] { typeof(byte[]), typeof(int).MakeByRefType() }).Invoke(holder, args);
                Assert.Equal(empty, Write(holder));
            }
        }

        [Fact]
        public void TransmittersOfAnotherHealthClassAreWrittenAsTheirMessages()
        {
            TransmitterHealthMessage message = new TransmitterHealthMessage("T1", new Position3D(1, 2, 3, 4, 5, 6), 0.5, new[] { "M1" },
                new[] { new DetectorHealthMessage("D1", new Dictionary<string, double> { { "T1", 0.25 } }) });
            // The wrapper is an ITransmitterHealth that is not a TransmitterHealthMessage.
            ITransmitterHealth[] other = { new TransmitterView(message) };

            // Both collections must give identical bytes whichever implementation they hold.
            Assert.Equal(new TransmittersHealthMessage(new[] { message }).Serialize(), new TransmittersHealthMessage(other).Serialize());
            // The same holds inside GpsNetworkHealthMessage, with every other list left empty.
            Assert.Equal(new GpsNetworkHealthMessage(0, 0, 0, new int[0], new IFrameHealth[0], new[] { message }, new IPceHealth[0], new IDetectorHealth[0], new IMonumentHealth[0]).Serialize(),
                new GpsNetworkHealthMessage(0, 0, 0, new int[0], new IFrameHealth[0], other, new IPceHealth[0], new IDetectorHealth[0], new IMonumentHealth[0]).Serialize());
        }

        /// <summary>
        /// Every member simply forwards to the wrapped instance.
        /// </summary>
        class TransmitterView : ITransmitterHealth
        {
            readonly ITransmitterHealth inner;
            public TransmitterView(ITransmitterHealth inner) { this.inner = inner; }
            public string Name => inner.Name;
            public Position3D Position => inner.Position;
            public double Error => inner.Error;
            public System.Collections.ObjectModel.ReadOnlyCollection<string> VisibleMonuments => inner.VisibleMonuments;
            public System.Collections.ObjectModel.ReadOnlyCollection<IDetectorHealth> Detectors => inner.Detectors;
        }

        static byte[] Write(object instance)
        {
            // The parameterless Serialize is called by reflection, so Write works on any of the
            // tested classes.
            return (byte[])instance.GetType().GetMethod("Serialize", Type.EmptyTypes).Invoke(instance, null);
        }

        static object Blank(Type type)
        {
            // The smallest constructor, given empty values.
            ConstructorInfo constructor = type.GetConstructors().OrderBy(c => c.GetParameters().Length).First();
            // Strings get "", Coord3D gets new Coord3D() before the later cases apply, other value
            // types get their default, and remaining reference types get null.
            return constructor.Invoke(constructor.GetParameters().Select(p =>
                p.ParameterType == typeof(string) ? "" :
                p.ParameterType == typeof(Coord3D) ? new Coord3D() :
                p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
        }

        object Sample(Type type, int depth)
        {
            // n is taken before any type check, so even calls that return null consume a number.
            int n = ++counter;
            if (type == typeof(string)) return "s" + n;
            if (type == typeof(double)) return n + 0.25;
            if (type == typeof(float)) return n + 0.5f;
            if (type == typeof(int)) return n;
            if (type == typeof(uint)) return (uint)n;
            if (type == typeof(short)) return (short)n;
            if (type == typeof(ushort)) return (ushort)n;
            if (type == typeof(long)) return (long)n;
            if (type == typeof(bool)) return true;
            // A fixed date moved forward by n seconds keeps the times distinct.
            if (type == typeof(DateTime)) return new DateTime(2020, 1, 1).AddSeconds(n);
            if (type.IsEnum)
            {
                Array values = Enum.GetValues(type);
                // The last entry that Enum.GetValues returns is used, so an enum with more than
                // one member gets something other than its first listed value.
                return values.GetValue(values.Length - 1);
            }
            if (type == typeof(Coord3D)) return new Coord3D(n, n + 0.5, n + 0.75);
            if (type == typeof(Position3D)) return new Position3D(n, n + 0.5, n + 0.75, 1, 2, 3);
            // A null array makes constructors that need arrays get skipped, and leaves array
            // properties unset.
            if (type.IsArray) return null;
            // Below depth 3, a generic enumerable with one type argument becomes a List holding
            // one element, and one with two type arguments becomes a Dictionary holding one entry.
            if (type.IsGenericType && depth < 3)
            {
                Type[] arguments = type.GetGenericArguments();
                if (arguments.Length == 1 && typeof(IEnumerable).IsAssignableFrom(type))
                {
                    IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(arguments));
                    object element = Sample(arguments[0], depth + 1);
                    // If the element cannot be sampled, the list is returned empty.
                    if (element != null) list.Add(element);
                    return list;
                }
                if (arguments.Length == 2 && typeof(IEnumerable).IsAssignableFrom(type))
                {
                    IDictionary map = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(arguments));
                    object key = Sample(arguments[0], depth + 1);
                    object value = Sample(arguments[1], depth + 1);
                    // A null key or value leaves the map empty rather than failing on Add.
                    if (key != null && value != null) map.Add(key, value);
                    return map;
                }
            }
            if (type.IsInterface)
            {
                // The first concrete class of either assembly that implements it, e.g. IDetectorHealth.
                type = type.Assembly.GetTypes().Concat(typeof(SurveyorClient).Assembly.GetTypes())
                    .FirstOrDefault(t => t.IsClass && !t.IsAbstract && type.IsAssignableFrom(t));
                // With no implementing class, the value stays null.
                if (type == null) return null;
            }
            // Value types not handled above, non-classes, object and anything at depth 3 or deeper
            // give null, which ends the recursion.
            if (!type.IsClass || depth >= 3 || type == typeof(object)) return null;

            object instance = null;
            // Constructors are tried from most to fewest parameters, and any whose arguments
            // include a null is skipped.
            foreach (ConstructorInfo constructor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                object[] values = constructor.GetParameters().Select(p => Sample(p.ParameterType, depth + 1)).ToArray();
                if (values.Contains(null)) continue;
                instance = constructor.Invoke(values);
                break;
            }
            // If no constructor could be called, the caller receives null.
            if (instance == null) return null;
            foreach (PropertyInfo property in type.GetProperties())
            {
                // Properties that are read-only or indexers cannot be set with a single value.
                if (!property.CanWrite || property.GetIndexParameters().Length > 0) continue;
                object value = Sample(property.PropertyType, depth + 1);
                // The sampled value must fit the declared type; a List, for instance, might not
                // fit a property declared with another collection type. A property that is set
                // overwrites whatever the constructor stored.
                if (value != null && property.PropertyType.IsAssignableFrom(value.GetType()))
                {
                    property.SetValue(instance, value, null);
                }
            }
            return instance;
        }
    }
}
