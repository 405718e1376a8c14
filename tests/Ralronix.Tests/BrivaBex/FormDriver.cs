using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using BrivaBex;
using Xunit;

namespace Ralronix.Tests.BrivaBex
{
    /// <summary>
    /// Shows BrivaBex's main window on the test thread (settings from the test project's App.config:
    /// data-out on an ephemeral port, Client=SA) and reaches its handlers and fields.
    /// </summary>
    internal sealed class FormDriver : IDisposable
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        public readonly FormAvailableFrames Form;
        private readonly List<TcpClient> _clients = new List<TcpClient>();

        public FormDriver()
        {
            Form = new FormAvailableFrames();
            Form.Show();
        }

        public T Get<T>(string field)
        {
            return (T)typeof(FormAvailableFrames).GetField(field, Any).GetValue(Form);
        }

        public object Call(string method, params object[] args)
        {
            try
            {
                return typeof(FormAvailableFrames).GetMethod(method, Any).Invoke(Form, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        public void Click(string handler)
        {
            Call(handler, Form, EventArgs.Empty);
        }

        public string Log
        {
            get { return Get<TextBox>("textBoxLog").Text; }
        }

        /// <summary>
        /// Ticks PowerINSPECT. Its handler also opens the hand-held button port, which a test
        /// machine may lack; that failure is not what these tests look at.
        /// </summary>
        public void TickPowerInspect()
        {
            try
            {
                Get<CheckBox>("checkBoxPowerInspect").Checked = true;
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// A client of the data-out port, once the form has taken it.
        /// </summary>
        public NetworkStream ConnectDataOutClient()
        {
            int port = ((IPEndPoint)Get<TcpListener>("listener").LocalEndpoint).Port;
            List<NetworkStream> taken = Get<List<NetworkStream>>("clients");
            int before = taken.Count;
            TcpClient client = new TcpClient();
            client.Connect(IPAddress.Loopback, port);
            client.ReceiveTimeout = 5000;
            _clients.Add(client);
            WaitFor(() => taken.Count > before);
            return client.GetStream();
        }

        /// <summary>
        /// Reads one data-out message: ASCII up to its NUL byte.
        /// </summary>
        public static string ReadMessage(NetworkStream stream)
        {
            StringBuilder message = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) > 0)
            {
                message.Append((char)b);
            }
            Assert.True(b == 0, "data-out message not ended by NUL: " + message);
            return message.ToString();
        }

        /// <summary>
        /// Runs the window's messages until the condition holds (at most 10 s).
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < 10000, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        public void Dispose()
        {
            foreach (TcpClient client in _clients)
            {
                client.Close();
            }
            Get<TcpListener>("listener").Stop();
            if (!Form.IsDisposed)
            {
                Form.Close();
                Form.Dispose();
            }
        }
    }
}
