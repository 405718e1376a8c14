/*
 * FtpHelper performs FTP operations on the internet handle in m_internet, using an address, user
 * name and password that callers set as properties. CreateDirectory walks the path one segment at
 * a time and creates each segment that FileExists cannot find. FileExists lists the parent
 * directory through ListDirectoryHelper and looks for a matching entry name. ListDirectory lists a
 * root directory and, when asked to be recursive, every directory below it. Failures go through
 * the ThrowLastFtpError overloads into MError.Throw. RaiseProgressEvent lets a subscriber cancel a
 * transfer, and Dispose closes the handle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ralronix.CLR.Common;

namespace Ralronix.CLR.FileTransfer
{
	public partial class FtpHelper : IDisposable
	{
		#region TransferProgress event and handler

		public event EventHandler<LRFileTransferProgressEventArgs> TransferProgress;

		#endregion  		// TransferProgress event and handler

		#region Fields
		string m_username = null;
		string m_password = null;
		string m_ipAddress = null;
		IntPtr m_internet = IntPtr.Zero;
		#endregion

		#region Members
		public string IPAddress 
		{ 
			set { m_ipAddress = value; }
			get { return m_ipAddress; } 
		}

		public string Username 
		{ 
			set { m_username = value; }
			get { return m_username; }
		}

		public string Password 
		{ 
			get { return m_password; }
			set { m_password = value; } 
		}
		#endregion

		#region Interface
		public void CreateDirectory(string path)
		{
            // Splitting on both separators means mixed slashes work. Empty tokens from leading,
            // doubled or trailing separators are skipped. Example: "a\b/" gives the tokens "a",
            // "b" and "", so the method checks "/a" and then "/a/b" and creates only those
            // missing.
            char[] pathDelimiters = {@"\"[0], @"/"[0] };
            string[] tokens = path.Split(pathDelimiters);
			string newPath = "";
			int i = 0;
			while (i < tokens.Length)
			{
				string token = tokens[i];
				if (token.Length > 0)
				{
					newPath += "/" + token;
					if (!FileExists(newPath))
					{
						CreateDirectoryHelper(newPath);
					}
				}
                ++i;
			}
		}


		public bool FileExists(string file)
		{
			// At least on one sftp server, if the file name ends with a slash
            // it will return TRUE even if the file does not exist.  Let's try to figure
            // out if the final token is there itself.

            string fileName = file;

            // The trailing slash is removed so that GetFileName returns the last segment rather
            // than an empty name. Example: "/a/b/" becomes "/a/b", which gives dir "/a" after the
            // Replace and name "b".
            if (file.EndsWith("/"))
                fileName = file.Substring(0, file.Length - 1);

            string dir = Path.GetDirectoryName(fileName);

			// GetDirectoryName can return backslashes on Windows, so they are converted back to
			// the forward slashes used for FTP paths.
			dir = dir.Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

			string name = Path.GetFileName(fileName);

			List<IFtpFileInfo> dirlisting = ListDirectoryHelper(dir);
			int index = 0;
			while (index < dirlisting.Count)
			{
				// This is an exact, case-sensitive match against each entry name in the listing.
				if (dirlisting[index].Name == name)
				{
					return true;
				}
                ++index;
			}
			return false;
		}

        public List<IFtpFileInfo> ListDirectory(string path, bool recursive)
        {
            List<IFtpFileInfo> list = new List<IFtpFileInfo>();


            Stack<string> searchDirectories = new Stack<string>();

            // Convert path to forward slashes with leading slash for root
            string rootPath =
                path.Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            // The root is always given a leading slash, and an empty path becomes "/".
            if (rootPath.Length == 0 || rootPath[0] != '/')
                rootPath = "/" + rootPath;


            searchDirectories.Push(rootPath);

            while (searchDirectories.Count > 0)
            {
                // pop the next directory
                string curDir = searchDirectories.Pop();

                // Each directory popped is listed once. Its subdirectories are pushed onto the
                // stack, so the traversal is depth-first. A directory's entries are added before
                // any of its children's entries.
                List<IFtpFileInfo> infolist = ListDirectoryHelper(curDir);

                if (recursive)
                {
                    int index = 0;
                    while (index < infolist.Count)
                    {
                        IFtpFileInfo info = infolist[index];
                        if (info.IsDirectory)
                        {
                            // FullName already uses forward slashes, so the pushed paths keep the
                            // same form as rootPath.
                            searchDirectories.Push(info.FullName);
                        }
                        ++index;
                    }

                }
                list.AddRange(infolist);
            }

            return list;
        }

		#endregion  		// Interface

        #region Helper Methods

        /// <summary>
        /// All three overloads pass GetLastFtpError under the key "errMsg", followed by zero, one
        /// or two extra name/value pairs.
        /// </summary>
        void ThrowLastFtpError(string action, string paramName1, string paramVal1, string paramName2, string paramVal2)
        {
            MError.Throw(action, "errMsg", GetLastFtpError(), paramName1, paramVal1, paramName2, paramVal2);
        }

        void ThrowLastFtpError(string action, string paramName, string paramVal)
        {
            MError.Throw(action, "errMsg", GetLastFtpError(), paramName, paramVal);
        }

        void ThrowLastFtpError(string action)
        {
            MError.Throw(action, "errMsg", GetLastFtpError());
        }

		void CloseConnection( IntPtr connection )
		{
			if( connection != IntPtr.Zero )
			{
				// A zero result means the close failed. The failure is only logged, so the caller
				// carries on.
				int rtn = InternetCloseHandle(connection);
				if (rtn == 0)
				{
                    var logger = LogManager.GetLogger("Ralronix.CLR.FileTransfer.FtpHelper");
					logger.Error("Unable to close internet connection.");
				}
			}
		}

        void RaiseProgressEvent(string source, int cur, int total)
        {
            LRFileTransferProgressEventArgs args = new LRFileTransferProgressEventArgs(source, cur, total);

            // TransferProgress is null when nothing has subscribed. All handlers share one args
            // object, so any one of them setting Cancel stops the transfer.
            if (TransferProgress != null)
            {
                TransferProgress(this, args);
            }

            if (args.Cancel == true)
            {
                // Cancellation is signalled by this exception, which unwinds whatever transfer
                // loop called RaiseProgressEvent.
                throw new MUserCancelledException();
            }
        }
        #endregion  		// Helper Methods

        #region IDisposable Members

        /// <summary>
        /// Both paths close m_internet when it is non-zero. The finalizer path goes through
        /// CleanupLocalVariables.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (IntPtr.Zero != m_internet)
                {
                    InternetCloseHandle(m_internet);
                }
            }
            else
            {
                // Finalize
                CleanupLocalVariables();
            }
        }

        void CleanupLocalVariables()
        {
            if (IntPtr.Zero != m_internet)
            {
                InternetCloseHandle(m_internet);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
