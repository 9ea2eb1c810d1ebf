using System;

namespace Obratia.Soa.IO
{
    /// <summary>
    /// Contains routines to handle byte-order endian issues.
    /// Use this class to swap or convert primitive types to
    /// concrete endian values (Big or Little).
    /// </summary>
    public class ByteOrderConverter
    {
        /// <summary>
        /// Defaults to little endian, but every constructor path shown overwrites it with the
        /// requested order.
        /// </summary>
        private ByteOrder order = ByteOrder.LittleEndian;
        /// <summary>
        /// Shared lazily created instances; the getters do no locking, so two threads may briefly
        /// create separate but equivalent converters.
        /// </summary>
        private static ByteOrderConverter big = null;
        private static ByteOrderConverter little = null;

        /// <summary>
        /// Gets an instance of a converter for converting to BigEndian.
        /// </summary>
        /// <value>The big endian.</value>
        public static ByteOrderConverter BigEndian
        {
            get
            {
                if (big == null) big = new ByteOrderConverter(ByteOrder.BigEndian);
                return big;
            }
        }

        /// <summary>
        /// Gets an instance of a converter for converting to NetworkOrder.
        /// </summary>
        /// <value>The network order.</value>
        public static ByteOrderConverter NetworkOrder
        {
            get
            {
                // Network order is big endian, so this hands out the same cached instance as
                // BigEndian.
                if (big == null) big = new ByteOrderConverter(ByteOrder.BigEndian);
                return big;
            }
        }

        /// <summary>
        /// Gets an instance of a converter for converting to LittleEndian.
        /// </summary>
        /// <value>The little endian.</value>
        public static ByteOrderConverter LittleEndian
        {
            get
            {
                if (little == null) little = new ByteOrderConverter(ByteOrder.LittleEndian);
                return little;
            }
        }

        /// <summary>
        /// Swap the bytes of the given short.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static short Swap(short value)
        {
            // Swapping reverses the byte sequence regardless of the machine's own order; applying
            // it twice returns the original value.
            byte[] bytes = BitConverter.GetBytes(value);
            byte tmp = bytes[0];
            bytes[0] = bytes[1];
            bytes[1] = tmp;
            return BitConverter.ToInt16(bytes, 0);
        }

        /// <summary>
        /// Swap the bytes of the given int.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int Swap(int value)
        {
            // Reverses all four bytes: outer pair first, then inner pair. For example 0x11223344
            // becomes 0x44332211.
            byte[] bytes = BitConverter.GetBytes(value);
            byte tmp = bytes[0];
            bytes[0] = bytes[3];
            bytes[3] = tmp;
            tmp = bytes[1];
            bytes[1] = bytes[2];
            bytes[2] = tmp;
            return BitConverter.ToInt32(bytes, 0);
        }

        /// <summary>
        /// Swap the bytes of the given long.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static long Swap(long value)
        {
            // Reverses eight bytes by exchanging pairs from the ends inward: 0 with 7, 1 with 6, 2
            // with 5, 3 with 4.
            byte[] bytes = BitConverter.GetBytes(value);
            byte tmp = bytes[0];
            bytes[0] = bytes[7];
            bytes[7] = tmp;
            tmp = bytes[1];
            bytes[1] = bytes[6];
            bytes[6] = tmp;
            tmp = bytes[2];
            bytes[2] = bytes[5];
            bytes[5] = tmp;
            tmp = bytes[3];
            bytes[3] = bytes[4];
            bytes[4] = tmp;
            return BitConverter.ToInt64(bytes, 0);
        }


        /// <summary>
        /// Swap the bytes of the given unsigned short.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ushort Swap(ushort value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            byte tmp = bytes[0];
            bytes[0] = bytes[1];
            bytes[1] = tmp;
            return BitConverter.ToUInt16(bytes, 0);
        }

        /// <summary>
        /// Swap the bytes of the given unsigned int.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static uint Swap(uint value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            byte tmp = bytes[0];
            bytes[0] = bytes[3];
            bytes[3] = tmp;
            tmp = bytes[1];
            bytes[1] = bytes[2];
            bytes[2] = tmp;
            return BitConverter.ToUInt32(bytes, 0);
        }

        /// <summary>
        /// Swap the bytes of the given unsigned long.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ulong Swap(ulong value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            byte tmp = bytes[0];
            bytes[0] = bytes[7];
            bytes[7] = tmp;
            tmp = bytes[1];
            bytes[1] = bytes[6];
            bytes[6] = tmp;
            tmp = bytes[2];
            bytes[2] = bytes[5];
            bytes[5] = tmp;
            tmp = bytes[3];
            bytes[3] = bytes[4];
            bytes[4] = tmp;
            return BitConverter.ToUInt64(bytes, 0);
        }


        /// <summary>
        /// Swap the bytes of the given float.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static float Swap(float value)
        {
            // The float's IEEE bit pattern is reversed, not its numeric value; the swapped result
            // is only meaningful once swapped back or reinterpreted as bytes.
            byte[] bytes = BitConverter.GetBytes(value);
            byte tmp = bytes[0];
            bytes[0] = bytes[3];
            bytes[3] = tmp;
            tmp = bytes[1];
            bytes[1] = bytes[2];
            bytes[2] = tmp;
            return BitConverter.ToSingle(bytes, 0);
        }

        /// <summary>
        /// Swap the bytes of the given double.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double Swap(double value)
        {
            // As with float, this reverses the raw bit pattern, so the intermediate double may be
            // a NaN or an unrelated number.
            byte[] bytes = BitConverter.GetBytes(value);
            byte tmp = bytes[0];
            bytes[0] = bytes[7];
            bytes[7] = tmp;
            tmp = bytes[1];
            bytes[1] = bytes[6];
            bytes[6] = tmp;
            tmp = bytes[2];
            bytes[2] = bytes[5];
            bytes[5] = tmp;
            tmp = bytes[3];
            bytes[3] = bytes[4];
            bytes[4] = tmp;
            return BitConverter.ToDouble(bytes, 0);
        }

        /// <summary>
        /// Create a ByteOrderConverter that converts to the given byte order.
        /// </summary>
        /// <param name="order">The target byte order.</param>
        public ByteOrderConverter(ByteOrder order)
        {
            this.order = order;
        }

        /// <summary>
        /// Returns true if this converter will always convert to LittleEndian.
        /// </summary>
        public bool IsLittleEndian
        {
            // Describes the target order of this converter, not the byte order of the running
            // machine.
            get { return order == ByteOrder.LittleEndian; }
        }

        /// <summary>
        /// Converts the given short to this endian order.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public short Convert(short value)
        {
            // When the machine's order already matches the target, the value passes through
            // unchanged; otherwise its bytes are reversed. Every Convert overload below follows
            // this rule.
            if (BitConverter.IsLittleEndian == IsLittleEndian) return value;
            else return Swap(value);
        }

        /// <summary>
        /// Converts the given int to this endian order.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int Convert(int value)
        {
            if (BitConverter.IsLittleEndian == IsLittleEndian) return value;
            else return Swap(value);
        }

        /// <summary>
        /// Converts the given long to this endian order.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public long Convert(long value)
        {
            if (BitConverter.IsLittleEndian == IsLittleEndian) return value;
            else return Swap(value);
        }

        /// <summary>
        /// Converts the given unsigned short to this endian order.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public ushort Convert(ushort value)
        {
            if (BitConverter.IsLittleEndian == IsLittleEndian) return value;
            else return Swap(value);
        }

        /// <summary>
        /// Converts the given unsigned int to this endian order.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public uint Convert(uint value)
        {
            if (BitConverter.IsLittleEndian == IsLittleEndian) return value;
            else return Swap(value);
        }

        /// <summary>
        /// Converts the given unsigned long to this endian order.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public ulong Convert(ulong value)
        {
            if (BitConverter.IsLittleEndian == IsLittleEndian) return value;
            else return Swap(value);
        }

        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public float Convert(float value)
        {
            // Returning a swapped float through a float variable relies on the bit pattern
            // surviving untouched until it is written out.
            if (BitConverter.IsLittleEndian == IsLittleEndian) return value;
            else return Swap(value);
        }

        /// <summary>
        /// Converts the given double to this endian order.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public double Convert(double value)
        {
            if (BitConverter.IsLittleEndian == IsLittleEndian) return value;
            else return Swap(value);
        }

        /// <summary>
        /// Gets a byte array representation of the given short.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public byte[] GetBytes(short value)
        {
            // Produces bytes laid out in the target order: on a little endian machine with a big
            // endian converter, 0x0102 comes out as {0x01, 0x02}.
            byte[] bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian == IsLittleEndian) return bytes;
            byte tmp = bytes[0];
            bytes[0] = bytes[1];
            bytes[1] = tmp;

            return bytes;
        }

        /// <summary>
        /// Gets a byte array representation of the given int.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public byte[] GetBytes(int value)
        {
            // For a big endian target on a little endian machine, 0x11223344 is returned as {0x11,
            // 0x22, 0x33, 0x44}.
            byte[] bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian == IsLittleEndian) return bytes;
            byte tmp = bytes[0];
            bytes[0] = bytes[3];
            bytes[3] = tmp;
            tmp = bytes[1];
            bytes[1] = bytes[2];
            bytes[2] = tmp;
            return bytes;

        }

        /// <summary>
        /// Gets a byte array representation of the given long.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public byte[] GetBytes(long value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian == IsLittleEndian) return bytes;
            byte tmp = bytes[0];
            bytes[0] = bytes[7];
            bytes[7] = tmp;
            tmp = bytes[1];
            bytes[1] = bytes[6];
            bytes[6] = tmp;
            tmp = bytes[2];
            bytes[2] = bytes[5];
            bytes[5] = tmp;
            tmp = bytes[3];
            bytes[3] = bytes[4];
            bytes[4] = tmp;
            return bytes;
        }

        /// <summary>
        /// Gets a byte array representation of the given unsigned short.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public byte[] GetBytes(ushort value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian == IsLittleEndian) return bytes;
            byte tmp = bytes[0];
            bytes[0] = bytes[1];
            bytes[1] = tmp;
            return bytes;
        }

        /// <summary>
        /// Gets a byte array representation of the given unsigned int.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public byte[] GetBytes(uint value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian == IsLittleEndian) return bytes;
            byte tmp = bytes[0];
            bytes[0] = bytes[3];
            bytes[3] = tmp;
            tmp = bytes[1];
            bytes[1] = bytes[2];
            bytes[2] = tmp;
            return bytes;

        }

        /// <summary>
        /// Gets a byte array representation of the given unsigned long.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public byte[] GetBytes(ulong value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian == IsLittleEndian) return bytes;
            byte tmp = bytes[0];
            bytes[0] = bytes[7];
            bytes[7] = tmp;
            tmp = bytes[1];
            bytes[1] = bytes[6];
            bytes[6] = tmp;
            tmp = bytes[2];
            bytes[2] = bytes[5];
            bytes[5] = tmp;
            tmp = bytes[3];
            bytes[3] = bytes[4];
            bytes[4] = tmp;
            return bytes;
        }


        /// <summary>
        /// Reads in a short (16-bit) value located at the given offset.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public short ToInt16(byte[] value, int offset)
        {
            // Swaps the bytes in a copy, so the caller's buffer is left as it was.
            if (BitConverter.IsLittleEndian != IsLittleEndian)
            {
                value = (byte[])value.Clone();
                // The offset must leave at least two bytes in the array, or the swap throws before
                // the read.
                byte tmp = value[offset];
                value[offset] = value[offset + 1];
                value[offset + 1] = tmp;
            }
            return BitConverter.ToInt16(value, offset);
        }

        /// <summary>
        /// Reads in an int (32-bit) value located at the given offset.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public int ToInt32(byte[] value, int offset)
        {
            // Needs four bytes from offset; the swap is made in a copy of the caller's array.
            if (BitConverter.IsLittleEndian != IsLittleEndian)
            {
                value = (byte[])value.Clone();
                byte tmp = value[offset];
                value[offset] = value[offset + 3];
                value[offset + 3] = tmp;
                tmp = value[offset + 1];
                value[offset + 1] = value[offset + 2];
                value[offset + 2] = tmp;
            }
            return BitConverter.ToInt32(value, offset);

        }

        /// <summary>
        /// Reads in a long (64-bit) value located at the given offset.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public long ToInt64(byte[] value, int offset)
        {
            // Needs eight bytes from offset; the swap is made in a copy of the caller's array.
            if (BitConverter.IsLittleEndian != IsLittleEndian)
            {
                value = (byte[])value.Clone();
                byte tmp = value[offset];
                value[offset] = value[offset + 7];
                value[offset + 7] = tmp;
                tmp = value[offset + 1];
                value[offset + 1] = value[offset + 6];
                value[offset + 6] = tmp;
                tmp = value[offset + 2];
                value[offset + 2] = value[offset + 5];
                value[offset + 5] = tmp;
                tmp = value[offset + 3];
                value[offset + 3] = value[offset + 4];
                value[offset + 4] = tmp;
            }
            return BitConverter.ToInt64(value, offset);
        }

        /// <summary>
        /// Reads in a short (16-bit) value located at the given offset.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public ushort ToUInt16(byte[] value, int offset)
        {
            // Swaps in a copy like ToInt16.
            if (BitConverter.IsLittleEndian != IsLittleEndian)
            {
                value = (byte[])value.Clone();
                byte tmp = value[offset];
                value[offset] = value[offset + 1];
                value[offset + 1] = tmp;
            }
            return BitConverter.ToUInt16(value, offset);
        }

        /// <summary>
        /// Reads in an int (32-bit) value located at the given offset.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public uint ToUInt32(byte[] value, int offset)
        {
            // Swaps in a copy when the orders differ.
            if (BitConverter.IsLittleEndian != IsLittleEndian)
            {
                value = (byte[])value.Clone();
                byte tmp = value[offset];
                value[offset] = value[offset + 3];
                value[offset + 3] = tmp;
                tmp = value[offset + 1];
                value[offset + 1] = value[offset + 2];
                value[offset + 2] = tmp;
            }
            return BitConverter.ToUInt32(value, offset);

        }

        /// <summary>
        /// Reads in a long (64-bit) value located at the given offset.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public ulong ToUInt64(byte[] value, int offset)
        {
            // Swaps in a copy when the orders differ.
            if (BitConverter.IsLittleEndian != IsLittleEndian)
            {
                value = (byte[])value.Clone();
                byte tmp = value[offset];
                value[offset] = value[offset + 7];
                value[offset + 7] = tmp;
                tmp = value[offset + 1];
                value[offset + 1] = value[offset + 6];
                value[offset + 6] = tmp;
                tmp = value[offset + 2];
                value[offset + 2] = value[offset + 5];
                value[offset + 5] = tmp;
                tmp = value[offset + 3];
                value[offset + 3] = value[offset + 4];
                value[offset + 4] = tmp;
            }
            return BitConverter.ToUInt64(value, offset);
        }

    }
}
