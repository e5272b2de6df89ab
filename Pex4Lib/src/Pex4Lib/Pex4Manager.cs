using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Net;

namespace Pex4Lib
{
    /// <summary>
    /// Runs the gateway: starts, watches and ends its helper programs, writes the service log and
    /// the event log, reads the board's shared memory, and downloads files from the server's FTP.
    /// </summary>
    public static class Pex4Manager
    {
        /// <summary>
        /// Guards the helper processes and the log, which the exit handler of the FTP application
        /// reaches from another thread.
        /// </summary>
        private static object S_Lock_O = new object();
        private static bool S_Initialized_B = false;
        private static Log S_Log_O = null;
        private static Process S_FtpApplication_O = null;
        private static Process S_IrqListen_O = null;

        private static bool S_RestartApplication_B = true;
        /// <summary>
        /// While true, an FTP application that ends while the gateway runs is started again. A
        /// test installation sets it to false.
        /// </summary>
        public static bool RestartApplication
        {
            get { return S_RestartApplication_B; }
            set { S_RestartApplication_B = value; }
        }

        private static volatile bool S_IsRunning_B = false;
        public static bool IsRunning_B
        {
            get { return S_IsRunning_B; }
        }

        /// <summary>
        /// The log folder with this system's separator; Const keeps the Windows form.
        /// </summary>
        private static string LogDirectory
        {
            get { return Const.BASE_LOG_DIR.Replace('\\', Path.DirectorySeparatorChar); }
        }

        /// <summary>
        /// Creates the log folder, opens the service log and registers the event source. Only the
        /// first call after start or after OneTimeRelease does it.
        /// </summary>
        public static void OneTimeInit()
        {
            lock (S_Lock_O)
            {
                if (S_Initialized_B)
                {
                    return;
                }
                Directory.CreateDirectory(LogDirectory);
                S_Log_O = new Log(Path.Combine(LogDirectory, Const.SERVICE_LOG));
                S_Log_O.LoggingLevel_E = Log.LogType.INFO;
                S_Log_O.Open();
                try
                {
                    if (!EventLog.SourceExists(Const.EVENT_LOG_SOURCE))
                    {
                        EventLog.CreateEventSource(Const.EVENT_LOG_SOURCE, Const.EVENT_LOG_NAME);
                    }
                }
                catch (Exception E)
                {
                    S_Log_O.WriteException(E);
                }
                S_Initialized_B = true;
            }
        }

        public static void OneTimeRelease()
        {
            lock (S_Lock_O)
            {
                if (S_Log_O != null)
                {
                    S_Log_O.Close();
                    S_Log_O = null;
                }
                S_Initialized_B = false;
            }
        }

        /// <summary>
        /// Starts the FTP application and the IRQ listener from the application folder. A helper
        /// that cannot be started gives an Error entry and the exception goes on.
        /// </summary>
        public static void Start()
        {
            lock (S_Lock_O)
            {
                if (S_IsRunning_B)
                {
                    return;
                }
                S_FtpApplication_O = StartHelper(Const.FTP_SERVER_APP_NAME, true);
                S_IrqListen_O = StartHelper(Const.PEX4_IRQ_LISTEN_NAME, false);
                S_IsRunning_B = true;
            }
            WriteEvent(Const.PACKAGE_NAME + " started", EventLogEntryType.Information);
        }

        /// <summary>
        /// Clears IsRunning_B first, so that nothing is restarted, then ends the helpers that
        /// Start started.
        /// </summary>
        public static void Stop()
        {
            Process[] lHelpers_O = null;

            lock (S_Lock_O)
            {
                S_IsRunning_B = false;
                lHelpers_O = new Process[] { S_FtpApplication_O, S_IrqListen_O };
                S_FtpApplication_O = null;
                S_IrqListen_O = null;
            }
            foreach (Process lProcess_O in lHelpers_O)
            {
                try
                {
                    if (lProcess_O != null && !lProcess_O.HasExited)
                    {
                        lProcess_O.Kill();
                        lProcess_O.WaitForExit(5000);
                    }
                }
                catch (Exception)
                {
                }
            }
            WriteEvent(Const.PACKAGE_NAME + " stopped", EventLogEntryType.Information);
        }

        public static bool IsFtpApplicationRunning()
        {
            return Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Const.FTP_SERVER_APP_NAME)).Length > 0;
        }

        /// <summary>
        /// Whether the board reports a PCIe link to the server in the shared memory; false when
        /// the memory does not exist or holds nothing.
        /// </summary>
        public static bool IsMulticamRunning()
        {
            SharedMemData lData_O = new SharedMemData();
            byte[] lBytes_U8 = new byte[Const.SHARED_MEM_SIZE];

            try
            {
                using (MemoryMappedFile lMemory_O = MemoryMappedFile.OpenExisting(Const.SHARED_MEM_NAME))
                using (MemoryMappedViewAccessor lView_O = lMemory_O.CreateViewAccessor(0, Const.SHARED_MEM_SIZE))
                {
                    lView_O.ReadArray(0, lBytes_U8, 0, lBytes_U8.Length);
                }
                lData_O.FromByte(lBytes_U8);
            }
            catch (Exception)
            {
                return false;
            }
            return lData_O.PcieStatus_O.NegotiatedWidth_U32 != 0;
        }

        /// <summary>
        /// Dotted IPv4 text of four parts from 0 to 255.
        /// </summary>
        public static bool IsValidIp(string _Ip_O)
        {
            string[] lParts_O = (_Ip_O ?? "").Split('.');
            byte lPart_U8 = 0;

            if (lParts_O.Length != 4)
            {
                return false;
            }
            foreach (string lPart_O in lParts_O)
            {
                if (!byte.TryParse(lPart_O, NumberStyles.None, CultureInfo.InvariantCulture, out lPart_U8))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Downloads a file from the FTP server at the given address, reporting 0 to 100 as the
        /// bytes arrive. Returns 0 on success and 1 on any failure, which is logged.
        /// </summary>
        public static int DownloadFromFtpServer(string _Ip_O, string _RemotePath_O, string _LocalFile_O, Action<Byte> _Progress_O)
        {
            string lUri_O = "ftp://" + _Ip_O + _RemotePath_O;
            NetworkCredential lCredential_O = new NetworkCredential(Const.FTP_MTPC_USERNAME, Const.FTP_MTPC_PASSWORD);
            FtpWebRequest lRequest_O = null;
            byte[] lBuffer_U8 = new byte[64 * 1024];
            long lSize_S64 = 0;
            long lRead_S64 = 0;
            int lCount_i = 0;

            try
            {
                // The size only serves the progress: a server that refuses to give it (some do
                // in ASCII mode, which Mono's SIZE request uses) gets 100 at the end alone.
                try
                {
                    lRequest_O = (FtpWebRequest)WebRequest.Create(lUri_O);
                    lRequest_O.Credentials = lCredential_O;
                    lRequest_O.Method = WebRequestMethods.Ftp.GetFileSize;
                    lRequest_O.UseBinary = true;
                    using (FtpWebResponse lResponse_O = (FtpWebResponse)lRequest_O.GetResponse())
                    {
                        lSize_S64 = lResponse_O.ContentLength;
                    }
                }
                catch (WebException)
                {
                    lSize_S64 = 0;
                }

                lRequest_O = (FtpWebRequest)WebRequest.Create(lUri_O);
                lRequest_O.Credentials = lCredential_O;
                lRequest_O.Method = WebRequestMethods.Ftp.DownloadFile;
                lRequest_O.UseBinary = true;
                using (FtpWebResponse lResponse_O = (FtpWebResponse)lRequest_O.GetResponse())
                using (Stream lInput_O = lResponse_O.GetResponseStream())
                using (FileStream lOutput_O = File.Create(_LocalFile_O))
                {
                    while ((lCount_i = lInput_O.Read(lBuffer_U8, 0, lBuffer_U8.Length)) > 0)
                    {
                        lOutput_O.Write(lBuffer_U8, 0, lCount_i);
                        lRead_S64 += lCount_i;
                        if (_Progress_O != null && lSize_S64 > 0)
                        {
                            _Progress_O((byte)Math.Min(100, lRead_S64 * 100 / lSize_S64));
                        }
                    }
                }
                if (_Progress_O != null)
                {
                    _Progress_O(100);
                }
                WriteLog(Log.LogType.INFO, "Downloaded " + lUri_O + " to " + _LocalFile_O);
            }
            catch (Exception E)
            {
                WriteLog(Log.LogType.CRITICAL, "Cannot download " + lUri_O + ": " + E.Message);
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Starts one helper from the application folder; the FTP application is watched so that
        /// it can be started again when it ends.
        /// </summary>
        private static Process StartHelper(string _Name_O, bool _Watch_B)
        {
            Process lProcess_O = new Process();

            lProcess_O.StartInfo.FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _Name_O);
            lProcess_O.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            lProcess_O.StartInfo.UseShellExecute = false;
            if (_Watch_B)
            {
                lProcess_O.EnableRaisingEvents = true;
                lProcess_O.Exited += new EventHandler(OnFtpApplicationExited);
            }
            try
            {
                lProcess_O.Start();
            }
            catch (Exception E)
            {
                WriteEvent("Cannot start " + _Name_O + ": " + E.Message, EventLogEntryType.Error);
                throw;
            }
            WriteLog(Log.LogType.INFO, _Name_O + " started (pid " + lProcess_O.Id + ")");
            return lProcess_O;
        }

        /// <summary>
        /// Runs on a thread of the runtime when the FTP application ends; it must not throw.
        /// </summary>
        private static void OnFtpApplicationExited(object _Sender_O, EventArgs _Args_O)
        {
            try
            {
                lock (S_Lock_O)
                {
                    // An application that Stop ended, or an older one, is not restarted.
                    if (_Sender_O != S_FtpApplication_O || !S_IsRunning_B)
                    {
                        return;
                    }
                    S_FtpApplication_O = null;
                    if (!S_RestartApplication_B)
                    {
                        WriteEvent(Const.FTP_SERVER_APP_NAME + " ended and is not restarted", EventLogEntryType.Warning);
                        return;
                    }
                    WriteEvent(Const.FTP_SERVER_APP_NAME + " ended; it is started again", EventLogEntryType.Warning);
                    S_FtpApplication_O = StartHelper(Const.FTP_SERVER_APP_NAME, true);
                }
            }
            catch (Exception E)
            {
                WriteLog(Log.LogType.EXCEPTION, E.Message);
            }
        }

        private static void WriteLog(Log.LogType _Type_E, string _Message_O)
        {
            try
            {
                lock (S_Lock_O)
                {
                    if (S_Log_O == null)
                    {
                        return;
                    }
                    switch (_Type_E)
                    {
                        case Log.LogType.INFO:
                            S_Log_O.WriteInfo(_Message_O);
                            break;
                        case Log.LogType.CRITICAL:
                            S_Log_O.WriteCritical(_Message_O);
                            break;
                        default:
                            S_Log_O.WriteException(_Message_O);
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the message to the service log and as an entry of the event log, which the
        /// tray shows as a balloon.
        /// </summary>
        private static void WriteEvent(string _Message_O, EventLogEntryType _Type_E)
        {
            WriteLog(_Type_E == EventLogEntryType.Information ? Log.LogType.INFO : Log.LogType.CRITICAL, _Message_O);
            try
            {
                EventLog.WriteEntry(Const.EVENT_LOG_SOURCE, _Message_O, _Type_E);
            }
            catch (Exception)
            {
            }
        }
    }
}
