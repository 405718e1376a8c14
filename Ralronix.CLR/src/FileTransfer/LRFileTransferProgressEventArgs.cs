/*
 * Each LRFileTransferProgressEventArgs holds one progress report for a transfer: the current file
 * name, the progress value and the total. It also has a Cancel flag that a subscriber sets to ask
 * the code that raised the event to stop. The protected copy constructor copies all four fields
 * for use by derived types.
 */
#region Using clauses
using System;
#endregion

namespace Ralronix.CLR.FileTransfer
{
    public class LRFileTransferProgressEventArgs : EventArgs
    {
        #region Data Members
        string m_curFileName;
        int m_curFileProgress;
        int m_curFileSize;
		bool m_cancel;
        #endregion

        #region Constructors
        protected LRFileTransferProgressEventArgs (LRFileTransferProgressEventArgs from)
        {
            m_curFileName = from.m_curFileName;
            m_curFileSize = from.m_curFileSize;
            m_curFileProgress = from.m_curFileProgress;
			m_cancel = from.m_cancel;
        }

        /// <summary>
        /// The argument order is progress before total; total is stored in m_curFileSize. Cancel
        /// always starts out false, so only a subscriber can request a stop.
        /// </summary>
        public LRFileTransferProgressEventArgs(string file, int progress, int total )
        {
            m_curFileName = file;
            m_curFileSize = total;
            m_curFileProgress = progress;
			m_cancel = false;
        }
        #endregion

        #region Properties
        public string CurrentFileName
        {
            get { return m_curFileName; }
        }

        public int CurrentFileSize
        {
            get { return m_curFileSize; }
        }

        public int CurrentFileProgress
        {
            get { return m_curFileProgress; }
        }

        public bool Cancel 
        {
			get { return m_cancel; } 
			set { m_cancel = value; }
		}
        #endregion

    }
}
