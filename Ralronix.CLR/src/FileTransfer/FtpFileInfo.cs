/*
 * Each FtpFileInfo is one entry from an FTP listing. IFtpFileInfo exposes the entry's name, path,
 * directory flag and size as read-only values. FtpFileInfo takes all of these in its constructor,
 * builds FullName from the path and name with forward slashes, and formats a one-line summary in
 * ToString.
 */
using System;
using System.IO;

namespace Ralronix.CLR.FileTransfer
{
    public interface IFtpFileInfo
    {
        string Name { get; }
        string Path { get; }

        string FullName { get; }

        bool IsDirectory { get; }

        int Size { get; }
    }

    class FtpFileInfo : IFtpFileInfo
    {
        bool m_isDirectory;
        string m_name;
        string m_path;
        Int32 m_size;

        #region Overrides
        // This method overrides
        // the inherited method
        // from System.Object.
        public override string ToString()
        {
            // Example: a directory "/pub/x" of size 0 prints "d /pub/x 0". A file prints a space
            // in the first column instead of 'd'.
            char[] isDir = { 'd', ' ' };
            return string.Format(
                "{0} {1} {2}", isDir[IsDirectory ? 0 : 1], this.FullName, this.Size);
        }
        #endregion

        #region IFTPFileInfo methods
        public FtpFileInfo(string path, string name, bool isDir, Int32 size)
        {
            m_path = path;
            m_name = name;
            m_isDirectory = isDir;
            m_size = size;
        }

        public string Name
        {
            get
            {
                return m_name;
            }
        }

        public string Path
        {
            get
            {
                return m_path;
            }
        }

        public string FullName
        {
            get
            {
                // Example: Path "/pub" and Name "a.txt" combine to "/pub\a.txt" on Windows, and
                // the Replace turns that into "/pub/a.txt". If Name is rooted, Combine returns
                // Name alone.
                string full = System.IO.Path.Combine(this.Path, this.Name);
                full = full.Replace(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
                return full;
            }
        }

        public bool IsDirectory
        {
            get
            {
                return m_isDirectory;
            }
        }

        public Int32 Size
        {
            get
            {
                return m_size;
            }
        }

        #endregion
    }
}
