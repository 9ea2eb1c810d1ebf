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
        /// <param name="patternString">The string being filtered</param>
        /// <param name="pattern">The matching pattern that may contain '?' or '*' characters</param>
        /// 
        internal bool MatchInternal(string patternString, string pattern, bool sensitive)
        {
            // A null input never matches any pattern.
            if (patternString == null) return false;

            int i2 = 0;
            while (true)
            {
                // A leading '~' in an alternative switches matching to case-insensitive, and ++i2
                // then steps past it. The flag is never reset, so later alternatives stay
                // insensitive too.
                if (pattern.Length > 0 && pattern[i2] == '~')
                {
                    sensitive = false;
                }
                else
                {
                    bool _continue = false;
                    bool _exit = false;

                    // i walks the input and i2 walks the pattern. Success requires both to reach
                    // their end together, where the end of the pattern is its length or a '|'.
                    for (int i = 0; ; ++i, ++i2)
                    {
                        if (i >= patternString.Length)
                        {
                            _continue = true;
                        }
                        if (i2 >= pattern.Length || pattern[i2] == '|') // test if you hit the end..
                        {
                            _exit = true;
                        }

                        if (_continue && _exit)
                        {
                            return true;
                        }

                        // When the input is used up, trailing '*' or '?' characters are skipped,
                        // so "abc?" still matches "abc".
                        if (_continue && !_exit)
                        {
                            if (pattern[i2] == '*' || pattern[i2] == '?')
                                continue;
                        }
                        if (_exit || _continue)
                        {
                            break;
                        }

                        char c_pattern = pattern[i2];
                        char c_patternString = patternString[i];
                        if (c_pattern == '?')
                        {
                            continue;
                        }
                        // For '*', every input suffix from the empty one back to position i is
                        // tried against the rest of the current alternative, recursively. For
                        // example, "a*c" against "abbc" recurses on "c" with "", "c", "bc" and so
                        // on.
                        if (c_pattern == '*')
                        {
                            ++i2;
                            int followingPipe = pattern.IndexOf('|', i2);
                            if (followingPipe == -1)
                            {
                                followingPipe = pattern.Length;
                            }

                            for (int i3 = patternString.Length; i3 >= i; --i3)
                            {
                                if (MatchInternal(patternString.Substring(i3), pattern.Substring(i2, followingPipe - i2), sensitive))
                                {
                                    return true;
                                }
                            }
                            break;
                        }

                        if (!sensitive)
                        {
                            c_pattern = Char.ToLower(c_pattern);
                            c_patternString = Char.ToLower(c_patternString);
                        }
                        if (c_pattern != c_patternString)
                        {
                            break;
                        }
                    }
                    // On a mismatch, matching jumps to the next '|' alternative; when there is
                    // none, the result is false.
                    i2 = pattern.IndexOf('|', i2);
                    if (i2 == -1)
                    {
                        return false;
                    }
                }
                ++i2;
            }
        }

    }
}
