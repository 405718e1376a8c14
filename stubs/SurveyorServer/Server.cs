// Stand-in for the iGPS metrology (surveyor) server that SurveyorClient and BrivaBex talk to; it is
// not that server. It is built on the project's own AutoDiscoverTcpServer and PublicInterface messages: it answers
// discovery, GetAvailableFrames, GetFramePosition and CompleteStatusData, and pushes
// FramePositionMessage / FrameContextMessage for registered frames until they are unregistered. The
// frames and their poses (feet) come from a text file; the poses of a frame are played in turn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using Ralronix.Core.Communication;
using Ralronix.Core.Math;
using Ralronix.IST.iGPS.PublicInterface;
using Ralronix.MetrologyData.StatusData;

namespace SurveyorServer
{
    /// <summary>
    /// Loads each frame's list of poses from the file in the constructor. After Start, it answers
    /// requests as message events arrive and pushes updates from a background loop. Both paths hold
    /// syncRoot while they use the frame list, the pose indices and the two per-client registration
    /// tables, so a request never sees a tick that is only half applied. Each tick waits interval
    /// ms and moves every frame to its next pose, going back to the first after the last. It then
    /// sends a position message for each name in positionClients and a context message for each
    /// name in contextClients, skipping names that have no poses. Registering adds names without
    /// duplicates, and unregistering removes them. A disconnect drops both of a client's entries. A
    /// malformed frames line makes the constructor throw FormatException.
    /// </summary>
    public class Server
    {
        // What the stand-in reports of its network in every frame context and in the status data.
        public const int CalibratedTransmitters = 4;
        public const int StableMonuments = 4;

        private readonly object syncRoot = new object();
        private AutoDiscoverTcpServer server;
        private List<string> frameNames;
        private Dictionary<string, List<Position3D>> poses;
        private Dictionary<string, int> poseIndex;
        private Dictionary<uint, List<string>> positionClients;
        private Dictionary<uint, List<string>> contextClients;
        private int interval;
        private Thread pushThread;
        private volatile bool running;

        /// <summary>
        /// Serves the frames of the file on tcpAddress, answering discovery on groupEndPoint, and
        /// pushes every interval milliseconds.
        /// </summary>
        public Server(string framesFile, IPEndPoint groupEndPoint, IPEndPoint tcpAddress, int interval)
        {
            frameNames = new List<string>();
            poses = new Dictionary<string, List<Position3D>>();
            poseIndex = new Dictionary<string, int>();
            positionClients = new Dictionary<uint, List<string>>();
            contextClients = new Dictionary<uint, List<string>>();
            this.interval = interval;
            ReadFrames(framesFile);

            server = new AutoDiscoverTcpServer(groupEndPoint, tcpAddress);
            server.MessageReceivedEvent += server_MessageReceivedEvent;
            server.ClientDisconnectedEvent += server_ClientDisconnectedEvent;
        }

        public IPEndPoint LocalEndPoint
        {
            get { return server.LocalEndPoint; }
        }

        public void Start()
        {
            server.Start();
            running = true;
            pushThread = new Thread(PushUpdates);
            pushThread.IsBackground = true;
            pushThread.Start();
        }

        public void Stop()
        {
            running = false;
            server.Stop();
            pushThread.Join();
        }

        /// <summary>
        /// Lines "name X Y Z Rx Ry Rz"; '#' starts a comment.
        /// </summary>
        private void ReadFrames(string framesFile)
        {
            foreach (string rawLine in File.ReadAllLines(framesFile))
            {
                string line = rawLine.Split('#')[0].Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                string[] items = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (items.Length != 7)
                {
                    throw new FormatException("Expected \"name X Y Z Rx Ry Rz\": " + rawLine);
                }
                double[] v = new double[6];
                for (int i = 0; i < 6; i++)
                {
                    v[i] = double.Parse(items[i + 1], CultureInfo.InvariantCulture);
                }
                if (!poses.ContainsKey(items[0]))
                {
                    frameNames.Add(items[0]);
                    poses[items[0]] = new List<Position3D>();
                    poseIndex[items[0]] = 0;
                }
                poses[items[0]].Add(new Position3D(v[0], v[1], v[2], v[3], v[4], v[5]));
            }
        }

        // Called with syncRoot held.
        private Position3D CurrentPose(string frameName)
        {
            List<Position3D> list;
            if (!poses.TryGetValue(frameName, out list))
            {
                return null;
            }
            return list[poseIndex[frameName]];
        }

        private FrameStatusContextData Context(string frameName, Position3D pose)
        {
            FrameStatusContextData context = new FrameStatusContextData(frameName, false, 0.0,
                new Coord3D(pose.X, pose.Y, pose.Z), new Coord3D(pose.Rx, pose.Ry, pose.Rz));
            context.SystemStatus.CalibratedTransmitters = CalibratedTransmitters;
            context.SystemStatus.TotalTransmitters = CalibratedTransmitters;
            context.SystemStatus.StableMonuments = StableMonuments;
            context.SystemStatus.TotalMonuments = StableMonuments;
            return context;
        }

        private static List<string> ReadNames(byte[] body)
        {
            AvailableFramesMessage names = new AvailableFramesMessage();
            int index = 0;
            names.Deserialize(body, ref index);
            return new List<string>(names.AvailableFrames);
        }

        private static void Register(Dictionary<uint, List<string>> clients, uint clientId, List<string> names)
        {
            List<string> list;
            if (!clients.TryGetValue(clientId, out list))
            {
                clients[clientId] = list = new List<string>();
            }
            foreach (string name in names)
            {
                if (!list.Contains(name))
                {
                    list.Add(name);
                }
            }
        }

        private static void UnRegister(Dictionary<uint, List<string>> clients, uint clientId, List<string> names)
        {
            List<string> list;
            if (clients.TryGetValue(clientId, out list))
            {
                list.RemoveAll(names.Contains);
            }
        }

        private void server_MessageReceivedEvent(TcpServer sender, uint clientId, StreamMessage message)
        {
            Request request = (Request)message.Type;
            byte[] body = message.Body;
            Console.WriteLine("client {0}: {1}", clientId, request);

            lock (syncRoot)
            {
                switch (request)
                {
                    case Request.GetAvailableFrames:
                        sender.Send(clientId, new StreamMessage(new AvailableFramesMessage(frameNames)));
                        break;
                    case Request.GetFramePosition:
                        int index = 0;
                        string name = ObjectSerializer.DeserializeString(body, ref index);
                        sender.Send(clientId, new StreamMessage(new FramePositionMessage(name, CurrentPose(name))));
                        break;
                    case Request.RegisterForFrameUpdates:
                        Register(positionClients, clientId, ReadNames(body));
                        break;
                    case Request.UnRegisterForFrameUpdates:
                        UnRegister(positionClients, clientId, ReadNames(body));
                        break;
                    case Request.RegisterForFrameContextUpdates:
                        Register(contextClients, clientId, ReadNames(body));
                        break;
                    case Request.UnRegisterForFrameContextUpdates:
                        UnRegister(contextClients, clientId, ReadNames(body));
                        break;
                    case Request.CompleteStatusData:
                        sender.Send(clientId, new StreamMessage((ushort)Request.CompleteStatusData, StatusData().Serialize()));
                        break;
                    default:
                        Console.WriteLine("  not served by the stand-in");
                        break;
                }
            }
        }

        // Called with syncRoot held.
        private MetrologyStatusData StatusData()
        {
            MetrologyStatusData status = new MetrologyStatusData();
            status.CalibratedTransmitters = CalibratedTransmitters;
            status.StableMonuments = StableMonuments;
            foreach (string name in frameNames)
            {
                Position3D pose = CurrentPose(name);
                FrameStatusData frame = new FrameStatusData(name);
                frame.Status = double.IsNaN(pose.X) ? FrameStableStatus.UnBuildable : FrameStableStatus.Stable;
                frame.Error = 0.0;
                status.Frames[name] = frame;
            }
            return status;
        }

        private void server_ClientDisconnectedEvent(TcpServer sender, uint clientId)
        {
            lock (syncRoot)
            {
                positionClients.Remove(clientId);
                contextClients.Remove(clientId);
            }
        }

        /// <summary>
        /// Every interval: moves each frame to its next pose, then sends it to the clients that
        /// registered for it.
        /// </summary>
        private void PushUpdates()
        {
            while (running)
            {
                Thread.Sleep(interval);
                lock (syncRoot)
                {
                    foreach (string name in frameNames)
                    {
                        poseIndex[name] = (poseIndex[name] + 1) % poses[name].Count;
                    }
                    foreach (KeyValuePair<uint, List<string>> client in positionClients)
                    {
                        foreach (string name in client.Value)
                        {
                            Position3D pose = CurrentPose(name);
                            if (pose != null)
                            {
                                server.Send(client.Key, new StreamMessage(new FramePositionMessage(name, pose)));
                            }
                        }
                    }
                    foreach (KeyValuePair<uint, List<string>> client in contextClients)
                    {
                        foreach (string name in client.Value)
                        {
                            Position3D pose = CurrentPose(name);
                            if (pose != null)
                            {
                                server.Send(client.Key, new StreamMessage(new FrameContextMessage(name, Context(name, pose))));
                            }
                        }
                    }
                }
            }
        }
    }
}
