using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace Ralronix.Tests.FileTransfer
{
    /// <summary>
    /// Debian's pyftpdlib on 127.0.0.1 with a free port and a fresh temp root, writable by user/pass;
    /// Dispose stops it and removes the root.
    /// </summary>
    sealed class FtpServer : IDisposable
    {
        readonly Process _process;

        public string Root { get; }
        public string Address { get; private set; }

        public FtpServer()
        {
            Root = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
            var started = new ManualResetEventSlim();
            _process = new Process
            {
                StartInfo = new ProcessStartInfo("/usr/bin/python3",
                    "-m pyftpdlib -i 127.0.0.1 -p 0 -w -u user -P pass -d \"" + Root + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                },
            };
            // The log goes to stderr and is drained all along; its start line gives the port.
            _process.ErrorDataReceived += (s, e) =>
            {
                Match m = Regex.Match(e.Data ?? "", @"starting FTP server on (127\.0\.0\.1:\d+)");
                if (m.Success)
                {
                    Address = m.Groups[1].Value;
                    started.Set();
                }
            };
            _process.Start();
            _process.BeginErrorReadLine();
            _process.BeginOutputReadLine();
            if (!started.Wait(TimeSpan.FromSeconds(20)))
            {
                Dispose();
                throw new InvalidOperationException("pyftpdlib did not start");
            }
        }

        public void Dispose()
        {
            if (!_process.HasExited)
            {
                _process.Kill();
                _process.WaitForExit(5000);
            }
            _process.Dispose();
            Directory.Delete(Root, true);
        }
    }
}
