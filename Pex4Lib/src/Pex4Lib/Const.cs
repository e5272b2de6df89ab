/*
 * Collects the fixed names, paths and sizes used across the program: log locations, event log
 * identity, named kernel objects, executable names, installer paths and FTP login values.
 */
using System;

namespace Pex4Lib
{
    public static class Const
    {
        // LOGS
        public const String SERVICE_LOG = "Pex4Service.log";
        public const String BASE_LOG_DIR = "C:\\TORBETORLogs\\Gigabit Gateway";
        public const String DUMP_INFO_FILE = "DumpInfo";

        // Names
		public const String SERVICE_NAME = "H3XPEX4Service";
        public const String EVENT_LOG_NAME = "H3XPEX4";
        public const String EVENT_LOG_SOURCE = "Pex4Service";
        /// <summary>
        /// The Global\ prefix creates these named objects in the global kernel namespace, so
        /// processes in different Windows sessions open the same event and mappings.
        /// </summary>
        public const String FTP_SYNC_EVENT_NAME = "Global\\GbeOsEvent";
        public const String FTP_SYNC_MEMORY_MAPPED_NAME = "Global\\GbeOsMemMap";
        /// <summary>
        /// Both mapping sizes equal one 4096-byte page, and data placed in them must fit within it.
        /// </summary>
        public const Int64 FTP_SYNC_MEMORY_MAPPED_SIZE = 0x1000;    // 4096
        public const String SHARED_MEM_NAME = "Global\\Pex4SharedMem";
        public const Int64 SHARED_MEM_SIZE = 0x1000;                // 4096

        public const String H3X_PEX4_INSTANCE = "PCI\\VEN_1172&DEV_3380";

        public const String FTP_SERVER_APP_NAME = "GbeOs.exe";
        public const String PEX4_IRQ_LISTEN_NAME = "Pex4IrqListen.exe";
        public const String RESPAWN_PROCESS_NAME = "ProcessRespawn.exe";

        public const String INSTALLER_NAME = "Installer.exe";
        public const String INSTALLER_DEFAULT_FTP_PATH = "/C/LSMCE/CONST/GBE/Gateway.exe";

        public const String FTP_MTPC_USERNAME = "ftpuser";
        public const String FTP_MTPC_PASSWORD = "<FTP_PASSWORD>";

        // Package installer

        public const String PACKAGE_NAME = "TORBETOR Gigabit Gateway";
        public const String TEST_APPLICATION_FILE = "TestInstallation";


        /// <summary>
        /// A Guid cannot be const, so this is a static field, parsed when the class is first used.
        /// </summary>
        public static Guid H3X_PEX4_GUID = Guid.Parse("96CFF888-7E42-4A92-872C-A707D91D45C3");

    }
}
