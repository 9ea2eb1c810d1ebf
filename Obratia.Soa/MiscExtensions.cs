/*
 * Adds In, which tests whether a value equals any of the listed arguments; for example, 2.In(1, 2,
 * 3) is true.
 */
namespace Obratia.Soa
{
    using System.Linq;

    public static class MiscExtensions
    {
        public static bool In<T>(this T value, params T[] list)
        {
            return list.Contains(value);
        }
    }
}
