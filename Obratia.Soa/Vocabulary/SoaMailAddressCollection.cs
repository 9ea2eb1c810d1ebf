/*
 * Mail address collection whose Equals accepts any MailAddressCollection and compares entries
 * position by position with MailAddress.Equals.
 */
using System;
using System.Linq;
using System.Net.Mail;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Base class for all Soa <see cref="MailAddressCollection"/>s.
    /// </summary>
    public class SoaMailAddressCollection : MailAddressCollection
    {

        public override bool Equals(object obj)
        {
            if (obj is MailAddressCollection)
            {
                MailAddressCollection bCol = obj as MailAddressCollection;

                // Order matters: [a, b] and [b, a] have the same count but fail at index 0.
                if (this.Count != bCol.Count)
                {
                    return false;
                }

                for (int i = 0; i < this.Count; i++)
                {
                    if (!this[i].Equals(bCol[i]))
                    {
                        return false;
                    }
                }

                return true;
            }
            // Any other argument goes to the base comparison.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
