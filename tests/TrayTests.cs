/*
 * Drives the tray application's Windows Forms classes without a user: it builds the forms, calls
 * menu handlers, answers the question box by itself and waits for the event log balloon. Field and
 * Call reach private fields and handlers by name through reflection, so a renamed member fails
 * here at run time and not in the build. The menu test goes through the real Pex4Manager, and its
 * finally stops and releases the manager even when an assertion fails. Like the manager tests, the
 * constructor sends Mono's event log to a local folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Pex4Lib;
using Pex4ServiceTray;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The tray's forms and menu, headless: they need an X display (the README runs the tests
    /// under xvfb-run) and show no dialog.
    /// </summary>
    public class TrayTests
    {
        public TrayTests()
        {
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Path.GetTempPath(), "pex4-eventlog"));
        }

        /// <summary>
        /// A Type argument means a static field, read with a null target; any other object means an
        /// instance field of its runtime type.
        /// </summary>
        private static T Field<T>(object _Object_O, string _Name_O)
        {
            Type lType_O = _Object_O as Type ?? _Object_O.GetType();
            return (T)lType_O.GetField(_Name_O, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(_Object_O is Type ? null : _Object_O);
        }

        private static object Call(object _Object_O, string _Name_O)
        {
            Type lType_O = _Object_O as Type ?? _Object_O.GetType();
            MethodInfo lMethod_O = lType_O.GetMethod(_Name_O, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            // Handlers take a sender and EventArgs, so a method with parameters gets null and
            // EventArgs.Empty and a parameterless one gets none; other signatures are not handled.
            return lMethod_O.Invoke(_Object_O is Type ? null : _Object_O, lMethod_O.GetParameters().Length == 0 ? null : new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Answers the next question box as Enter does: with the button that has the focus.
        /// </summary>
        private static void AnswerWithTheFocusedButton()
        {
            // The message box is one shared static instance, so it can be found before it is
            // shown.
            TorbetorMessageBox lBox_O = Field<TorbetorMessageBox>(typeof(TorbetorMessageBox), "S_mMessageBox_O");
            // A Forms timer ticks on the UI thread inside the box's modal loop, so it can click
            // while the handler that opened the box is still waiting.
            System.Windows.Forms.Timer lTimer_O = new System.Windows.Forms.Timer { Interval = 50 };
            lTimer_O.Tick += (s, e) =>
            {
                if (lBox_O.Visible)
                {
                    // Disposing stops the timer, so only this one box is answered.
                    lTimer_O.Dispose();
                    ((IButtonControl)lBox_O.ActiveControl).PerformClick();
                }
            };
            // Started before the handler that shows the box, because that call blocks until the
            // box closes.
            lTimer_O.Start();
        }

        [Fact]
        public void FormsAndTheirResourcesLoad()
        {
            using (TrayIcon lTray_O = new TrayIcon())
            using (TorbetorInputBox lInputBox_O = new TorbetorInputBox())
            using (AboutBox lAbout_O = new AboutBox())
            {
                // Two images in the tray's list and an icon on each form show that the embedded
                // resources were found.
                Assert.Equal(2, Field<ImageList>(lTray_O, "mImageList_O").Images.Count);
                Assert.NotNull(Field<NotifyIcon>(lTray_O, "mNotifyIcon_O").Icon);
                Assert.NotNull(lTray_O.Icon);
                Assert.NotNull(lInputBox_O.Icon);
                Assert.Contains(Const.PACKAGE_NAME, lAbout_O.Text);
            }

            Call(typeof(TorbetorMessageBox), "LoadImages");
            Assert.True((bool)Call(typeof(TorbetorMessageBox), "IsImageLoaded"));
            Assert.NotNull(Field<TorbetorMessageBox>(typeof(TorbetorMessageBox), "S_mMessageBox_O").Icon);
        }

        [Fact]
        public void MenuFollowsTheGatewayThroughStartStopAndExit()
        {
            TrayIcon lTray_O = new TrayIcon();
            Func<string, bool> lEnabled_O = lName_O => Field<ToolStripMenuItem>(lTray_O, lName_O).Enabled;
            try
            {
                // Calls the menu handler as a click would, which starts the gateway.
                Call(lTray_O, "OnStartServerClick");
                Assert.True(Pex4Manager.IsRunning_B);
                Assert.True(Pex4Manager.IsFtpApplicationRunning());
                Assert.False(lEnabled_O("mStartServiceStrip_O"));
                Assert.True(lEnabled_O("mStopServiceStrip_O") && lEnabled_O("mRestartServiceStrip_O"));

                // Stop, its question answered with Enter: the default button is Yes.
                AnswerWithTheFocusedButton();
                // Deleted first, so the text read after the stop must come from this stop.
                File.Delete(@"C:\TORBETORLogs\Gigabit Gateway\DumpInfo");
                Call(lTray_O, "OnStopServerClick");
                Assert.False(Pex4Manager.IsRunning_B);
                Assert.Equal("Restarted by user", File.ReadAllText(@"C:\TORBETORLogs\Gigabit Gateway\DumpInfo"));
                Assert.Empty(Process.GetProcessesByName("Pex4IrqListen"));
                Assert.True(lEnabled_O("mStartServiceStrip_O"));
                Assert.False(lEnabled_O("mStopServiceStrip_O") || lEnabled_O("mRestartServiceStrip_O"));

                // Started again, then closed on request as the global event does: no question,
                // the gateway stopped, exit code 0.
                Call(lTray_O, "OnStartServerClick");
                Assert.True(Pex4Manager.IsRunning_B);
                // Unlike the stop menu item, RequestExit asks nothing: it stops the gateway and
                // disposes the form.
                lTray_O.RequestExit();
                Assert.False(Pex4Manager.IsRunning_B);
                Assert.True(lTray_O.IsDisposed);
                // The exit code is a private static field on the tray's Program class, found
                // through the tray assembly.
                Assert.Equal(0, Field<int>(typeof(TrayIcon).Assembly.GetType("Pex4ServiceTray.Program"), "S_ExitCode_i"));
            }
            finally
            {
                Pex4Manager.Stop();
                Pex4Manager.OneTimeRelease();
                lTray_O.Dispose();
            }
        }

        [Fact]
        public void NewEventLogEntryShowsAsABalloonAlsoAfterTheLogIsCleared()
        {
            // The same log name and source the manager writes to, so the entry reaches the tray's
            // watcher.
            EventLog lLog_O = new EventLog(Const.EVENT_LOG_NAME, ".", Const.EVENT_LOG_SOURCE);
            using (TrayIcon lTray_O = new TrayIcon())
            {
                bool lShown_B = false;
                Field<NotifyIcon>(lTray_O, "mNotifyIcon_O").BalloonTipShown += (s, e) => lShown_B = true;
                // The balloon is shown through Invoke, which needs the form's handle.
                IntPtr lHandle_O = lTray_O.Handle;

                // Clearing the log and refreshing the icon first checks that entries added after a
                // clear are still reported.
                lLog_O.Clear();
                Call(lTray_O, "RefreshIcon");
                lLog_O.WriteEntry("written after the clear", EventLogEntryType.Warning);
                // Pumps the message loop up to 100 times, 20 ms apart, about two seconds, because
                // the balloon arrives through Invoke.
                for (int i = 0; i < 100 && !lShown_B; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                Assert.True(lShown_B);
            }
        }

        [Fact]
        public void TestInstallationFileTurnsOffTheRestartAndErrorReporting()
        {
            // The marker file goes next to the test assembly, which is where the tray looks for
            // it.
            string lFile_O = AppDomain.CurrentDomain.BaseDirectory + Const.TEST_APPLICATION_FILE;
            File.WriteAllText(lFile_O, "");
            try
            {
                using (new TrayIcon())
                {
                    Assert.False(Pex4Manager.RestartApplication);
                    // A value of 1 under the per-user error reporting key turns reporting off.
                    Assert.Equal(1, Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\Windows Error Reporting", "Disabled", null));
                }
            }
            finally
            {
                File.Delete(lFile_O);
                // Restored in the finally, so a failure does not leave restart off for later
                // tests.
                Pex4Manager.RestartApplication = true;
            }

            // Without the file, a new tray leaves restart on.
            using (new TrayIcon())
            {
                Assert.True(Pex4Manager.RestartApplication);
            }
        }
    }
}
