/*
 * Defines the shared enumerations for board types, port capabilities, media, file kinds, start
 * modes, teaming modes and transfer direction, plus the byte-sized command and status codes and
 * the COM message-filter interface. Each enum other than the two byte-backed ones ends with a MAX
 * member equal to the number of values before it, so it can serve as a count or an upper bound.
 */
using System;
using System.Runtime.InteropServices;

namespace Pex4Lib
{
    public enum GBE_BOARD_TYPE
    {
    	GBE_IS_H3X_GBE = 0,
    	GBE_IS_PC_GATEWAY,
    	GBE_IS_TGE,
    	MAX_GBE_BOARD_TYPE,
    }

    public enum GBE_CAPABILITES
    {
        GBE_HAS_1_GBE_PORTS = 0,
        GBE_HAS_10_GBE_PORTS = 1,

        GBE_MAX_CAPABILITIES = 0x2
    }

    public enum GBE_MEDIA_TYPES
    {
    	UCODE_API_GBE_MEDIA_1GBE = 0,
    	UCODE_API_GBE_MEDIA_10GBE = 1,
    	UCODE_API_GBE_MEDIA_ALL = 2,
    
    	UCODE_API_GBE_MAX_MEDIA = 3
    }
    
    public enum GBE_FILE_TYPE
    {
    	GBE_INSTALLER_FILE = 0x0,
    	GBE_LOGS_FILE = 0x1,
    
    	GBE_FILE_MAX
    }    

    public enum GBE_START_MODE
    {
        GBE_START_MODE_NORMAL = 0,
        GBE_START_MODE_DEBUG = 1,
    
        GBE_START_MODE_MAX = 2
    }

    public enum GBE_TEAMING_MODE
    {
    	GBE_TEAMING_NONE = 0,
    	GBE_TEAMING_BALANCE_RR = 1,
    	GBE_TEAMING_ACTIVE_BACKUP = 2,
    	GBE_TEAMING_BALANCE_XOR = 3,
    	GBE_TEAMING_BROADCAST = 4,
    	GBE_TEAMING_802_3AD = 5,
    	GBE_TEAMING_BALANCE_TLB = 6,
    	GBE_TEAMING_BALANCE_ALB = 7,
    
    	GBE_TEAMING_MAX = 8
    }

    public enum GBE_TRF_DIRECTION
    {
        TRF_TO_GBE = 0,
        TRF_FROM_GBE = 1,
 
        GBE_TRF_MAX = 2
    }

    /// <summary>
    /// Backed by byte, so each command converts to a single byte with a cast.
    /// </summary>
    public enum SERVER_CMD : byte
    {
        UCODE_API_GBE_PC_GATEWAY_CMD_IDLE = 0x00,

        UCODE_API_GBE_PC_GATEWAY_CMD_GET_VERSION = 0x01,
        UCODE_API_GBE_PC_GATEWAY_CMD_GET_IP_SETTINGS = 0x02,    
        UCODE_API_GBE_PC_GATEWAY_CMD_SET_IP_SETTINGS = 0x03,    
        UCODE_API_GBE_PC_GATEWAY_CMD_START = 0x04,              
        UCODE_API_GBE_PC_GATEWAY_CMD_DOWNLOAD_FTP = 0x05,      
        UCODE_API_GBE_PC_GATEWAY_CMD_INSTALL = 0x06,         
        UCODE_API_GBE_PC_GATEWAY_CMD_DOWNLOAD_PCI = 0x07,      
        UCODE_API_GBE_PC_GATEWAY_CMD_SET_MEDIA_TYPE = 0x08,  

        UCODE_API_GBE_PC_GATEWAY_CMD_DOWNLOAD_FILE = 0x09,

        UCODE_API_GBE_CMD_GET_CAPABILITIES = 0xA,
        UCODE_API_GBE_CMD_SET_DATE_TIME = 0xB,
        UCODE_API_GBE_CMD_REBOOT = 0xC,

    }

    /// <summary>
    /// Values are sparse, with gaps between 0x01 and 0x7F and inside 0xFC to 0xFF. A byte outside
    /// the named set still casts to this type without error, as an unnamed value.
    /// </summary>
    public enum COMMAND_STATUS : byte
	{
		UCODE_API_GBE_OK_STATUS = 0x0,
		UCODE_API_GBE_OPERATION_FAILED_STATUS = 0x1,

		UCODE_API_GBE_DESERIALIZATION_ERROR_STATUS = 0x80,
		UCODE_API_GBE_CMD_NOT_HANDLED_STATUS = 0x7F,

		UCODE_API_GBE_PC_NEED_RESTART = 0xFC,
		UCODE_API_GBE_INSTALL_IS_PENDING_STATUS = 0xFE,
		UCODE_API_GBE_UNKNOWN_CMD_STATUS = 0xFF
	}

    /// <summary>
    /// The GUID is the IID of OLE's IOleMessageFilter. InterfaceIsIUnknown makes this a vtable
    /// interface, so the three methods must stay in the declared order. [PreserveSig] hands back
    /// the raw int result instead of turning failure codes into exceptions.
    /// </summary>
    [ComImport, Guid("00000016-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IOleMessageFilter
    {
        [PreserveSig]
        int HandleInComingCall(
            int dwCallType,
            IntPtr hTaskCaller,
            int dwTickCount,
            IntPtr lpInterfaceInfo);

        [PreserveSig]
        int RetryRejectedCall(
            IntPtr hTaskCallee,
            int dwTickCount,
            int dwRejectType);

        [PreserveSig]
        int MessagePending(
            IntPtr hTaskCallee,
            int dwTickCount,
            int dwPendingType);
    }
}
