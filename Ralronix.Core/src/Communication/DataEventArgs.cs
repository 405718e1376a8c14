/*
 * Carries a remote IPEndPoint and a byte array to event handlers; both are stored as passed and
 * exposed read-only, the array without a copy.
 */
using System;
using System.Net;

namespace Ralronix.Core.Communication
{
    public class DataEventArgs : EventArgs
    {
        private IPEndPoint remote;
        private byte[] data;

        public DataEventArgs(IPEndPoint remote, byte[] data)
        {
            this.remote = remote;
            this.data = data;
        }

        public IPEndPoint Remote
        {
            get { return remote; }
        }

        public byte[] Data
        {
            get { return data; }
        }
    }
}
