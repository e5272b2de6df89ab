using System;
using System.IO;

namespace Gateway
{
    /// <summary>
    /// Stand-in for the gateway installer that the server's FTP holds as Gateway.exe and the tray
    /// downloads as Installer.exe: it adds a line to InstallerRan.txt in its working folder and
    /// exits.
    /// </summary>
    static class Program
    {
        static int Main()
        {
            File.AppendAllText("InstallerRan.txt", "installer stand-in ran at " + DateTime.Now.ToString("s") + Environment.NewLine);
            Console.WriteLine("installer stand-in ran in " + Directory.GetCurrentDirectory());
            return 0;
        }
    }
}
