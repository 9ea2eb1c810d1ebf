using System;
using System.IO;
using System.Text;

namespace Obratia.Soa.IO
{
    /// <summary>
    /// Provides a means of reading in primitive types in
    /// a specific order (LittleEndian or BigEndian).
    /// </summary>
    [CLSCompliant(false)]
    public class BinaryReader : System.IO.BinaryReader
    {
        /// <summary>
        /// Every multi-byte read except ReadFour and ReadDecimal goes through this converter, so
        /// the stream's order is fixed at construction.
        /// </summary>
        private ByteOrderConverter converter;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Obratia.Soa.IO.BinaryReader"/> class.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="order">The order.</param>
        public BinaryReader(Stream input, ByteOrder order)
            : base(input)
        {
            converter = new ByteOrderConverter(order);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Obratia.Soa.IO.BinaryReader"/> class.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="encoding">The encoding.</param>
        /// <param name="order">The order.</param>
        public BinaryReader(Stream input, Encoding encoding, ByteOrder order)
            : base(input, encoding)
        {
            converter = new ByteOrderConverter(order);
        }

        /// <summary>
        /// Determines whether [is little endian].
        /// </summary>
        /// <returns></returns>
        public bool IsLittleEndian
        {
            get { return converter.IsLittleEndian; }
        }

        /// <summary>
        /// Gets the Position.
        /// </summary>
        /// <returns></returns>
        public long Position
        {
            // Reads straight from the underlying stream; this can run ahead of what the reader has
            // consumed, since the base reader may buffer internally.
            get { return base.BaseStream.Position; }
        }

        /// <summary>
        /// Seeks the specified offset.
        /// </summary>
        /// <param name="offset">The offset.</param>
        /// <param name="origin">The origin.</param>
        /// <returns></returns>
        public long Seek(long offset, System.IO.SeekOrigin origin)
        {
            return base.BaseStream.Seek(offset, origin);
        }

        /// <summary>
        /// Reads the int16.
        /// </summary>
        /// <returns></returns>
        public override short ReadInt16()
        {
            // The base reader decodes little endian on this platform; Convert then reverses the
            // bytes when the stream's order differs from the machine's.
            return converter.Convert(base.ReadInt16());
        }

        /// <summary>
        /// Reads the uint16.
        /// </summary>
        /// <returns></returns>
        public override ushort ReadUInt16()
        {
            return converter.Convert(base.ReadUInt16());
        }

        /// <summary>
        /// Reads the int32.
        /// </summary>
        /// <returns></returns>
        public override int ReadInt32()
        {
            return converter.Convert(base.ReadInt32());
        }

        /// <summary>
        /// Reads the uint32.
        /// </summary>
        /// <returns></returns>
        public override uint ReadUInt32()
        {
            return converter.Convert(base.ReadUInt32());
        }


        /// <summary>
        /// Reads a fixed 32-bit value.
        /// </summary>
        /// <returns></returns>
        public uint ReadFour()
        {
            // Always reads the four bytes as big endian, ignoring the order chosen at
            // construction, so a code's first byte lands in the most significant position.
            uint fourcc = base.ReadUInt32();
            if (System.BitConverter.IsLittleEndian == true)
            {
                fourcc = ByteOrderConverter.Swap(fourcc);
            }
            return fourcc;
        }


        /// <summary>
        /// Reads the int64.
        /// </summary>
        /// <returns></returns>
        public override long ReadInt64()
        {
            return converter.Convert(base.ReadInt64());
        }

        /// <summary>
        /// Reads the uint64.
        /// </summary>
        /// <returns></returns>
        public override ulong ReadUInt64()
        {
            return converter.Convert(base.ReadUInt64());
        }

        /// <summary>
        /// Reads the single.
        /// </summary>
        /// <returns></returns>
        public override float ReadSingle()
        {
            // Float bytes are decoded first and then reversed as a bit pattern, so a value read
            // this way must not be altered before the conversion.
            return converter.Convert(base.ReadSingle());
        }

        /// <summary>
        /// Reads the double.
        /// </summary>
        /// <returns></returns>
        public override double ReadDouble()
        {
            return converter.Convert(base.ReadDouble());
        }

        /// <summary>
        /// Reading a decimal is not supported.
        /// </summary>
        /// <returns></returns>
        public override decimal ReadDecimal()
        {
            // Decimals have no defined byte layout here, so reading one always throws.
            throw (new NotSupportedException());
        }
    }
}
