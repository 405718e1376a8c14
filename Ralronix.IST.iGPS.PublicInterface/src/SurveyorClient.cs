using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading;
using Ralronix.Core.Communication;
using Ralronix.Core.Math;
using Ralronix.MetrologyData.StatusData;

namespace Ralronix.IST.iGPS.PublicInterface
{
    /// <summary>
    /// The client of the metrology (surveyor) server. Requests go out as StreamMessages whose type is
    /// the Request code; a frame name is sent as a string and a list of frame names in the
    /// AvailableFramesMessage layout. Blocking requests wait for their answer up to five seconds.
    /// Pushed frame and frame context updates are handed to the callbacks registered per frame name
    /// on a thread of their own, so a slow or failing callback does not stop the receiving.
    /// </summary>
    public class SurveyorClient
    {
        #region Member Variables
        private TcpConnection connection;
        private readonly object syncRoot = new object();
        private readonly object requestLock = new object();

        private Dictionary<string, FrameUpdateDelegate> frameCallbacks;
        private Dictionary<string, FrameContextUpdateDelegate> contextCallbacks;

        // The request waiting for its answer: the message type expected and, for a frame position,
        // the frame name.
        private ushort pendingType;
        private string pendingName;
        private StreamMessage reply;

        private Queue<ThreadStart> updates;
        private Thread dispatchThread;
        private bool dispatching;
        private int replyTimeout;
        #endregion Member Variables

        /// <summary>
        /// Raised when the connection to the server fails.
        /// </summary>
        public event SurveyorConnectionLostDelegate ConnectionLostEvent;

        /// <summary>
        /// Creates a client that is not connected yet.
        /// </summary>
        public SurveyorClient()
        {
            frameCallbacks = new Dictionary<string, FrameUpdateDelegate>();
            contextCallbacks = new Dictionary<string, FrameContextUpdateDelegate>();
            updates = new Queue<ThreadStart>();
            replyTimeout = 5000;
        }

        #region Connection
        /// <summary>
        /// Connects to the server; blocks until connected, and throws when the server cannot be reached.
        /// </summary>
        public void Connect(IPEndPoint serverEndPoint)
        {
            Disconnect();

            TcpConnection newConnection = new TcpConnection();
            newConnection.MessageReceivedEvent += connection_MessageReceivedEvent;
            newConnection.ConnectionLostEvent += connection_ConnectionLostEvent;

            lock (syncRoot)
            {
                dispatching = true;
                dispatchThread = new Thread(DispatchUpdates);
                dispatchThread.IsBackground = true;
                dispatchThread.Start();
            }

            connection = newConnection;
            try
            {
                connection.Connect(serverEndPoint);
            }
            catch
            {
                Disconnect();
                throw;
            }
        }

        /// <summary>
        /// Closes the connection and forgets every registered callback; safe when never connected.
        /// </summary>
        public void Disconnect()
        {
            TcpConnection oldConnection = connection;
            connection = null;
            if (oldConnection != null)
            {
                oldConnection.MessageReceivedEvent -= connection_MessageReceivedEvent;
                oldConnection.ConnectionLostEvent -= connection_ConnectionLostEvent;
                oldConnection.Disconnect();
            }

            lock (syncRoot)
            {
                frameCallbacks.Clear();
                contextCallbacks.Clear();
                updates.Clear();
                dispatching = false;
                Monitor.PulseAll(syncRoot);
            }
        }
        #endregion Connection

        #region Requests
        /// <summary>
        /// The names of the frames the server serves; empty when it does not answer.
        /// </summary>
        public ReadOnlyCollection<string> GetAvailableFrames()
        {
            AvailableFramesMessage message = new AvailableFramesMessage();
            StreamMessage answer = SendRequest(Request.GetAvailableFrames, new byte[0], AvailableFramesMessage.TypeId, null);
            if (answer != null)
            {
                int index = 0;
                message.Deserialize(answer.Body, ref index);
            }
            return message.AvailableFrames;
        }

        /// <summary>
        /// The current position of the frame, or null when the server has none or does not answer.
        /// </summary>
        public Position3D GetFramePosition(string frameName)
        {
            StreamMessage answer = SendRequest(Request.GetFramePosition, ObjectSerializer.Serialize(frameName), FramePositionMessage.TypeId, frameName);
            if (answer == null)
            {
                return null;
            }
            FramePositionMessage message = new FramePositionMessage();
            int index = 0;
            message.Deserialize(answer.Body, ref index);
            return message.Position;
        }

        /// <summary>
        /// The whole status of the metrology network, or null when the server does not answer.
        /// </summary>
        public IMetrologyDeviceStatus GetCompleteStatusData()
        {
            StreamMessage answer = SendRequest(Request.CompleteStatusData, new byte[0], (ushort)Request.CompleteStatusData, null);
            if (answer == null)
            {
                return null;
            }
            MetrologyStatusData status = new MetrologyStatusData();
            int index = 0;
            status.Deserialize(answer.Body, ref index);
            return status;
        }

        /// <summary>
        /// Asks the server to push the position of each frame, and hands it to the callback.
        /// </summary>
        public void RegisterForFrameUpdates(IEnumerable<string> frameNames, FrameUpdateDelegate callback)
        {
            List<string> names = new List<string>(frameNames);
            lock (syncRoot)
            {
                foreach (string name in names)
                {
                    frameCallbacks[name] = callback;
                }
            }
            Send(Request.RegisterForFrameUpdates, names);
        }

        /// <summary>
        /// Asks the server to push the status context of each frame, and hands it to the callback.
        /// </summary>
        public void RegisterForFrameContextUpdates(IEnumerable<string> frameNames, FrameContextUpdateDelegate callback)
        {
            List<string> names = new List<string>(frameNames);
            lock (syncRoot)
            {
                foreach (string name in names)
                {
                    contextCallbacks[name] = callback;
                }
            }
            Send(Request.RegisterForFrameContextUpdates, names);
        }

        /// <summary>
        /// Ends the position updates of the frames, and their context updates where they have any.
        /// </summary>
        public void UnRegisterForFrameUpdates(IEnumerable<string> frameNames)
        {
            List<string> names = new List<string>(frameNames);
            List<string> contextNames = new List<string>();
            lock (syncRoot)
            {
                foreach (string name in names)
                {
                    frameCallbacks.Remove(name);
                    if (contextCallbacks.Remove(name))
                    {
                        contextNames.Add(name);
                    }
                }
            }
            Send(Request.UnRegisterForFrameUpdates, names);
            if (contextNames.Count > 0)
            {
                Send(Request.UnRegisterForFrameContextUpdates, contextNames);
            }
        }

        private void Send(Request request, List<string> frameNames)
        {
            Send(request, new AvailableFramesMessage(frameNames).Serialize());
        }

        private void Send(Request request, byte[] body)
        {
            TcpConnection current = connection;
            if (current != null)
            {
                current.Send(new StreamMessage((ushort)request, body));
            }
        }

        /// <summary>
        /// Sends the request and waits for the message of the expected type (and frame name).
        /// </summary>
        private StreamMessage SendRequest(Request request, byte[] body, ushort replyType, string frameName)
        {
            lock (requestLock)
            {
                lock (syncRoot)
                {
                    pendingType = replyType;
                    pendingName = frameName;
                    reply = null;
                }

                Send(request, body);

                lock (syncRoot)
                {
                    DateTime deadline = DateTime.Now.AddMilliseconds(replyTimeout);
                    while (reply == null)
                    {
                        TimeSpan left = deadline - DateTime.Now;
                        if (left <= TimeSpan.Zero)
                        {
                            break;
                        }
                        Monitor.Wait(syncRoot, left);
                    }
                    StreamMessage answer = reply;
                    pendingType = 0;
                    pendingName = null;
                    reply = null;
                    return answer;
                }
            }
        }
        #endregion Requests

        #region Receiving
        private void connection_MessageReceivedEvent(object sender, StreamMessage message)
        {
            ushort type = message.Type;
            int index = 0;

            lock (syncRoot)
            {
                if (type == FramePositionMessage.TypeId)
                {
                    FramePositionMessage position = new FramePositionMessage();
                    position.Deserialize(message.Body, ref index);

                    FrameUpdateDelegate callback;
                    if (pendingType == type && pendingName == position.Name)
                    {
                        Answer(message);
                    }
                    else if (frameCallbacks.TryGetValue(position.Name, out callback))
                    {
                        Enqueue(delegate { callback(position.Name, position.Position); });
                    }
                }
                else if (type == FrameContextMessage.TypeId)
                {
                    FrameContextMessage context = new FrameContextMessage();
                    context.Deserialize(message.Body, ref index);

                    FrameContextUpdateDelegate callback;
                    if (contextCallbacks.TryGetValue(context.Name, out callback))
                    {
                        Enqueue(delegate { callback(context.Name, context.FrameContext); });
                    }
                }
                else if (pendingType == type)
                {
                    Answer(message);
                }
            }
        }

        // Called with syncRoot held.
        private void Answer(StreamMessage message)
        {
            reply = message;
            Monitor.PulseAll(syncRoot);
        }

        // Called with syncRoot held.
        private void Enqueue(ThreadStart update)
        {
            updates.Enqueue(update);
            Monitor.PulseAll(syncRoot);
        }

        /// <summary>
        /// Runs the queued updates in order until Disconnect; a callback's exception is written to
        /// the error output and the next update runs.
        /// </summary>
        private void DispatchUpdates()
        {
            while (true)
            {
                ThreadStart update;
                lock (syncRoot)
                {
                    while (dispatching && updates.Count == 0 && Thread.CurrentThread == dispatchThread)
                    {
                        Monitor.Wait(syncRoot);
                    }
                    if (!dispatching || Thread.CurrentThread != dispatchThread)
                    {
                        return;
                    }
                    update = updates.Dequeue();
                }

                try
                {
                    update();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("Frame update callback exception: " + ex);
                }
            }
        }

        private void connection_ConnectionLostEvent(object sender, Exception ex)
        {
            if (ConnectionLostEvent != null)
            {
                ConnectionLostEvent(this, ex);
            }
        }
        #endregion Receiving
    }
}
