/*
 * Runs the tray application as a single instance, using a global named mutex as the instance check
 * and a globally named auto-reset event as an exit signal. A background thread blocks on that
 * event and calls RequestExit on the tray form when it is signalled from elsewhere. When the form
 * closes on its own, Main sets a flag and signals the event itself, so the thread wakes, skips the
 * request and can be joined. Main returns the code last given to SetExitCode.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Pex4ServiceTray
{
    static class Program
    {
      /// <summary>
      /// Stays 1 unless SetExitCode is called, so the second-instance and exception paths return 1.
      /// </summary>
      private static int S_ExitCode_i = 1;
      public static void SetExitCode(int _ExitCode_i)
      {
        S_ExitCode_i = _ExitCode_i;
      }

      /// <summary>
      /// The main entry point for the application.
      /// </summary>
      [STAThread]
      static int Main()
      {
        try
        {
          try
          {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
          }
          catch (Exception)
          {
          }

          bool bCreatedNew_B = false;
          EventWaitHandleSecurity EventSecurity_O = new EventWaitHandleSecurity();
          EventWaitHandleAccessRule EventAccessRule_O = null;
          S_AppMutex_O = new Mutex(true, "Global\\TORBETOR_Gigabit_Gateway_Mutex");

          // With a zero timeout this test does not block; it fails at once while another process
          // holds the mutex.
          if (S_AppMutex_O.WaitOne(TimeSpan.Zero, true))
          {
            // Granting the world SID full control lets processes under other accounts open and
            // signal the event.
            EventAccessRule_O = new EventWaitHandleAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), EventWaitHandleRights.FullControl, AccessControlType.Allow);
            EventSecurity_O.AddAccessRule(EventAccessRule_O);
            S_Event_O = new EventWaitHandle(false, EventResetMode.AutoReset, "Global\\TORBETOR_Gigabit_Gateway_Event", out bCreatedNew_B, EventSecurity_O);
            S_Form_O = new TrayIcon();
            S_Thread_O = new Thread(new ParameterizedThreadStart(CheckExitEvent));
            S_Thread_O.Start(S_Form_O);
            Application.Run(S_Form_O);
            // Tell the exit background thread that we're finished and ready to exit because we knocked the tray icon away
            S_HasExited_B = true;
            S_Event_O.Set();
            S_Thread_O.Join();
          }
          else
          {
            TorbetorMessageBox.Show("Another instance of TORBETOR Gigabit Gateway is already running", "TORBETOR Gigabit Gateway", MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
        }
        catch (Exception E)
        {
          TorbetorMessageBox.Show(E.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        return S_ExitCode_i;
      }
      private static Mutex S_AppMutex_O = null;
      private static EventWaitHandle S_Event_O = null;
      private static Thread S_Thread_O = null;
      private static TrayIcon S_Form_O = null;
      private static bool S_HasExited_B = false;
      private static void CheckExitEvent(object _Arg_O)
      {
        if (S_Event_O != null)
        {
          S_Event_O.WaitOne();
          S_Event_O.Reset();
          // The flag separates Main's shutdown wake-up from an outside exit request, so
          // RequestExit is not called after the form has already closed.
          if (S_Form_O != null && !S_HasExited_B)
          {
            S_Form_O.RequestExit();
          }
        }
      }

    }
}
