// Stand-in for the native media engine (Obratia.Dib): value types with value equality.
using System;

namespace Obratia.Dib
{
    public class Rational64
    {
        public long numerator;
        public long denominator;

        public Rational64()
        {
            denominator = 1;
        }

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

    public struct Rational32 : IEquatable<Rational32>
    {
        public int numerator;
        public int denominator;

        public Rational32(int numerator, int denominator)
        {
            this.numerator = numerator;
            this.denominator = denominator;
        }

        public double ToDouble()
        {
            return denominator == 0 ? 0.0 : (double)numerator / denominator;
        }

        public bool Equals(Rational32 other)
        {
            return numerator == other.numerator && denominator == other.denominator;
        }

        public override bool Equals(object obj)
        {
            return obj is Rational32 && Equals((Rational32)obj);
        }

        public override int GetHashCode()
        {
            return numerator * 31 + denominator;
        }

        public static bool operator ==(Rational32 a, Rational32 b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Rational32 a, Rational32 b)
        {
            return !a.Equals(b);
        }

        public override string ToString()
        {
            return numerator + "/" + denominator;
        }
    }

    public struct PointU16 : IEquatable<PointU16>
    {
        public ushort x;
        public ushort y;

        public bool Equals(PointU16 other)
        {
            return x == other.x && y == other.y;
        }

        public override bool Equals(object obj)
        {
            return obj is PointU16 && Equals((PointU16)obj);
        }

        public override int GetHashCode()
        {
            return (x << 16) | y;
        }

        public static bool operator ==(PointU16 a, PointU16 b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(PointU16 a, PointU16 b)
        {
            return !a.Equals(b);
        }
    }

    public struct RangeU32 : IEquatable<RangeU32>
    {
        public uint lower;
        public uint upper;

        public bool Equals(RangeU32 other)
        {
            return lower == other.lower && upper == other.upper;
        }

        public override bool Equals(object obj)
        {
            return obj is RangeU32 && Equals((RangeU32)obj);
        }

        public override int GetHashCode()
        {
            return (int)(lower * 31 + upper);
        }

        public static bool operator ==(RangeU32 a, RangeU32 b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(RangeU32 a, RangeU32 b)
        {
            return !a.Equals(b);
        }
    }

    public struct Range32 : IEquatable<Range32>
    {
        public int lower;
        public int upper;

        public Range32(int lower, int upper)
        {
            this.lower = lower;
            this.upper = upper;
        }

        public bool Equals(Range32 other)
        {
            return lower == other.lower && upper == other.upper;
        }

        public override bool Equals(object obj)
        {
            return obj is Range32 && Equals((Range32)obj);
        }

        public override int GetHashCode()
        {
            return lower * 31 + upper;
        }

        public static bool operator ==(Range32 a, Range32 b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Range32 a, Range32 b)
        {
            return !a.Equals(b);
        }
    }

    public struct Area32 : IEquatable<Area32>
    {
        public int width;
        public int height;

        public Area32(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public bool Equals(Area32 other)
        {
            return width == other.width && height == other.height;
        }

        public override bool Equals(object obj)
        {
            return obj is Area32 && Equals((Area32)obj);
        }

        public override int GetHashCode()
        {
            return width * 31 + height;
        }

        public static bool operator ==(Area32 a, Area32 b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Area32 a, Area32 b)
        {
            return !a.Equals(b);
        }
    }

    public struct Rectangle32 : IEquatable<Rectangle32>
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

        public bool Equals(Rectangle32 other)
        {
            return top == other.top && left == other.left && bottom == other.bottom && right == other.right;
        }

        public override bool Equals(object obj)
        {
            return obj is Rectangle32 && Equals((Rectangle32)obj);
        }

        public override int GetHashCode()
        {
            return ((top * 31 + left) * 31 + bottom) * 31 + right;
        }

        public static bool operator ==(Rectangle32 a, Rectangle32 b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Rectangle32 a, Rectangle32 b)
        {
            return !a.Equals(b);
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
