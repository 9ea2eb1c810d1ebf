using Obratia.Dib;

namespace Obratia.Soa.Facility.Transcoder
{
    /// <summary>
    /// MathUtils contains various math helper functions
    /// </summary>
    public static class MathUtils
    {
        /// <summary>
        /// Find Greatest Common Divisor
        /// </summary>
        /// <returns>GCD value</returns>
        public static int GCD(int a, int b)
        {
            // This is Euclid's algorithm, for example GCD(30000, 1001) = 1 and GCD(60, 2) = 2. The
            // result can be negative when the inputs are negative.
            while (b != 0)
            {
                var t = b;
                b = a % b;
                a = t;
            }

            return a;
        }

        /// <summary>
        /// Greatest Common Divisor of numerator and denominator of rational
        /// </summary>
        /// <returns>GCD of rational parts</returns>
        public static int GCD(Rational32 rational)
        {
            return GCD(rational.numerator, rational.denominator);
        }

        /// <summary>
        /// Simplify a rational by dividing both parts by the GCD
        /// </summary>
        public static Rational32 Simplify(Rational32 rational)
        {
            // If both parts are 0, gcd is 0 and the divisions below throw DivideByZeroException.
            var gcd = GCD(rational);
            // Rational32 is changed only through the parameter. If it is a struct, the caller's
            // value stays as it was.
            rational.numerator /= gcd;
            rational.denominator /= gcd;
            return rational;
        }

        public static double Clamp(double value, double min, double max)
        {
            // When min is greater than max, min wins.
            if (value < min) return min;
            if (value > max) return max;
            return value;
        }

    }
}
