// Stand-in for the native media engine (Obratia.Dib): value types with value equality.

namespace Obratia.Dib
{
    public class Rational64
    {
        public long numerator;
        public long denominator;

        public Rational64(long numerator, long denominator)
        {
            this.numerator = numerator;
            this.denominator = denominator;
        }

        public double ToDouble()
        {
            return denominator == 0 ? 0.0 : (double)numerator / denominator;
        }

        public override bool Equals(object obj)
        {
            Rational64 other = obj as Rational64;
            return !ReferenceEquals(other, null) && numerator == other.numerator && denominator == other.denominator;
        }

        public override int GetHashCode()
        {
            return numerator.GetHashCode() * 31 + denominator.GetHashCode();
        }

        public static bool operator ==(Rational64 a, Rational64 b)
        {
            if (ReferenceEquals(a, null))
            {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(Rational64 a, Rational64 b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return numerator + "/" + denominator;
        }
    }

    public struct Rational32
    {
        public int numerator;
        public int denominator;

        public Rational32(int numerator, int denominator)
        {
            this.numerator = numerator;
            this.denominator = denominator;
        }

        public override string ToString()
        {
            return numerator + "/" + denominator;
        }
    }

    public struct PointU16
    {
        public ushort x;
        public ushort y;
    }

    public struct RangeU32
    {
        public uint lower;
        public uint upper;
    }

    public struct Range32
    {
        public int lower;
        public int upper;

        public Range32(int lower, int upper)
        {
            this.lower = lower;
            this.upper = upper;
        }
    }

    public struct Area32
    {
        public int width;
        public int height;

        public Area32(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public struct Rectangle32
    {
        public int top;
        public int bottom;
        public int left;
        public int right;

        public Rectangle32(int top, int bottom, int left, int right)
        {
            this.top = top;
            this.bottom = bottom;
            this.left = left;
            this.right = right;
        }
    }

    // Colour description by the ITU-T H.273 code points: primaries, matrix and transfer.
    public class ColorSpace
    {
        public const byte GAMMA_1_0 = 8;

        public static readonly ColorSpace BT601N = new ColorSpace(6, 6, 6);
        public static readonly ColorSpace BT601P = new ColorSpace(5, 5, 6);
        public static readonly ColorSpace BT709 = new ColorSpace(1, 1, 1);
        public static readonly ColorSpace XYZ = new ColorSpace(10, 0, 17);

        public byte color_primaries;
        public byte matrix_coefficients;
        public byte transfer_characteristics;

        public ColorSpace()
        {
            color_primaries = 2;
            matrix_coefficients = 2;
            transfer_characteristics = 2;
        }

        public ColorSpace(byte color_primaries, byte matrix_coefficients, byte transfer_characteristics)
        {
            this.color_primaries = color_primaries;
            this.matrix_coefficients = matrix_coefficients;
            this.transfer_characteristics = transfer_characteristics;
        }

        public override bool Equals(object obj)
        {
            ColorSpace other = obj as ColorSpace;
            return !ReferenceEquals(other, null) && color_primaries == other.color_primaries
                && matrix_coefficients == other.matrix_coefficients
                && transfer_characteristics == other.transfer_characteristics;
        }

        public override int GetHashCode()
        {
            return (color_primaries << 16) | (matrix_coefficients << 8) | transfer_characteristics;
        }

        public static bool operator ==(ColorSpace a, ColorSpace b)
        {
            if (ReferenceEquals(a, null))
            {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(ColorSpace a, ColorSpace b)
        {
            return !(a == b);
        }
    }
}
