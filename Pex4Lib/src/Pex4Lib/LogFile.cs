using System;
using System.IO;

namespace Pex4Lib
{
    /// <summary>
    /// Text file that lines are written to, each flushed at once so that it survives a crash.
    /// </summary>
    public class LogFile
    {
        private string mFileName_O;
        private Boolean mAppend_B;
        private StreamWriter mWriter_O = null;
        private object mLock_O = new object();

        public Boolean IsOpen_B
        {
            get { return mWriter_O != null; }
        }

        public LogFile(string _FileName_O) : this(_FileName_O, true)
        {
        }
        public LogFile(string _FileName_O, Boolean _Append_B)
        {
            mFileName_O = _FileName_O;
            mAppend_B = _Append_B;
        }

        /// <summary>
        /// Opens the file, appended to or started anew as the constructor said.
        /// </summary>
        public void Open()
        {
            lock (mLock_O)
            {
                if (mWriter_O == null)
                {
                    mWriter_O = new StreamWriter(mFileName_O, mAppend_B);
                    mWriter_O.AutoFlush = true;
                }
            }
        }

        public void Close()
        {
            lock (mLock_O)
            {
                if (mWriter_O != null)
                {
                    mWriter_O.Close();
                    mWriter_O = null;
                }
            }
        }

        /// <summary>
        /// Writes the text, after the date and time if asked, and ends the line if asked.
        /// </summary>
        public void Write(string _Str_O, Boolean _NewLine_B, Boolean _DateTime_B)
        {
            lock (mLock_O)
            {
                if (_DateTime_B)
                {
                    mWriter_O.Write(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " ");
                }
                mWriter_O.Write(_Str_O);
                if (_NewLine_B)
                {
                    mWriter_O.WriteLine();
                }
            }
        }
    }
}
