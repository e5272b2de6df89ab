/*
 * Keeps a hidden form alive as a tray icon whose image and menu items follow the service state,
 * polled by a Windows Forms timer. Each tick runs RefreshIcon. It first compares the event log's
 * entry count with the stored count and passes one new entry to OnEventLogWritten, which queues
 * ShowUserError on the thread pool to show a balloon tip and wait until it closes. The menu
 * handlers call Pex4Lib.Pex4Manager to start or stop. Restart and exit reuse the stop handler with
 * mAskConfirmation_B cleared, so the nested call skips its own prompt. The constructor loads
 * icons, starts the timer and opens the log; OnLoad then hides the form and starts the service.
 */
using System;
using System.Threading;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;

namespace Pex4ServiceTray
{
    public class TrayIcon : System.Windows.Forms.Form
    {
        /// <summary>
        /// Lets RequestClose marshal SetClose onto the UI thread through Invoke.
        /// </summary>
        public delegate void SetCloseCallback();

        /// <summary>
        /// Balloon display time in milliseconds: 30 * 1000 = 30000, i.e. 30 seconds.
        /// </summary>
        private const int BALLOON_TIP_TIMEOUT = 30 * 1000;

        private const string APPLICATION_NAME = "Gigabit Gateway";

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.NotifyIcon mNotifyIcon_O;
        private System.Windows.Forms.ContextMenuStrip mContextMenu_O;
        private System.Windows.Forms.ToolStripMenuItem mStartServiceStrip_O;
        private System.Windows.Forms.ToolStripMenuItem mRestartServiceStrip_O;
        private System.Windows.Forms.ToolStripMenuItem mStopServiceStrip_O;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem mAboutStrip_O;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem mExitStrip_O;
        private System.Windows.Forms.ImageList mImageList_O;
        private System.Windows.Forms.Timer mRefreshTimer_O;
        private System.Windows.Forms.ToolStripMenuItem mExtractLogStrip_O;
        private System.Windows.Forms.ToolStripMenuItem mInstallFromServerStrip_O;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

        /// <summary>
        /// Opened in the constructor and left null if that fails; RefreshIcon's log step then
        /// throws and is swallowed on every tick.
        /// </summary>
        private System.Diagnostics.EventLog mEventLog_O;

        /// <summary>
        /// State icons loaded from the Icons folder under the current directory; any that can't be
        /// read stays null and is assigned to the tray as null.
        /// </summary>
        private System.Drawing.Icon mIconFtpStarted_O;
        private System.Drawing.Icon mIconFtpStopped_O;
        private System.Drawing.Icon mIconServiceStopped_O;
        private System.Drawing.Icon mIconNotInstalled_O;

        /// <summary>
        /// When false, the stop, restart and exit prompts are skipped; restart, exit and
        /// RequestExit clear it around their nested calls.
        /// </summary>
        private bool mAskConfirmation_B = true;
        /// <summary>
        /// Set while RefreshIcon runs so OnTimerTick skips a tick instead of starting a second
        /// refresh.
        /// </summary>
        private bool mRefreshRunning_B;
        /// <summary>
        /// Number of log entries already handled; it is both the comparison value and the index of
        /// the next entry to show.
        /// </summary>
        private int mNbLogEntries_S32;

        /// <summary>
        /// True while ShowUserError owns a balloon; entries arriving meanwhile are counted but
        /// never shown.
        /// </summary>
        private bool mUserErrorDisplayed_B;

        /// <summary>
        /// Set by ShowUserError before each balloon and by BalloonTipShown, cleared by
        /// BalloonTipClosed; ShowUserError's wait loop polls it.
        /// </summary>
        private bool mBalloonTipVisible_B;

        /// <summary>
        /// Set when the user clicks the balloon, which ends ShowUserError's wait, and reset before
        /// each new tip.
        /// </summary>
        private bool mBalloonTipClicked_B;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrayIcon));
            this.mNotifyIcon_O = new System.Windows.Forms.NotifyIcon(this.components);
            this.mContextMenu_O = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mStartServiceStrip_O = new System.Windows.Forms.ToolStripMenuItem();
            this.mRestartServiceStrip_O = new System.Windows.Forms.ToolStripMenuItem();
            this.mStopServiceStrip_O = new System.Windows.Forms.ToolStripMenuItem();
            this.mInstallFromServerStrip_O = new System.Windows.Forms.ToolStripMenuItem();
            this.mExtractLogStrip_O = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mAboutStrip_O = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mExitStrip_O = new System.Windows.Forms.ToolStripMenuItem();
            this.mImageList_O = new System.Windows.Forms.ImageList(this.components);
            this.mRefreshTimer_O = new System.Windows.Forms.Timer(this.components);
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mContextMenu_O.SuspendLayout();
            this.SuspendLayout();
            // 
            // mNotifyIcon_O
            // 
            this.mNotifyIcon_O.ContextMenuStrip = this.mContextMenu_O;
            this.mNotifyIcon_O.Icon = ((System.Drawing.Icon)(resources.GetObject("mNotifyIcon_O.Icon")));
            this.mNotifyIcon_O.Text = "TORBETOR Gigabit Gateway";
            this.mNotifyIcon_O.Visible = true;
            this.mNotifyIcon_O.BalloonTipClicked += new System.EventHandler(this.OnBalloonTipClicked);
            this.mNotifyIcon_O.BalloonTipClosed += new System.EventHandler(this.OnBalloonTipClosed);
            this.mNotifyIcon_O.BalloonTipShown += new System.EventHandler(this.OnBalloonTipShown);
            // 
            // mContextMenu_O
            // 
            this.mContextMenu_O.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mStartServiceStrip_O,
            this.mRestartServiceStrip_O,
            this.mStopServiceStrip_O,
            this.toolStripSeparator1,
            this.mInstallFromServerStrip_O,
            this.mExtractLogStrip_O,
            this.toolStripMenuItem2,
            this.mAboutStrip_O,
            this.toolStripMenuItem3,
            this.mExitStrip_O});
            this.mContextMenu_O.Name = "mContextMenu_O";
            this.mContextMenu_O.Size = new System.Drawing.Size(200, 198);
            // 
            // mStartServiceStrip_O
            // 
            this.mStartServiceStrip_O.Name = "mStartServiceStrip_O";
            this.mStartServiceStrip_O.Size = new System.Drawing.Size(199, 22);
            this.mStartServiceStrip_O.Text = "Start Gigabit Gateway";
            this.mStartServiceStrip_O.Click += new System.EventHandler(this.OnStartServerClick);
            // 
            // mRestartServiceStrip_O
            // 
            this.mRestartServiceStrip_O.Name = "mRestartServiceStrip_O";
            this.mRestartServiceStrip_O.Size = new System.Drawing.Size(199, 22);
            this.mRestartServiceStrip_O.Text = "Restart Gigabit Gateway";
            this.mRestartServiceStrip_O.Click += new System.EventHandler(this.OnRestartServerClick);
            // 
            // mStopServiceStrip_O
            // 
            this.mStopServiceStrip_O.Name = "mStopServiceStrip_O";
            this.mStopServiceStrip_O.Size = new System.Drawing.Size(199, 22);
            this.mStopServiceStrip_O.Text = "Stop Gigabit Gateway";
            this.mStopServiceStrip_O.Click += new System.EventHandler(this.OnStopServerClick);
            // 
            // mInstallFromServerStrip_O
            // 
            this.mInstallFromServerStrip_O.Name = "mInstallFromServerStrip_O";
            this.mInstallFromServerStrip_O.Size = new System.Drawing.Size(199, 22);
            this.mInstallFromServerStrip_O.Text = "Install From Server";
            this.mInstallFromServerStrip_O.Click += new System.EventHandler(this.OnInstallFromServerClick);
            // 
            // mExtractLogStrip_O
            // 
            this.mExtractLogStrip_O.Name = "mExtractLogStrip_O";
            this.mExtractLogStrip_O.Size = new System.Drawing.Size(199, 22);
            this.mExtractLogStrip_O.Text = "Extract Logs";
            this.mExtractLogStrip_O.Click += new System.EventHandler(this.OnExtractLogClick);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(196, 6);
            // 
            // mAboutStrip_O
            // 
            this.mAboutStrip_O.Name = "mAboutStrip_O";
            this.mAboutStrip_O.Size = new System.Drawing.Size(199, 22);
            this.mAboutStrip_O.Text = "About";
            this.mAboutStrip_O.Click += new System.EventHandler(this.OnAboutClick);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(196, 6);
            // 
            // mExitStrip_O
            // 
            this.mExitStrip_O.Name = "mExitStrip_O";
            this.mExitStrip_O.Size = new System.Drawing.Size(199, 22);
            this.mExitStrip_O.Text = "Exit";
            this.mExitStrip_O.Click += new System.EventHandler(this.OnExitClick);
            // 
            // mImageList_O
            // 
            this.mImageList_O.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("mImageList_O.ImageStream")));
            this.mImageList_O.TransparentColor = System.Drawing.Color.Transparent;
            this.mImageList_O.Images.SetKeyName(0, "StartService.ico");
            this.mImageList_O.Images.SetKeyName(1, "StopService.ico");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(196, 6);
            // 
            // TrayIcon
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TrayIcon";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.OnLoad);
            this.mContextMenu_O.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public TrayIcon() 
        {
            InitializeComponent();

            // Runs before the timer is enabled and before OnLoad starts the service, so the
            // test-mode setting on Pex4Manager is already in place.
            DetectTestConfiguration();

            // Each icon has its own try so one missing file nulls only that icon.
            try
            {
                mIconNotInstalled_O = System.Drawing.Icon.ExtractAssociatedIcon(@".\Icons\ftp_gray.ico");
            }
            catch (Exception)
            {
                mIconNotInstalled_O = null;
            }
            try
            {
                mIconFtpStarted_O = System.Drawing.Icon.ExtractAssociatedIcon(@".\Icons\ftp_green.ico");
            }
            catch (Exception)
            {
                mIconFtpStarted_O = null;
            }
            try
            {
                mIconFtpStopped_O = System.Drawing.Icon.ExtractAssociatedIcon(@".\Icons\ftp_orange.ico");
            }
            catch (Exception)
            {
                mIconFtpStopped_O = null;
            }
            try
            {
                mIconServiceStopped_O = System.Drawing.Icon.ExtractAssociatedIcon(@".\Icons\ftp_red.ico");
            }
            catch (Exception)
            {
                mIconServiceStopped_O = null;
            }

            mRefreshTimer_O.Tick += new EventHandler(OnTimerTick);
            // No Interval is set in the designer or here, so the timer uses its default of 100 ms;
            // ticks arrive on the UI thread once the message loop runs.
            mRefreshTimer_O.Enabled = true;

            try
            {
                // Opens the "H3XPEX4" log on the local machine (".") with source Pex4Service;
                // capturing the starting count means only entries written after startup are shown.
                mEventLog_O = new EventLog("H3XPEX4", ".", @"Pex4Service");
                mNbLogEntries_S32 = mEventLog_O.Entries.Count;
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Acts only when a file named TestInstallation is in the application's base folder. It
        /// then writes two per-user Windows Error Reporting values and sets
        /// Pex4Manager.RestartApplication to false, ignoring any failure.
        /// </summary>
        private void DetectTestConfiguration()
        {
            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "TestInstallation"))
            {
                try
                {
                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\Windows Error Reporting", "Disabled", 1);
                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\Windows Error Reporting", "DontShowUI", 0);

                    Pex4Lib.Pex4Manager.RestartApplication = false;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Called by the timer and after every start, stop and restart so the icon and menu match
        /// the state Pex4Manager reports.
        /// </summary>
        private void RefreshIcon()
        {
            bool lRunning_B = false;
            bool lMulticamIsRunning_B = false;

            // Process event log if available:

            try
            {
                // At most one entry is shown per call. If the log grew from 10 to 13, entry 10 is
                // shown and the count becomes 11; entries 11 and 12 follow on the next two ticks.
                if (mNbLogEntries_S32 != mEventLog_O.Entries.Count)
                {
                    // If the log shrank, for example from 10 to 4, the index moves to 3, the last
                    // entry. That entry is shown and the count becomes 4, which matches the log
                    // again. A log cleared to no entry moves it to 0: reading entry 0 fails and is
                    // passed over below, and the next entry written is entry 0.
                    if (mNbLogEntries_S32 > mEventLog_O.Entries.Count)
                    {
                        mNbLogEntries_S32 = Math.Max(mEventLog_O.Entries.Count - 1, 0);
                    }
                    OnEventLogWritten(this, new System.Diagnostics.EntryWrittenEventArgs(mEventLog_O.Entries[mNbLogEntries_S32]));
                }
            }
            catch (Exception)
            {
            }

            mRefreshRunning_B = true;
            try
            {
                lMulticamIsRunning_B = true;
                lRunning_B = Pex4Lib.Pex4Manager.IsRunning_B;

                if (lMulticamIsRunning_B)
                {
                    // While the service runs, Start is disabled and Stop and Restart are enabled.
                    // The icon is green only if both the FTP application and multicam report
                    // running; otherwise it is orange and installing is allowed.
                    if (lRunning_B)
                    {
                        mStartServiceStrip_O.Enabled = false;
                        mStopServiceStrip_O.Enabled = true;
                        mRestartServiceStrip_O.Enabled = true;

                        if (IsFtpServerRunning() && Pex4Lib.Pex4Manager.IsMulticamRunning())
                        {
                            mNotifyIcon_O.Icon = mIconFtpStarted_O;
                            mInstallFromServerStrip_O.Enabled = false;
                        }
                        else
                        {
                            mNotifyIcon_O.Icon = mIconFtpStopped_O;
                            mInstallFromServerStrip_O.Enabled = true;
                        }
                    }
                    else
                    {
                        // When the service is stopped, only Start and Install are enabled and the
                        // red icon is shown.
                        mStartServiceStrip_O.Enabled = true;
                        mStopServiceStrip_O.Enabled = false;
                        mRestartServiceStrip_O.Enabled = false;
                        mInstallFromServerStrip_O.Enabled = true;
                        mNotifyIcon_O.Icon = mIconServiceStopped_O;
                    }
                }
                else
                {
                    mStartServiceStrip_O.Enabled = false;
                    mStopServiceStrip_O.Enabled = false;
                    mRestartServiceStrip_O.Enabled = false;
                    mInstallFromServerStrip_O.Enabled = true;
                    mNotifyIcon_O.Icon = mIconNotInstalled_O;
                }
            }
            finally
            {
                mRefreshRunning_B = false;
            }

        }

        /// <summary>
        /// Wraps Pex4Manager.IsFtpApplicationRunning for RefreshIcon.
        /// </summary>
        private bool IsFtpServerRunning()
        {
            return Pex4Lib.Pex4Manager.IsFtpApplicationRunning();
        }

        /// <summary>
        /// Kills every process named GbeOs and Pex4IrqListen. GetProcessesByName expects names
        /// without ".exe", hence GetFileNameWithoutExtension. A failed Kill skips only that
        /// process.
        /// </summary>
        private bool StopFtpServer()
        {
            bool lIsOk_B = false;
            Process[] lProcessList;

            lProcessList = Process.GetProcessesByName(Path.GetFileNameWithoutExtension("GbeOs.exe"));
            foreach (Process lProcess_O in lProcessList)
            {
                try
                {
                    lProcess_O.Kill();
                }
                catch (Exception)
                {
                }
            }

            lProcessList = Process.GetProcessesByName(Path.GetFileNameWithoutExtension("Pex4IrqListen.exe"));
            foreach (Process lProcess_O in lProcessList)
            {
                try
                {
                    lProcess_O.Kill();
                }
                catch (Exception)
                {
                }
            }

            return lIsOk_B;
        }

        /// <summary>
        /// Called directly from RefreshIcon on the UI thread, not subscribed to the log's
        /// EntryWritten event; it only reuses that event's argument type.
        /// </summary>
        private void OnEventLogWritten(object _Sender_O, System.Diagnostics.EntryWrittenEventArgs _Args_O)
        {
            System.Collections.Generic.List<object> lArgs_O = new System.Collections.Generic.List<object>();

            // While a balloon is up the entry is dropped, but the counter below still advances, so
            // the entry is never retried.
            if (!mUserErrorDisplayed_B)
            {
                lArgs_O.Add(_Args_O.Entry.Message);
                lArgs_O.Add(_Args_O.Entry.EntryType);
                // Message and type are packed into a list because WaitCallback takes a single
                // object; ShowUserError unpacks them by position.
                ThreadPool.QueueUserWorkItem(new WaitCallback(ShowUserError), lArgs_O);
            }
            // Advancing here is what moves RefreshIcon on to the next entry on the following tick.
            mNbLogEntries_S32++;
        }

        /// <summary>
        /// Runs on a thread-pool thread, so its wait loop does not block the UI thread or the
        /// timer.
        /// </summary>
        private void ShowUserError(object _Args_O)
        {
            string lMessage_S = "";
            string lTitle_S = "";
            System.Windows.Forms.ToolTipIcon lIcon_O = System.Windows.Forms.ToolTipIcon.Error;
            System.Collections.Generic.List<object> lArgs_O = _Args_O as System.Collections.Generic.List<object>;
            System.Diagnostics.EventLogEntryType lType_O = EventLogEntryType.Error;

            try
            {
                mUserErrorDisplayed_B = true;

                lMessage_S = lArgs_O[0] as string;
                lType_O = (System.Diagnostics.EventLogEntryType)lArgs_O[1];

                // Any other entry type keeps the default Error icon with an empty title.
                switch (lType_O)
                {
                    case EventLogEntryType.Error:
                        lIcon_O = System.Windows.Forms.ToolTipIcon.Error;
                        lTitle_S = "Error";
                        break;

                    case EventLogEntryType.Information:
                        lIcon_O = System.Windows.Forms.ToolTipIcon.Info;
                        lTitle_S = "Information";
                        break;

                    case EventLogEntryType.Warning:
                        lIcon_O = System.Windows.Forms.ToolTipIcon.Warning;
                        lTitle_S = "Warning";
                        break;
                }

                // The flag is set before the balloon is shown, as BalloonTipShown may come later:
                // the loop below runs until BalloonTipClosed clears it or the balloon is clicked,
                // keeping mUserErrorDisplayed_B true for the balloon's lifetime.
                mBalloonTipVisible_B = true;
                mBalloonTipClicked_B = false;

                // Shown from the UI thread: Mono's balloon closes on a timer of the thread that
                // shows it, and a thread-pool thread runs no message loop for it.
                Invoke(new System.Windows.Forms.MethodInvoker(delegate { mNotifyIcon_O.ShowBalloonTip(BALLOON_TIP_TIMEOUT, lTitle_S, lMessage_S, lIcon_O); }));
                while (mBalloonTipVisible_B && !mBalloonTipClicked_B)
                {
                    Thread.Sleep(10);
                }
            }
            finally
            {
                // In finally, so a bad cast or a failed show still lets later entries be
                // displayed.
                mUserErrorDisplayed_B = false;
            }
        }

        private void OnBalloonTipClicked(object _Sender_O, EventArgs _Args_O)
        {
            mBalloonTipClicked_B = true;
        }

        private void OnBalloonTipClosed(object _Sender_O, EventArgs _Args_O)
        {
            mBalloonTipVisible_B = false;
        }

        private void OnBalloonTipShown(object _Sender_O, EventArgs _Args_O)
        {
            mBalloonTipVisible_B = true;
        }

        #region event handling

        private void OnTimerTick(object _Sender_O, EventArgs _Args_O)
        {
            if (!mRefreshRunning_B)
            {
                RefreshIcon();
            }
        }

        /// <summary>
        /// Manager failures are swallowed; the icon is refreshed anyway so the menu reflects
        /// whatever state resulted.
        /// </summary>
        private void OnStartServerClick(object _Sender_O, EventArgs _Args_O)
        {
            try
            {
                Pex4Lib.Pex4Manager.OneTimeInit();
                Pex4Lib.Pex4Manager.Start();
            }
            catch (Exception)
            {
            }
            RefreshIcon();
        }

        private void OnRestartServerClick(object _Sender_O, EventArgs _Args_O)
        {
            string lMessage_S = "";
            string lDetails_S = "";

            lMessage_S = "Do you really want to restart the Gigabit Gateway application ?";
            lDetails_S = "All GBE connections to the server will be lost.";
            if (!mAskConfirmation_B || TorbetorMessageBox.Show(lMessage_S, lDetails_S, "TORBETOR Gigabit Gateway", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
            {
                try
                {
                    // Clearing the flag makes the nested stop call skip its own prompt.
                    mAskConfirmation_B = false;
                    OnStopServerClick(_Sender_O, _Args_O);

                    // Waits 10 seconds on the UI thread between stop and start, so the tray does
                    // not respond during that time.
                    Thread.Sleep(10000);
                    OnStartServerClick(_Sender_O, _Args_O);
                    mAskConfirmation_B = true;
                }
                catch (Exception)
                {
                }
                RefreshIcon();
            }
        }

        /// <summary>
        /// Runs in this order: stop the manager, release it, kill the helper processes, then
        /// overwrite DumpInfo in the log folder with "Restarted by user". An exception in any step
        /// skips the steps after it.
        /// </summary>
        private void OnStopServerClick(object _Sender_O, EventArgs _Args_O)
        {
            string lMessage_S = "";
            string lDetails_S = "";
            StreamWriter lDumpInfo_O = null;

            lMessage_S = "Do you really want to stop the Gigabit Gateway application ?";
            lDetails_S = "The GBE interface of the server will be disabled.";
            if (!mAskConfirmation_B || TorbetorMessageBox.Show(lMessage_S, lDetails_S, "TORBETOR Gigabit Gateway", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
            {
                try
                {
                    Pex4Lib.Pex4Manager.Stop();
                    Pex4Lib.Pex4Manager.OneTimeRelease();
                    StopFtpServer();

                    lDumpInfo_O = new StreamWriter(@"C:\TORBETORLogs\Gigabit Gateway\DumpInfo");
                    lDumpInfo_O.Write(@"Restarted by user");
                    lDumpInfo_O.Close();
                }
                catch (Exception)
                {
                }
                RefreshIcon();
            }
        }

        /// <summary>
        /// Launches Installer.exe from the application folder, with that folder as working
        /// directory, only when the input box returns OK; the installer is not waited on.
        /// </summary>
        private void OnInstallFromServerClick(object _Sender_O, EventArgs _Args_O)
        {
            TorbetorInputBox lInputBox_O = new TorbetorInputBox();
            string lInstallerPath_S = AppDomain.CurrentDomain.BaseDirectory + "Installer.exe";
            Process lInstaller_O = null;

            if (lInputBox_O.Show("TORBETOR Gigabit Gateway") == System.Windows.Forms.DialogResult.OK)
            {
                lInstaller_O = new Process();
                lInstaller_O.StartInfo.FileName = lInstallerPath_S;
                lInstaller_O.StartInfo.Arguments = "";
                lInstaller_O.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                lInstaller_O.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                lInstaller_O.Start();
            }
        }

        /// <summary>
        /// Zips the whole log folder into the file chosen in the save dialog, which opens on the
        /// Desktop with a default name. A zip or write error is shown in an error box.
        /// </summary>
        private void OnExtractLogClick(object _Sender_O, EventArgs _Args_O)
        {
            // With this system's separator: the zip lists the folder, which MONO_IOMAP does not map.
            string lDirectoryPath_S = @"C:\TORBETORLogs\Gigabit Gateway".Replace('\\', Path.DirectorySeparatorChar);
            string lFilePath_S = "";
            Ionic.Zip.ZipFile lFile_O = null;

            System.Windows.Forms.SaveFileDialog lSaveFileDialog_O = new System.Windows.Forms.SaveFileDialog();
            System.Windows.Forms.DialogResult lDialogResult_O = System.Windows.Forms.DialogResult.OK;

            lSaveFileDialog_O.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            lSaveFileDialog_O.FileName = "PC_Gateway_Logs.zip";
            lSaveFileDialog_O.Filter = "Zip file|*.zip";

            lDialogResult_O = lSaveFileDialog_O.ShowDialog();
            if (lDialogResult_O == System.Windows.Forms.DialogResult.OK)
            {
                lFilePath_S = lSaveFileDialog_O.FileName;

                try
                {
                    lFile_O = new Ionic.Zip.ZipFile();
                    lFile_O.AddDirectory(lDirectoryPath_S);
                    lFile_O.Save(lFilePath_S);
                }
                catch (Exception lException_O)
                {
                    TorbetorMessageBox.Show("The logs could not be extracted", lException_O.Message, "TORBETOR Gigabit Gateway", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                finally
                {
                    if (lFile_O != null)
                    {
                        lFile_O.Dispose();
                    }
                }
            }
        }

        private void OnAboutClick(object _Sender_O, EventArgs _Args_O)
        {
            AboutBox lAboutBox_O = new AboutBox();
            lAboutBox_O.ShowDialog();
        }

        private void OnExitClick(object _Sender_O, EventArgs _Args_O)
        {
            string lMessage_S = "";
            string lDetails_S = "";

            lMessage_S = "Do you really want to exit the Gigabit Gateway application ?";
            lDetails_S = "The GBE interface of the server will be disabled.";
            // Unlike stop and restart, this prompt defaults to No (Button2).
            if (!mAskConfirmation_B || TorbetorMessageBox.Show(lMessage_S, lDetails_S, "TORBETOR Gigabit Gateway", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
            {
                // Cleared so the nested stop skips its prompt; restored after the stop, before the
                // form closes.
                mAskConfirmation_B = false;
                mNotifyIcon_O.Icon = null;
                // Taken out of the tray now: under Mono a tray icon still shown at exit is removed
                // by its finalizer after the display connection is gone, which crashes the exit.
                mNotifyIcon_O.Visible = false;

                if (Pex4Lib.Pex4Manager.IsRunning_B)
                {
                    OnStopServerClick(_Sender_O, _Args_O);
                }
                mAskConfirmation_B = true;
                // The exit code is set before Close, so it is in place when the form goes away.
                Program.SetExitCode(0);
                RequestClose();
            }
        }

        private void SetClose()
        {
            Close();
        }

        /// <summary>
        /// Close must run on the UI thread; Invoke marshals it there and blocks until it finishes.
        /// </summary>
        private void RequestClose()
        {
            if (InvokeRequired)
            {
                Invoke(new SetCloseCallback(SetClose));
            }
            else
            {
                SetClose();
            }
        }

        /// <summary>
        /// Signature matches SetRequestExit so RequestExit can invoke it with sender and args.
        /// </summary>
        public delegate void SetRequestExitCallback(object _Sender_O, EventArgs _Args_O);

        /// <summary>
        /// Exits without any prompt: the flag is cleared first, and OnExitClick sets it back to
        /// true after stopping.
        /// </summary>
        private void SetRequestExit(object _Sender_O, EventArgs _Args_O)
        {
            mAskConfirmation_B = false;
            OnExitClick(_Sender_O, _Args_O);
        }

        /// <summary>
        /// Public entry point for other threads. It passes this as sender and null as args, either
        /// through Invoke or directly.
        /// </summary>
        public void RequestExit()
        {
            if (InvokeRequired)
            {
                SetRequestExitCallback lCallback = new SetRequestExitCallback(SetRequestExit);
                Invoke(lCallback, new object[] { this, null });
            }
            else
            {
                SetRequestExit(this, null);
            }
        }

        /// <summary>
        /// Hides the form so only the tray icon remains, then starts the service the same way the
        /// Start menu item does.
        /// </summary>
        private void OnLoad(object _Sender_O, EventArgs _Args_O)
        {
            Visible = false;
            // Mono maps the form after Load all the same; hiding it once more once shown keeps
            // only the tray icon.
            BeginInvoke(new System.Windows.Forms.MethodInvoker(Hide));
            OnStartServerClick(_Sender_O, _Args_O);
        }
        #endregion
    }
}
