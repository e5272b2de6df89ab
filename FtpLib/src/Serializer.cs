using System;
using System.Collections.Generic;

namespace FtpLib
{
    /// <summary>
    /// Writes typed values to a bytes stream
    /// </summary>
    public class Serializer
    {
        /// <summary>
        /// Bytes written so far, in call order.
        /// </summary>
        protected List<byte> mStream_U8 = new List<byte>();

        /// <summary>
        /// Converter used for serialization
        /// </summary>
        protected Converter mConverter_O;

        /// <summary>
        /// Constructor
        /// </summary>
        public Serializer(Converter.Format _Format_E)
        {
            this.mConverter_O = new Converter(_Format_E);
        }

        /// <summary>
        /// Clear all written bytes
        /// </summary>
        public void Clear()
        {
            this.mStream_U8.Clear();
        }

        /// <summary>
        /// Add an unsigned byte data type
        /// </summary>
        public void Add(byte _Val_U8)
        {
            this.mStream_U8.Add(_Val_U8);
        }

        /// <summary>
        /// Add a 16 bits unsigned integer
        /// </summary>
        public void Add(UInt16 _Val_U16)
        {
            this.mStream_U8.AddRange(this.mConverter_O.ToArray(_Val_U16));
        }

        /// <summary>
        /// Add a 32 bits unsigned integer
        /// </summary>
        public void Add(UInt32 _Val_U32)
        {
            this.mStream_U8.AddRange(this.mConverter_O.ToArray(_Val_U32));
        }

        /// <summary>
        /// Add a bytes array, as it is
        /// </summary>
        public void Add(byte[] _Val_U8)
        {
            this.mStream_U8.AddRange(_Val_U8);
        }

        /// <summary>
        /// Get the serialized bytes stream
        /// </summary>
        public byte[] ToByte()
        {
            return (this.mStream_U8.ToArray());
        }
    }
}
