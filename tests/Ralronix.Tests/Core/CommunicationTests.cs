/*
 * Exercises TCP message exchange and UDP server discovery over loopback, using real sockets. Each
 * server binds to port 0 and is reached through the LocalEndPoint it reports. Event handlers run
 * on other threads, so they append to lists under a lock, and the test thread polls those lists
 * with WaitFor instead of assuming delivery is immediate. Messages are built with Msg and compared
 * as "type:body" strings made by Text. Every test stops its server in a finally block so the port
 * is released even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Ralronix.Core.Communication;
using Xunit;

namespace Ralronix.Tests.Core
{
    public class CommunicationTests
    {
        /// <summary>
        /// Polls the condition every 10 ms until it holds or the deadline passes. It returns false
        /// on timeout, so Assert.True fails instead of hanging. With the default 3000 ms that is
        /// roughly 300 polls at most.
        /// </summary>
        static bool WaitFor(Func<bool> condition, int ms = 3000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Thread.Sleep(10);
            }
            return true;
        }

        static StreamMessage Msg(ushort type, string text)
        {
            // The body is the UTF-8 encoding of the text, so Text can decode it back exactly.
            return new StreamMessage(type, Encoding.UTF8.GetBytes(text));
        }

        static string Text(StreamMessage m)
        {
            // For example, Msg(7, "single") renders as "7:single".
            return m.Type + ":" + Encoding.UTF8.GetString(m.Body);
        }

        [Fact]
        public void Job1_server_and_connection_exchange_messages_and_report_connection_events()
        {
            // Port 0 lets the operating system pick a free port, so parallel runs do not collide.
            var server = new TcpServer(IPAddress.Loopback, 0);
            var connected = new List<uint>();
            var disconnected = new List<uint>();
            var atServer = new List<string>();
            var atClient = new List<string>();
            Exception lost = null;
            // The lock guards each list against the test thread reading its Count while a receive
            // thread adds to it.
            server.ClientConnectedEvent += (s, id) => { lock (connected) connected.Add(id); };
            server.ClientDisconnectedEvent += (s, id) => { lock (disconnected) disconnected.Add(id); };
            server.MessageReceivedEvent += (s, id, m) => { lock (atServer) atServer.Add(id + "/" + Text(m)); };
            server.Start();
            var client = new TcpConnection();
            client.MessageReceivedEvent += (s, m) => { lock (atClient) atClient.Add(Text(m)); };
            client.ConnectionLostEvent += (s, ex) => lost = ex;
            try
            {
                client.Connect(server.LocalEndPoint);
                Assert.True(WaitFor(() => connected.Count == 1));
                // The server addresses each client by the id its connected event reported, and the
                // server prefixes that id to every received message.
                uint id = connected[0];

                // Each send is awaited before the next one, so the count reaches 1, 2 and 3 in
                // turn.
                for (ushort i = 1; i <= 3; i++)
                {
                    client.Send(Msg(i, "to server " + i));
                    Assert.True(WaitFor(() => atServer.Count == i));
                }
                Assert.Equal(new[] { id + "/1:to server 1", id + "/2:to server 2", id + "/3:to server 3" }, atServer);

                server.Send(id, Msg(7, "single"));
                Assert.True(WaitFor(() => atClient.Count == 1));
                // Two messages and the first 4 bytes of a third (less than its header) in one read,
                // then the rest of the third and a fourth in the next one.
                byte[] a = Msg(8, "alpha").BufferAsArray(), b = Msg(9, "bravo, a longer body").BufferAsArray();
                byte[] c = Msg(10, "charlie").BufferAsArray(), d = Msg(11, "delta").BufferAsArray();
                // One send carries a, b and a 4-byte fragment of c. The count reaching 3 shows
                // that the two whole messages are delivered without waiting for the incomplete
                // third.
                server.Send(id, a.Concat(b).Concat(c.Take(4)).ToArray());
                Assert.True(WaitFor(() => atClient.Count == 3));
                // The pause lets the client consume the fragment on its own before the rest
                // arrives as a separate read.
                Thread.Sleep(100);
                // The third message can only come out right if the 4 bytes kept from the earlier
                // read are joined with this remainder.
                server.Send(id, c.Skip(4).Concat(d).ToArray());
                Assert.True(WaitFor(() => atClient.Count == 5));
                Assert.Equal(new[] { "7:single", "8:alpha", "9:bravo, a longer body", "10:charlie", "11:delta" }, atClient);

                client.Disconnect();
                Assert.True(WaitFor(() => disconnected.Count == 1));
                Assert.Equal(id, disconnected[0]);
                // The server's client count drops back to 0 once the disconnect event has fired.
                Assert.Equal(0, server.ConnectedClients);
                // The client's own Disconnect is no loss.
                Assert.Null(lost);

                // A second client; the server stops under it and the client sees the loss unasked.
                client.Connect(server.LocalEndPoint);
                // The list still holds the first id, so the second connection makes the count 2.
                Assert.True(WaitFor(() => connected.Count == 2));
                // Stopping the server closes the second client's socket from the far end, which
                // must raise ConnectionLostEvent with a non-null exception.
                server.Stop();
                Assert.True(WaitFor(() => lost != null));
            }
            finally
            {
                // This runs on both paths, so after a successful run Disconnect and Stop are each
                // called a second time.
                client.Disconnect();
                server.Stop();
            }
        }

        [Fact]
        public void Server_reassembles_messages_that_share_or_split_reads()
        {
            var server = new TcpServer(IPAddress.Loopback, 0);
            var atServer = new List<string>();
            server.MessageReceivedEvent += (s, id, m) => { lock (atServer) atServer.Add(Text(m)); };
            server.Start();
            try
            {
                // A raw socket bypasses TcpConnection, so the test controls exactly how the bytes
                // are split.
                using (var raw = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    // Disabling Nagle's algorithm stops the operating system from holding back or
                    // merging the two small sends.
                    raw.NoDelay = true;
                    raw.Connect(server.LocalEndPoint);
                    byte[] a = Msg(1, "one").BufferAsArray(), b = Msg(2, "two, longer than one").BufferAsArray();
                    byte[] c = Msg(3, "three").BufferAsArray();
                    // The first send holds all of message one plus the first 10 bytes of message
                    // two.
                    raw.Send(a.Concat(b.Take(10)).ToArray());
                    Thread.Sleep(100);
                    // The remainder of message two and all of message three follow in a second
                    // read.
                    raw.Send(b.Skip(10).Concat(c).ToArray());
                    Assert.True(WaitFor(() => atServer.Count == 3));
                    Assert.Equal(new[] { "1:one", "2:two, longer than one", "3:three" }, atServer);
                }
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void Server_closes_the_socket_of_a_client_that_ends_the_connection()
        {
            var server = new TcpServer(IPAddress.Loopback, 0);
            int disconnected = 0;
            server.ClientDisconnectedEvent += (s, id) => disconnected++;
            server.Start();
            try
            {
                using (var raw = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    raw.Connect(server.LocalEndPoint);
                    // Shutting down only the send side delivers end of data to the server while
                    // this socket can still receive.
                    raw.Shutdown(SocketShutdown.Send);
                    Assert.True(WaitFor(() => disconnected == 1));
                    // The server's close is the end of data on this side.
                    raw.ReceiveTimeout = 3000;
                    // A return of 0 bytes means an orderly close from the server.
                    Assert.Equal(0, raw.Receive(new byte[1]));
                }
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void Connect_again_drops_the_old_socket_without_a_lost_event()
        {
            var server = new TcpServer(IPAddress.Loopback, 0);
            var connected = new List<uint>();
            server.ClientConnectedEvent += (s, id) => { lock (connected) connected.Add(id); };
            server.Start();
            var client = new TcpConnection();
            var atClient = new List<string>();
            Exception lost = null;
            client.MessageReceivedEvent += (s, m) => { lock (atClient) atClient.Add(Text(m)); };
            client.ConnectionLostEvent += (s, ex) => lost = ex;
            try
            {
                // Connect is called twenty times without Disconnect in between, and each call
                // shows up at the server as a new client.
                for (int i = 1; i <= 20; i++)
                {
                    client.Connect(server.LocalEndPoint);
                    Assert.True(WaitFor(() => connected.Count == i));
                }
                // Index 19 is the twentieth, and only live, connection.
                server.Send(connected[19], Msg(5, "after reconnect"));
                Assert.True(WaitFor(() => atClient.Count == 1));
                // The extra wait gives any late loss event from the nineteen dropped sockets time
                // to arrive before lost is checked.
                Thread.Sleep(300);
                Assert.Null(lost);
                // Exactly one message arrives, so none reached the client through an old socket.
                Assert.Equal(new[] { "5:after reconnect" }, atClient);
            }
            finally
            {
                client.Disconnect();
                server.Stop();
            }
        }

        static int FreeUdpPort()
        {
            // Binding to port 0 and disposing the client yields a UDP port number that the
            // discovery server can then bind.
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            }
        }

        [Fact]
        public void Job2_FindServers_finds_an_AutoDiscoverTcpServer_on_loopback()
        {
            // Discovery traffic is aimed at loopback, so the test stays off the network.
            var group = new IPEndPoint(IPAddress.Loopback, FreeUdpPort());
            var server = new AutoDiscoverTcpServer(group, IPAddress.Loopback, 0);
            server.Start();
            try
            {
                var found = new List<IPEndPoint>();
                // The callback receives a name and an endpoint, and only the endpoint is kept.
                TcpConnection.FindServers(group, (name, ep) => { lock (found) found.Add(ep); }, 3000, 1);
                Assert.True(WaitFor(() => found.Count == 1));
                // The endpoint from the discovery reply equals the server's own endpoint, so it
                // can be passed straight to Connect.
                Assert.Equal(server.LocalEndPoint, found[0]);

                var client = new TcpConnection();
                client.Connect(found[0]);
                Assert.True(WaitFor(() => server.ConnectedClients == 1));
                client.Disconnect();
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void Discovery_answers_only_requests_the_validator_accepts()
        {
            var group = new IPEndPoint(IPAddress.Loopback, FreeUdpPort());
            var server = new AutoDiscoverTcpServer(group, IPAddress.Loopback, 0);
            byte[] key = Encoding.ASCII.GetBytes("surveyor");
            // The validator answers only requests whose data is exactly the ASCII bytes of
            // "surveyor".
            server.RegisterClientValidationMethod((remote, data) => data.SequenceEqual(key));
            server.Start();
            try
            {
                var withoutKey = new List<IPEndPoint>();
                // This first search sends no key, so the validator should reject it.
                TcpConnection.FindServers(group, (name, ep) => withoutKey.Add(ep), 400, 1);
                var withKey = new List<IPEndPoint>();
                TcpConnection.FindServers(group, (name, ep) => withKey.Add(ep), key, 3000, 1);
                Assert.True(WaitFor(() => withKey.Count == 1));
                // Waiting after the keyed search succeeds gives any late reply to the keyless
                // search time to be counted before the empty check.
                Thread.Sleep(500);
                Assert.Empty(withoutKey);
                // Only the port is compared, since the check is that the reply names this server's
                // TCP port.
                Assert.Equal(server.LocalPort, withKey[0].Port);
            }
            finally
            {
                server.Stop();
            }
            // After Stop the group port is free again.
            using (var again = new UdpClient(group)) { }
        }
    }
}
