using System;
using System.IO;
using System.Text;

namespace Obratia.Soa.IO
{
    /// <summary>
    /// Provides a means of writing primitive types in
    /// a specific order (LittleEndian or BigEndian).
    /// </summary>
    [CLSCompliant(false)]
    public class BinaryWriter : System.IO.BinaryWriter
    {
        /// <summary>
        /// Every multi-byte write except WriteFour and Write(decimal) passes through this converter
        /// before reaching the stream.
        /// </summary>
        private ByteOrderConverter converter;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Obratia.Soa.IO.BinaryWriter"/> class.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="order">The order.</param>
        public BinaryWriter(Stream output, ByteOrder order)
            : base(output)
        {
            converter = new ByteOrderConverter(order);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Obratia.Soa.IO.BinaryWriter"/> class.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="encoding">The encoding.</param>
        /// <param name="order">The order.</param>
        public BinaryWriter(Stream output, Encoding encoding, ByteOrder order)
            : base(output, encoding)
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
            // Reports the underlying stream's position; data still buffered in the writer is not
            // counted until it is flushed.
            get { return base.BaseStream.Position; }
        }

        /// <summary>
        /// Seeks the specified offset.
        /// </summary>
        /// <param name="offset">The offset.</param>
        /// <param name="origin">The origin.</param>
        /// <returns></returns>
        public long Seek(long offset, SeekOrigin origin)
        {
            // Seeks the output stream directly, so later writes land at the new position.
            return this.OutStream.Seek(offset, origin);
        }


        /// <summary>
        /// Writes the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void Write(short value)
        {
            // The value is reordered to the target order before the base writer emits its native
            // bytes, so the bytes on the stream match the chosen order.
            base.Write(converter.Convert(value));
        }

        /// <summary>
        /// Writes the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void Write(ushort value)
        {
            base.Write(converter.Convert(value));
        }

        /// <summary>
        /// Writes the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void Write(int value)
        {
            base.Write(converter.Convert(value));
        }

        /// <summary>
        /// Writes the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void Write(uint value)
        {
            base.Write(converter.Convert(value));
        }

        /// <summary>
        /// Writes a four-character code
        /// </summary>
        /// <param name="value"></param>
        public void WriteFour(uint value)
        {
            // Always writes big endian, whatever order was chosen at construction, mirroring
            // ReadFour so codes round-trip byte for byte.
            if (System.BitConverter.IsLittleEndian == true)
            {
                value = ByteOrderConverter.Swap(value);
            }
            base.Write(value);
        }

        /// <summary>
        /// Writes the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void Write(long value)
        {
            base.Write(converter.Convert(value));
        }

        /// <summary>
        /// Writes the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void Write(ulong value)
        {
            base.Write(converter.Convert(value));
        }

        /// <summary>
        /// Writes the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void Write(float value)
        {
            // The float's bit pattern is reversed before writing; the swapped value itself is
            // never used as a number.
            base.Write(converter.Convert(value));
        }

        /// <summary>
        /// Writes the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void Write(double value)
        {
            base.Write(converter.Convert(value));
        }

        /// <summary>
        /// Writing a decimal is not supported.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void Write(decimal value)
        {
            // Decimals have no defined byte layout here, so writing one always throws.
            throw (new NotSupportedException());
        }


    }
}
