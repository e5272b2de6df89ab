/*
 * Exercises the static Pex4Manager against real processes: address checking, the FTP download with
 * progress, starting and stopping the helpers, restarting the FTP application when it ends, and
 * the PCIe link check through shared memory. FtpServerFixture runs a pyftpdlib server on local
 * port 21 for the whole class, with a file at the installer's default path, and removes both
 * afterwards. Each test that starts the manager pairs OneTimeInit and Start with Stop and
 * OneTimeRelease in a finally, so a failed assertion does not leave helpers running into the next
 * test. Results are read from process lists and from the Mono event log that the constructor
 * points at a temporary folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Pex4Lib;
using Xunit;

// The manager is static and the helpers are found by name: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The server's FTP stand-in (pyftpdlib on 127.0.0.1 port 21), its root holding the
    /// installer path, for as long as the tests of one class run.
    /// </summary>
    public class FtpServerFixture : IDisposable
    {
        /// <summary>
        /// A unique folder per fixture; it becomes the FTP root, and Dispose deletes it with
        /// everything in it.
        /// </summary>
        public readonly string mRoot_O = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid());
        private readonly Process mServer_O;

        public FtpServerFixture()
        {
            // These folders follow the installer's default FTP path, which the download test
            // fetches and compares with this file.
            string lDir_O = Path.Combine(mRoot_O, "C", "LSMCE", "CONST", "GBE");
            Directory.CreateDirectory(lDir_O);
            // 300000 bytes of a repeating 0 to 255 pattern, so any dropped or shifted byte breaks
            // the comparison.
            File.WriteAllBytes(Path.Combine(lDir_O, "Gateway.exe"), Enumerable.Range(0, 300000).Select(i => (byte)i).ToArray());
            // The password comes from Const, the same value the manager logs in with.
            mServer_O = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p 21 -d \"" + mRoot_O + "\" -u ftpuser -P '" + Const.FTP_MTPC_PASSWORD + "'") { UseShellExecute = false, RedirectStandardError = true });
            // Standard error is redirected and drained, so the server cannot stall on a full pipe.
            mServer_O.ErrorDataReceived += (s, e) => { };
            mServer_O.BeginErrorReadLine();
            // Polls up to 100 times, 100 ms apart, about ten seconds, until a TCP connect
            // succeeds. A server that has exited fails at once. If no connect succeeds, the
            // constructor simply returns.
            for (int i = 0; i < 100; i++)
            {
                Assert.False(mServer_O.HasExited, "the FTP stand-in could not start: is port 21 taken?");
                try
                {
                    using (new TcpClient("127.0.0.1", 21))
                    {
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            // Kill only while the process is running, because Kill on an exited process throws.
            if (!mServer_O.HasExited)
            {
                mServer_O.Kill();
            }
            // Recursive, so it also removes the Installer.exe that the download test writes into
            // the root.
            Directory.Delete(mRoot_O, true);
        }
    }

    public class Pex4ManagerTests : IClassFixture<FtpServerFixture>
    {
        private readonly FtpServerFixture mFtp_O;

        public Pex4ManagerTests(FtpServerFixture _Ftp_O)
        {
            mFtp_O = _Ftp_O;
            // Mono's local event log, in a folder of this test run.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Path.GetTempPath(), "pex4-eventlog"));
        }

        /// <summary>
        /// Checks every 50 ms for up to the given time and returns the condition's final value, so
        /// a condition that turns true at the last moment still counts; 3000 ms allows 60 checks.
        /// </summary>
        private static bool WaitFor(Func<bool> _Condition_O, int _Milliseconds_i)
        {
            for (int i = 0; i < _Milliseconds_i / 50 && !_Condition_O(); i++)
            {
                Thread.Sleep(50);
            }
            return _Condition_O();
        }

        private static EventLogEntry LastEntry()
        {
            // Opens the log again on each call, so entries written since are seen; the newest
            // entry is the last one.
            EventLogEntryCollection lEntries_O = new EventLog(Const.EVENT_LOG_NAME, ".", Const.EVENT_LOG_SOURCE).Entries;
            return lEntries_O[lEntries_O.Count - 1];
        }

        [Fact]
        public void IsValidIpTakesFourPartsFrom0To255()
        {
            Assert.True(Pex4Manager.IsValidIp("127.0.0.1"));
            Assert.True(Pex4Manager.IsValidIp("0.0.0.0"));
            Assert.True(Pex4Manager.IsValidIp("255.255.255.255"));
            // A leading plus sign and a trailing space must fail, so the check is stricter than
            // integer parsing, which accepts both.
            foreach (string lBad_O in new[] { null, "", "1.2.3", "1.2.3.4.5", "1.2.3.256", "1.2.3.x", "1.2..4", "+1.2.3.4", "1.2.3.4 " })
            {
                Assert.False(Pex4Manager.IsValidIp(lBad_O), lBad_O);
            }
        }

        [Fact]
        public void DownloadFetchesTheInstallerWithProgressAndFailsSoftlyOnAMissingFile()
        {
            string lLocal_O = Path.Combine(mFtp_O.mRoot_O, "Installer.exe");
            int lLastProgress_i = -1;
            bool lRising_B = true;

            // The callback records whether each percentage is at least the previous one; a return
            // of 0 means success.
            Assert.Equal(0, Pex4Manager.DownloadFromFtpServer("127.0.0.1", Const.INSTALLER_DEFAULT_FTP_PATH, lLocal_O, p => { lRising_B &= p >= lLastProgress_i; lLastProgress_i = p; }));

            Assert.Equal(File.ReadAllBytes(Path.Combine(mFtp_O.mRoot_O, "C", "LSMCE", "CONST", "GBE", "Gateway.exe")), File.ReadAllBytes(lLocal_O));
            Assert.Equal(100, lLastProgress_i);
            Assert.True(lRising_B);

            // A missing remote file gives a nonzero result instead of an exception, leaves no
            // local file, and a null callback is accepted.
            Assert.NotEqual(0, Pex4Manager.DownloadFromFtpServer("127.0.0.1", "/C/missing.exe", lLocal_O + ".2", null));
            Assert.False(File.Exists(lLocal_O + ".2"));
        }

        [Fact]
        public void StartRunsTheHelpersAndStopEndsThem()
        {
            Pex4Manager.OneTimeInit();
            try
            {
                Pex4Manager.Start();
                Assert.True(Pex4Manager.IsRunning_B);
                Assert.True(Pex4Manager.IsFtpApplicationRunning());
                // Process names as the system reports them, without an extension.
                Assert.NotEmpty(Process.GetProcessesByName("Pex4IrqListen"));
                Assert.Equal(EventLogEntryType.Information, LastEntry().EntryType);
                Assert.Contains("started", LastEntry().Message);
            }
            finally
            {
                Pex4Manager.Stop();
                Pex4Manager.OneTimeRelease();
            }
            Assert.False(Pex4Manager.IsRunning_B);
            // The helpers may take a moment to exit after Stop, hence the wait.
            Assert.True(WaitFor(() => !Pex4Manager.IsFtpApplicationRunning() && Process.GetProcessesByName("Pex4IrqListen").Length == 0, 3000));
            Assert.Contains("stopped", LastEntry().Message);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void FtpApplicationEndedWhileRunningIsRestartedOnlyWhenAsked(bool _Restart_B)
        {
            Pex4Manager.OneTimeInit();
            // Set before Start; the finally puts back true for the tests that follow.
            Pex4Manager.RestartApplication = _Restart_B;
            try
            {
                Pex4Manager.Start();
                // Single also asserts that exactly one instance is running.
                int lPid_i = Process.GetProcessesByName("GbeOs").Single().Id;

                Process.GetProcessById(lPid_i).Kill();

                if (_Restart_B)
                {
                    // A new process ID shows a relaunch rather than the killed process lingering.
                    Assert.True(WaitFor(() => Process.GetProcessesByName("GbeOs").Any(p => p.Id != lPid_i), 5000));
                }
                else
                {
                    // 1.5 seconds without a new process counts as no restart.
                    Assert.False(WaitFor(() => Process.GetProcessesByName("GbeOs").Any(p => p.Id != lPid_i), 1500));
                    Assert.False(Pex4Manager.IsFtpApplicationRunning());
                }
                // In both cases the unexpected end is logged as a warning.
                Assert.True(WaitFor(() => LastEntry().EntryType == EventLogEntryType.Warning, 2000));
            }
            finally
            {
                Pex4Manager.Stop();
                Pex4Manager.OneTimeRelease();
                Pex4Manager.RestartApplication = true;
            }
            Assert.True(WaitFor(() => !Pex4Manager.IsFtpApplicationRunning(), 3000));
        }

        [Fact]
        public void MulticamRunsOnlyWhileTheSharedMemoryShowsAPcieLink()
        {
            Assert.False(Pex4Manager.IsMulticamRunning());

            // CreateOrOpen makes the named mapping the manager reads. It starts zero-filled, so
            // zero speed and width must count as no link.
            using (MemoryMappedFile lMemory_O = MemoryMappedFile.CreateOrOpen(Const.SHARED_MEM_NAME, Const.SHARED_MEM_SIZE))
            using (MemoryMappedViewAccessor lView_O = lMemory_O.CreateViewAccessor(0, Const.SHARED_MEM_SIZE))
            {
                Assert.False(Pex4Manager.IsMulticamRunning());

                SharedMemData lData_O = new SharedMemData();
                lData_O.PcieStatus_O.NegotiatedSpeed_U32 = 2;
                lData_O.PcieStatus_O.NegotiatedWidth_U32 = 4;
                byte[] lBytes_U8 = lData_O.ToByte();
                lView_O.WriteArray(0, lBytes_U8, 0, lBytes_U8.Length);
                // Nonzero speed and width read as a link.
                Assert.True(Pex4Manager.IsMulticamRunning());

                // A zero width alone is enough to end the link.
                lData_O.PcieStatus_O.NegotiatedWidth_U32 = 0;
                lBytes_U8 = lData_O.ToByte();
                lView_O.WriteArray(0, lBytes_U8, 0, lBytes_U8.Length);
                Assert.False(Pex4Manager.IsMulticamRunning());
            }
        }
    }
}
