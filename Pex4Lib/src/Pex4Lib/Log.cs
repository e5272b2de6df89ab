/*
 * Severity-filtered logging on top of LogFile: each public WriteDebug, WriteInfo, WriteCritical or
 * WriteException overload routes into one private Write. That Write drops any message ranked below
 * LoggingLevel_E, opens the file on first use, prefixes the severity name and hands the line to
 * the base class's three-argument Write. Callers can therefore write without opening the log
 * first.
 */
using System;

namespace Pex4Lib {
    public class Log: LogFile {
        /// <summary>
        /// Declaration order sets rank (DEBUG 0 up to EXCEPTION 3), and the filter compares these
        /// byte values, so reordering members changes what gets logged.
        /// </summary>
        public enum LogType: byte {
            DEBUG,
            INFO,
            CRITICAL,
            EXCEPTION
        };

        /// <summary>
        /// CRITICAL by default, so DEBUG and INFO messages are discarded until the level is
        /// lowered.
        /// </summary>
        private LogType mLoggingLevel_E = LogType.CRITICAL;
        public LogType LoggingLevel_E {
            get {
                return this.mLoggingLevel_E;
            }
            set {
                this.mLoggingLevel_E = value;
            }
        }

        public Log(string _FileName_O) : base(_FileName_O) {
        }
        public Log(string _FileName_O, Boolean _Append_B) : base(_FileName_O, _Append_B) {
        }

        private void Write(LogType _Type_E, string _Str_O, Boolean _NewLine_B, Boolean _DateTime_B)  {
            // With the level at INFO, INFO, CRITICAL and EXCEPTION pass while DEBUG is skipped,
            // and the file is not opened for a skipped message.
            if (_Type_E >= this.mLoggingLevel_E) {
                if (!(this.IsOpen_B)) this.Open();
                // PadRight(10) aligns the messages; INFO becomes "INFO      - text".
                this.Write(_Type_E.ToString("F").PadRight(10) + " - " + _Str_O, _NewLine_B, _DateTime_B);
            }
        }
        private void Write(LogType _Type_E, string _Str_O, Boolean _NewLine_B) {
            this.Write(_Type_E, _Str_O, _NewLine_B, true);
        }
        private void Write(LogType _Type_E, string _Str_O) {
            this.Write(_Type_E, _Str_O, true, true);
        }

        public void WriteDebug(string _Str_O, Boolean _NewLine_B, Boolean _DateTime_B) {
            this.Write(LogType.DEBUG, _Str_O, _NewLine_B, _DateTime_B);
        }
        public void WriteDebug(string _Str_O, Boolean _NewLine_B) {
            this.Write(LogType.DEBUG, _Str_O, _NewLine_B, true);
        }
        public void WriteDebug(string _Str_O) {
            this.Write(LogType.DEBUG, _Str_O, true, true);
        }

        public void WriteInfo(string _Str_O, Boolean _NewLine_B, Boolean _DateTime_B) {
            this.Write(LogType.INFO, _Str_O, _NewLine_B, _DateTime_B);
        }
        public void WriteInfo(string _Str_O, Boolean _NewLine_B) {
            this.Write(LogType.INFO, _Str_O, _NewLine_B, true);
        }
        public void WriteInfo(string _Str_O) {
            this.Write(LogType.INFO, _Str_O, true, true);
        }

        public void WriteCritical(string _Str_O, Boolean _NewLine_B, Boolean _DateTime_B) {
            this.Write(LogType.CRITICAL, _Str_O, _NewLine_B, _DateTime_B);
        }
        public void WriteCritical(string _Str_O, Boolean _NewLine_B) {
            this.Write(LogType.CRITICAL, _Str_O, _NewLine_B, true);
        }
        public void WriteCritical(string _Str_O) {
            this.Write(LogType.CRITICAL, _Str_O, true, true);
        }

        public void WriteException(string _Str_O, Boolean _NewLine_B, Boolean _DateTime_B) {
            this.Write(LogType.EXCEPTION, _Str_O, _NewLine_B, _DateTime_B);
        }
        public void WriteException(string _Str_O, Boolean _NewLine_B) {
            this.Write(LogType.EXCEPTION, _Str_O, _NewLine_B, true);
        }
        public void WriteException(string _Str_O) {
            this.Write(LogType.EXCEPTION, _Str_O, true, true);
        }

        /// <summary>
        /// The message is formatted as "[Source - TargetSite] &gt;&gt; Message", then a blank line,
        /// then the stack trace. It is logged at EXCEPTION, the highest rank, so it passes any
        /// level setting.
        /// </summary>
        public void WriteException(Exception _Exception_O) {
            string lStr_O = "";
            // A ThreadAbortException produces no output at all.
            if (!(_Exception_O is System.Threading.ThreadAbortException)) {
                lStr_O = lStr_O + "[" + _Exception_O.Source + " - " + _Exception_O.TargetSite + "] >> " + _Exception_O.Message;
                lStr_O = lStr_O + "\r\n\r\n" + _Exception_O.StackTrace;
                this.WriteException(lStr_O);
            }
        }
    }
}
