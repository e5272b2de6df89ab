using System.Collections.Concurrent;

namespace FtpLib
{
    /// <summary>
    /// ID of all remote commands, that is sent to the Data Server 
    /// </summary>
    public enum RPC_CMD_ID : ushort
    {
        /// <summary>
        /// The numbering starts at 1, and the later members follow in order. FIELD2TC is 2,
        /// SEQINOUT is 3, and so on up to ESSENCESEQSTATUS at 7.
        /// </summary>
        TC2FIELD = 1,   // Synchronously update the time code for the current segment
        FIELD2TC,       // Synchronously update one segment time code with the TOD time code

        SEQINOUT,       // Synchronously takes all the available DA samples and store them to the RAM
        ESSENCESEQINOUT,// SEQINOUT for a single essence type DA (DA1 to DA4)
        CAPACITY,       // Get the maximum capacity (containers not included, RTR and data trailer) of the current block

        SEQSTATUS,      // Get some buffer status
        ESSENCESEQSTATUS, // SEQSTATUS for a single essence type DA (DA1 to DA4)

        /// <summary>
        /// MAX is 8 and comes after the last real command. New commands go before it so that
        /// existing values stay unchanged.
        /// </summary>
        MAX
    }
}
