using System;
using System.Linq;
using System.Text;
#if SERVICE
using System.ServiceModel;
#endif
namespace Obratia.Soa.IO
{
    public class StringUtilities
    {
        public static string Replace(String original, String pattern, String replacement, StringComparison comparisonType)
        {
            if (original == null)
            {
                return null;
            }

            if (String.IsNullOrEmpty(pattern))
            {
                return original;
            }

            int lenPattern = pattern.Length;
            int idxPattern = -1;
            int idxLast = 0;

            var result = new StringBuilder(original.Length);

            while (true)
            {
                idxPattern = original.IndexOf(pattern, idxLast, comparisonType);
                if (idxPattern < 0)
                {
                    break;
                }
                else
                {
                    result.Append(original, idxLast, idxPattern - idxLast);
                    result.Append(replacement);
                    idxLast = idxPattern + lenPattern;
                }
            }

            result.Append(original, idxLast, original.Length - idxLast);

            return result.ToString();
        }

        static string GetUniquifyNumberFormat(UniquifyType type)
        {
            switch (type)
            {
                case UniquifyType.Underscore: return "_{0}";
                case UniquifyType.Dot: return ".{0}";
                case UniquifyType.WrapWithParens: return " ({0})";
                default: throw new ArgumentException("UniquifyName: not supported: " + type);

            }
        }

        public static string UniquifyName(string origName, AlreadyUsed alreadyUsedMethod)
        {
            return UniquifyName(origName, alreadyUsedMethod, UniquifyType.WrapWithParens);
        }

        public static string UniquifyName(string origName, AlreadyUsed alreadyUsedMethod, UniquifyType type)
        {
            string tryName = origName;
            string numbering = GetUniquifyNumberFormat(type);
            int startValue = (type == UniquifyType.Dot) ? 1 : 2;
            while (alreadyUsedMethod(tryName))
            {
                tryName = origName + string.Format(numbering, startValue);
                startValue++;
            }
            return tryName;
        }

        public static string UniquifyName(string origName, AlreadyUsed alreadyUsedMethod, string prepend, int startValue)
        {
            string tryName = origName;
            string format = prepend + "{0}";
            int next = startValue;
            while (alreadyUsedMethod(tryName))
            {
                tryName = origName + string.Format(format, next);
                next++;
            }
            return tryName;
        }

        public static string UniquifyName(string tokenizedOrigName, string token, AlreadyUsed alreadyUsedMethod)
        {
            return UniquifyName(tokenizedOrigName, token, alreadyUsedMethod, UniquifyType.WrapWithParens);
        }

        public static string UniquifyName(string tokenizedOrigName, string token, AlreadyUsed alreadyUsedMethod, UniquifyType type)
        {
            if (String.IsNullOrEmpty(token))
            {
                return StringUtilities.UniquifyName(tokenizedOrigName, alreadyUsedMethod, type);
            }

            if (!tokenizedOrigName.Contains(token))
            {
                throw new ArgumentException(String.Format("UniquifyName: argument tokenizedOrigName must contain the specified token '{0}'", token));
            }

            string zeroName = tokenizedOrigName.Replace(token, "");
            string tryName = zeroName;
            string numbering = GetUniquifyNumberFormat(type);
            int startValue = (type == UniquifyType.Dot) ? 1 : 2;
            while (alreadyUsedMethod(tryName))
            {
                tryName = string.Format(numbering, startValue);
                tryName = tokenizedOrigName.Replace(token, tryName);
                startValue++;
            }
            return tryName;
        }
        public enum UniquifyType
        {
            Underscore,
            Dot,
            WrapWithParens,
        }

       public delegate bool AlreadyUsed(string name);
    }   
}
