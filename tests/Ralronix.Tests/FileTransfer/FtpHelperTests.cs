/*
 * Tests FtpHelper against a local FTP server that each test instance starts with its own empty
 * temporary root. Each test writes files and folders straight to disk under that root through
 * Local, then calls the helper and checks the outcome on disk or in the returned listing. The
 * tests cover directory creation, existence checks, flat and recursive listing, cancelling from
 * the progress event, and how server and connection failures reach the caller as MError.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Ralronix.CLR.Common;
using Ralronix.CLR.FileTransfer;
using Xunit;

namespace Ralronix.Tests.FileTransfer
{
    public class FtpHelperTests : IDisposable
    {
        /// <summary>
        /// The server is started in a field initializer, which runs before the constructor body, so
        /// its Address is already known when _ftp is built.
        /// </summary>
        readonly FtpServer _server = new FtpServer();
        readonly FtpHelper _ftp;

        public FtpHelperTests()
        {
            _ftp = new FtpHelper { IPAddress = _server.Address, Username = "user", Password = "pass" };
        }

        public void Dispose()
        {
            // The helper is disposed before the server it talks to; the server's Dispose also
            // deletes the root folder, together with every file the test wrote.
            _ftp.Dispose();
            _server.Dispose();
        }

        /// <summary>
        /// Maps a server path to its file on disk under the server's temporary root.
        /// </summary>
        string Local(string path) => Path.Combine(_server.Root, path);

        [Fact]
        public void CreateDirectoryMakesEveryMissingLevelAndSkipsExistingOnes()
        {
            // "/a" exists already: making it again would fail on the server.
            Directory.CreateDirectory(Local("a"));

            // Mixes backslash and slash separators; the second call repeats the whole existing
            // path with leading and trailing slashes and must not fail.
            _ftp.CreateDirectory(@"a\b/c");
            _ftp.CreateDirectory("/a/b/c/");

            Assert.True(Directory.Exists(Local("a/b/c")));
        }

        [Fact]
        public void FileExistsFindsFilesAndFoldersButNotMissingOnes()
        {
            Directory.CreateDirectory(Local("a/b"));
            File.WriteAllText(Local("a/f.txt"), "x");

            Assert.True(_ftp.FileExists("/a/f.txt"));
            Assert.True(_ftp.FileExists("/a/b"));
            // A folder is found with or without a trailing slash.
            Assert.True(_ftp.FileExists("/a/b/"));
            Assert.False(_ftp.FileExists("/a/g.txt"));
        }

        [Fact]
        public void ListDirectoryListsAFolderAndRecursivelyItsSubfolders()
        {
            Directory.CreateDirectory(Local("a/b"));
            // Names holding '#' and '%41' must come back literally, so '%41' is not decoded into
            // another character.
            Directory.CreateDirectory(Local("a/hash#dir"));
            Directory.CreateDirectory(Local("a/pct%41dir"));
            File.WriteAllText(Local("a/my file.txt"), "12345");
            File.WriteAllText(Local("a/b/c.txt"), "x");
            File.WriteAllText(Local("a/pct%41dir/d.txt"), "x");

            List<IFtpFileInfo> top = _ftp.ListDirectory("a", false);
            // A relative path and the root both yield names that start with "/".
            List<IFtpFileInfo> all = _ftp.ListDirectory("/", true);

            // A folder's size is the file system's, so only the file's is compared.
            Assert.Equal(new[] { "/a/b", "/a/hash#dir", "/a/my file.txt", "/a/pct%41dir" }, top.Select(i => i.FullName).OrderBy(s => s, StringComparer.Ordinal));
            // "12345" is written as five bytes, so the size is 5.
            Assert.Equal(5, top.Single(i => !i.IsDirectory).Size);
            Assert.Equal(new[] { "/a", "/a/b", "/a/b/c.txt", "/a/hash#dir", "/a/my file.txt", "/a/pct%41dir", "/a/pct%41dir/d.txt" },
                all.Select(i => i.FullName).OrderBy(s => s, StringComparer.Ordinal));
            // Sorted ordinally, the names run /a, /a/b, /a/b/c.txt, /a/hash#dir, /a/my file.txt,
            // /a/pct%41dir, /a/pct%41dir/d.txt, which gives this directory pattern.
            Assert.Equal(new[] { true, true, false, true, false, true, false }, all.OrderBy(i => i.FullName, StringComparer.Ordinal).Select(i => i.IsDirectory));
        }

        [Fact]
        public void ProgressHandlerThatSetsCancelStopsTheTransfer()
        {
            File.WriteAllText(Local("f1.txt"), "x");
            File.WriteAllText(Local("f2.txt"), "x");
            var seen = new List<string>();
            _ftp.TransferProgress += (s, e) =>
            {
                seen.Add(e.CurrentFileName + " " + e.CurrentFileProgress + "/" + e.CurrentFileSize);
                e.Cancel = true;
            };

            Assert.Throws<MUserCancelledException>(() => _ftp.ListDirectory("/", false));
            // The root holds two files, so the first event reports item 1 of 2; no second event
            // follows once Cancel is set.
            Assert.Equal(new[] { "/ 1/2" }, seen);
        }

        [Fact]
        public void ServerErrorSurfacesThroughMErrorWithTheServersMessage()
        {
            MError error = Assert.Throws<MError>(() => _ftp.ListDirectory("/missing", false));

            // The message carries the server's reply, code and text, followed by the requested
            // path.
            Assert.Equal("ListDirectory failed: errMsg=550 No such file or directory., path=/missing", error.Message);
        }

        [Fact]
        public void NoServerSurfacesThroughMErrorWithTheFailure()
        {
            // Binding port 0 lets the system choose a port; stopping the listener leaves nothing
            // listening there, so the connection is refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _ftp.IPAddress = "127.0.0.1:" + port;

            MError error = Assert.Throws<MError>(() => _ftp.ListDirectory("/", false));

            // The wording of the connection failure varies, so only the message's fixed prefix and
            // suffix are checked.
            Assert.StartsWith("ListDirectory failed: errMsg=", error.Message);
            Assert.EndsWith(", path=/", error.Message);
        }
    }
}
