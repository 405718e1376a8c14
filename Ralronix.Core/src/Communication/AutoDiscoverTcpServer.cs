using System;
using System.Net;
using System.Net.Sockets;
namespace Ralronix.Core.Communication
{
    /// <summary>
    /// Returns false to ignore a discovery request from the given sender.
    /// </summary>
    public delegate bool ValidateRequestDelegate(EndPoint RemoteEndPoint, byte[] data);

    /// <summary>
    /// TCP server that also joins a multicast group and replies to discovery requests with its own
    /// listening endpoint.
    /// </summary>
    public sealed class AutoDiscoverTcpServer : TcpServer
    {
        #region Member Variables
        private MulticastConnection multicastConnection;
        private DataReceivedDelegate multicastDataReceivedDelegate;
        private IPEndPoint groupEndPoint;
        private ValidateRequestDelegate requestValidation;
        #endregion Member Variables

        #region Cosntructors
        /// <summary>
        /// Port 0 lets the system choose a free port; discovery then reports the actual bound port.
        /// </summary>
        public AutoDiscoverTcpServer(IPEndPoint groupEndPoint) : this(groupEndPoint, 0)
        {
        }

        public AutoDiscoverTcpServer(IPEndPoint groupEndPoint, Int32 serverPort) : this(groupEndPoint, (IPAddress)null, serverPort)
        {

        }

        public AutoDiscoverTcpServer(IPEndPoint groupEndPoint, IPEndPoint serverAddress)
            : this(groupEndPoint, serverAddress.Address, serverAddress.Port)
        {
        }

        public AutoDiscoverTcpServer(IPEndPoint groupEndPoint, IPAddress serverAddress, Int32 serverPort)
            : base(serverAddress, serverPort)
        {
            this.groupEndPoint = groupEndPoint;
            // There is a problem with the current .NET framework where delegates of the same signature which are in different
            // instances return different integers that are not unique, which produces problems when attempting to combine and remove
            // delegates from a Multicast event
            this.multicastDataReceivedDelegate = new DataReceivedDelegate(multicastConnection_DataReceivedEvent);
        }
        #endregion Constructors

        #region Base Class Overrides
        public override void Start()
        {
            if (Listening)
                return;

            try
            {
                // We start up the MulticastConnection
                this.multicastConnection = new MulticastConnection(this.groupEndPoint);
                this.multicastConnection.DataReceivedEvent += multicastDataReceivedDelegate;
                // We just perform a normal start up
                base.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public override void Stop()
        {
            if (!Listening)
                return;

            try
            {
                // Unsubscribe from the multicast data
                multicastConnection.DataReceivedEvent -= multicastDataReceivedDelegate;
                multicastConnection.Dispose();
            }
            finally
            {
                // Perform the standard TcpServer stop
                base.Stop();
            }
        }
        #endregion Base Class Overrides

        #region Add/Remove Methods
        public void RegisterClientValidationMethod(ValidateRequestDelegate validationMethod)
        {
            // Replaces any earlier validator; null accepts every request.
            requestValidation = validationMethod;
        }
        #endregion Add/Remove Methods

        #region Internal Callback Methods
        private void multicastConnection_DataReceivedEvent(UdpConnection sender, DataEventArgs e)
        {
            try
            {
                // Perform the validation of the client request according to the specified delegate
                if (requestValidation != null && !requestValidation(e.Remote, e.Data))
                    // If the validation results in an invalid response we just discard it
                    return;

                // We serialize the local endpoint data
                SocketAddress socketAddress = this.LocalEndPoint.Serialize();

                // We create a new byte buffer to send the data
                byte[] buffer = new byte[socketAddress.Size];

                // We copy the valid elements in the byte array which make reference to the packed socket address
                for (int i = 0; i < socketAddress.Size; i++)
                    buffer[i] = socketAddress[i];

                // We send the serialized local end point to the client
                sender.Send(buffer, e.Remote);
            }
            catch (Exception)
            {
                // If an exception happens we just silently discard the error because this is an anonymous client
            }
        }
        #endregion Internal Callback Methods
    }
}
