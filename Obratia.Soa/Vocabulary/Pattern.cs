using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// The pattern-match engine is additive and and separated by '|' characters in a string Value. 
    /// A comparison is made against each element of the series. If any match, the whole component 
    /// the match is considered a successful match. 
    /// Example: *.jpg|*.mov|*.dpx
    /// </summary>
    [Serializable]
    public class Pattern : BindableField<string>
    {
        private PatternBehavior behavior;

        /// <summary>
        /// Null-safe: two nulls are equal, and one null is unequal. Otherwise Equals decides,
        /// comparing Behavior, Condition and Value.
        /// </summary>
        public static bool operator ==(Pattern a, Pattern b)
        {
            if (Object.ReferenceEquals(a, null) && Object.ReferenceEquals(b, null))
            {
                return true;
            }
            if (Object.ReferenceEquals(a, null) || Object.ReferenceEquals(b, null))
            {
                return false;
            }
            return a.Equals(b);
        }

        /// <summary>
        /// Mirror of == with the same null rules.
        /// </summary>
        public static bool operator !=(Pattern a, Pattern b)
        {
            if (Object.ReferenceEquals(a, null) && Object.ReferenceEquals(b, null))
            {
                return false;
            }
            if (Object.ReferenceEquals(a, null) || Object.ReferenceEquals(b, null))
            {
                return true;
            }
            return !a.Equals(b);
        }

        public Pattern()
        {
        }

        [XmlElement("Behavior", Namespace = "urn:obratia.net:soa:core")]
        public PatternBehavior Behavior
        {
            get { return behavior; }
            set
            {
                if (behavior == value)
                {
                    return;
                }
                behavior = value;
                OnPropertyChanged("Behavior");
            }
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }

            Pattern patternObj = obj as Pattern;
            if (patternObj != null)
            {
                if (behavior != patternObj.behavior)
                {
                    return false;
                }
                if (this.Condition != patternObj.Condition)
                {
                    return false;
                }
                return this.Value == patternObj.Value;
            }
            else
            {
                return base.Equals(obj);
            }
        }

        /// <summary>
        /// The hash comes from the base class, not from the fields Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Performs a user-specified matching operation in a string. Default is case sensitive.
        /// </summary>
        public bool Match(string patternString)
        {
            // A null or empty Value matches every input, including null.
            if (Value == null || Value == string.Empty)
            {
                return true;
            }
            // Each '|'-separated alternative is tried in turn, and the first match wins. Leading
            // spaces are trimmed but trailing ones are not. For example, "*.jpg| *.mov" matches
            // "clip.mov" but not "clip.MOV".
            string[] patterns = Value.Split(new char[] { '|' });
            foreach (string search in patterns)
            {
                string trimmedString = search;
                if (trimmedString.StartsWith(" "))
                {
                    trimmedString = trimmedString.TrimStart(new char[] { ' ' });
                }
                if (MatchInternal(patternString, trimmedString, true))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Performs a wildcarded string pattern match between two strings. 
        /// </summary>
        /// <param name="input">The string being filtered</param>
        /// <param name="pattern">The matching pattern that may contain '?' or '*' characters</param>
        /// 
        internal bool MatchInternal(string input, string pattern, bool sensitive)
        {
            // A null input never matches any pattern.
            if (input == null) return false;

            int patternIndex = 0;
            while (true)
            {
                // A leading '~' in an alternative switches matching to case-insensitive, and ++patternIndex
                // then steps past it. The flag is never reset, so later alternatives stay
                // insensitive too.
                if (pattern.Length > 0 && pattern[patternIndex] == '~')
                {
                    sensitive = false;
                }
                else
                {
                    bool inputEnded = false;
                    bool alternativeEnded = false;

                    // i walks the input and patternIndex walks the pattern. Success requires both to reach
                    // their end together, where the end of the pattern is its length or a '|'.
                    for (int i = 0; ; ++i, ++patternIndex)
                    {
                        if (i >= input.Length)
                        {
                            inputEnded = true;
                        }
                        if (patternIndex >= pattern.Length || pattern[patternIndex] == '|') // test if you hit the end..
                        {
                            alternativeEnded = true;
                        }

                        if (inputEnded && alternativeEnded)
                        {
                            return true;
                        }

                        // When the input is used up, trailing '*' or '?' characters are skipped,
                        // so "abc?" still matches "abc".
                        if (inputEnded && !alternativeEnded)
                        {
                            if (pattern[patternIndex] == '*' || pattern[patternIndex] == '?')
                                continue;
                        }
                        if (alternativeEnded || inputEnded)
                        {
                            break;
                        }

                        char patternChar = pattern[patternIndex];
                        char inputChar = input[i];
                        if (patternChar == '?')
                        {
                            continue;
                        }
                        // For '*', every input suffix from the empty one back to position i is
                        // tried against the rest of the current alternative, recursively. For
                        // example, "a*c" against "abbc" recurses on "c" with "", "c", "bc" and so
                        // on.
                        if (patternChar == '*')
                        {
                            ++patternIndex;
                            int followingPipe = pattern.IndexOf('|', patternIndex);
                            if (followingPipe == -1)
                            {
                                followingPipe = pattern.Length;
                            }

                            for (int i3 = input.Length; i3 >= i; --i3)
                            {
                                if (MatchInternal(input.Substring(i3), pattern.Substring(patternIndex, followingPipe - patternIndex), sensitive))
                                {
                                    return true;
                                }
                            }
                            break;
                        }

                        if (!sensitive)
                        {
                            patternChar = Char.ToLower(patternChar);
                            inputChar = Char.ToLower(inputChar);
                        }
                        if (patternChar != inputChar)
                        {
                            break;
                        }
                    }
                    // On a mismatch, matching jumps to the next '|' alternative; when there is
                    // none, the result is false.
                    patternIndex = pattern.IndexOf('|', patternIndex);
                    if (patternIndex == -1)
                    {
                        return false;
                    }
                }
                ++patternIndex;
            }
        }

    }
}
