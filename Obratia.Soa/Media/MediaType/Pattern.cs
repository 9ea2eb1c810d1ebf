/*
 * Parses and evaluates byte-signature tests given as offset, length, mask and data. A Pattern
 * holds one test: it masks length input bytes starting at offset and compares them with the
 * expected bytes. PatternList groups tests that must all hold. It is built either from
 * '&'-separated quadruples or from a flat comma list of quadruples. Its MatchLength is how many
 * leading bytes are needed to evaluate every test.
 */
using System;
using System.Collections.Generic;

namespace Obratia.Soa.Media.MediaType
{

	public class Pattern
	{
		protected int offset;
		protected int length;
		protected byte[] mask;
		protected byte[] data;

		/// <summary>
		/// Mask and data are hex strings, two digits per byte. For example, offset "4", length "2",
		/// mask "FFF0" and data "1230" test bytes 4 and 5. Bad numbers surface as exceptions from
		/// Int32.Parse or Byte.Parse.
		/// </summary>
		public Pattern(String offset, String length, String mask, String data)
		{
			this.offset = Int32.Parse(offset);

			if (this.offset < 0)
			{
				throw new FormatException("Pattern offset is negative");
			}

			this.length = Int32.Parse(length);

			if (this.length <= 0)
			{
				throw new FormatException("Pattern length is negative");
			}

			//////////////////////////////////////////////////////////////////////
			//  Fill in the basic elements of the mask
			//////////////////////////////////////////////////////////////////////
			this.mask = new byte[this.length];

			// The mask defaults to all 0xFF, so an empty mask string compares the bytes exactly.
			int piMask;
			for (piMask = 0; piMask < this.length; piMask++)
			{
				this.mask[piMask] = 0xff;
			}

			mask = mask.Trim();
			// The mask must be empty or exactly two hex digits per byte; for example, length 3
			// needs 6 characters.
			if (mask.Length != 0 && mask.Length != this.length * 2)
			{
				throw new FormatException("Pattern mask is incorrect length");
			}

			int j = 0;
			for (int i = 0; i < mask.Length; i += 2)
			{
				String byt = new String(mask.ToCharArray(i, 2));
				this.mask[j] = Byte.Parse(byt, System.Globalization.NumberStyles.HexNumber);
				j++;
			}

			//////////////////////////////////////////////////////////////////////
			//  Pattern
			//////////////////////////////////////////////////////////////////////
			data = data.Trim();
			// Data has no default, so it must always supply two hex digits per byte.
			if (data.Length != this.length * 2)
			{
				throw new FormatException("Pattern data is incorrect length");
			}

			this.data = new byte[this.length];
			j = 0;
			for (int i = 0; i < data.Length; i += 2)
			{
				String byt = new String(data.ToCharArray(i, 2));
				this.data[j] = Byte.Parse(byt, System.Globalization.NumberStyles.HexNumber);
				j++;
			}
		}

		public int MatchLength
		{
			get
			{
				// Number of leading bytes the test needs; for example, offset 4 and length 2 need
				// the first 6 bytes.
				return this.offset + this.length;
			}
		}

		public bool Matches(Byte[] data)
		{
			// Shorter input never matches, which also keeps the loop below inside the array.
			if (data.Length < this.offset + this.length)
			{
				return false;
			}

			int i = 0;
			int j = this.offset;
			while (i < this.length)
			{
				// Each input byte is ANDed with its mask byte before the comparison. For example,
				// input 0x3C with mask 0xF0 gives 0x30, which equals data 0x30.
				if ((data[j] & this.mask[i]) != this.data[i])
				{
					return false;
				}
				i++;
				j++;
			}
			return true;
		}
	}

	public class PatternList : List<Pattern>
	{
		public PatternList()
		{ }

		public int MatchLength
		{
			get
			{
				int length = 0;

				// Takes the largest member need rather than the sum, since every test reads from
				// the same buffer start. An empty list gives zero.
				for (int i = 0; i < this.Count; i++)
				{
					int l = this[i].MatchLength;
					if (l > length)
					{
						length = l;
					}
				}
				return length;
			}
		}

		public bool Matches(Byte[] data)
		{
			// All tests must hold, so an empty list would match any input.
			for (int i = 0; i < this.Count; i++)
			{
				if (!this[i].Matches(data))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Parse a pattern string that is a set of quadruples buried in an && delimited 
		/// string with commas seperating the quadruple parts.
		/// </summary>
		public static PatternList Parse(String pattern)
		{
			if (pattern == null)
			{
				throw new ArgumentNullException();
			}

			PatternList pl = new PatternList();

			// Empty pieces are dropped, so "a&&b" yields exactly two quadruples.
			foreach (string p in pattern.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				//	Not quite the same as the DirectShow delimiter.
				String[] split = p.Split(',');
				// For example, "0,4,,52494646" splits into four parts with an empty mask, which
				// Pattern treats as all 0xFF.
				if (split.Length != 4)
				{
					throw new FormatException("Pattern is not a quadruple");
				}

				String offset = split[0];
				String length = split[1];
				String mask = split[2];
				String data = split[3];
				try
				{
					// Format errors from Pattern are rethrown as ArgumentException, so one bad
					// quadruple rejects the whole string.
					pl.Add(new Pattern(offset, length, mask, data));
				}
				catch (FormatException)
				{ throw new ArgumentException(); }
			}

			// A malformed quadruple throws, so the caller can skip the whole entry.
			if (pl.Count == 0)
			{
				throw new ArgumentException();
			}

			return pl;
		}

		public static PatternList ParseDirectShow(String pattern)
		{
			if (pattern == null)
			{
				throw new ArgumentNullException();
			}

			PatternList plist = new PatternList();

			String[] split = pattern.Split(',');
			// Every four consecutive fields form one test, so "0,4,,AABBCCDD,8,2,,EEFF" gives two
			// tests. A trailing comma adds a field and fails this check.
			if ((split.Length % 4) != 0)
			{
				throw new ArgumentException();
			}
			int i = 0;
			while (i < split.Length)
			{
				String offset = split[i++];
				String length = split[i++];
				String mask = split[i++];
				String data = split[i++];
				try
				{
					plist.Add(new Pattern(offset, length, mask, data));
				}
				catch (FormatException)
				{ throw new ArgumentException(); }

			}
			if (plist.Count == 0)
			{
				throw new ArgumentException();
			}
			return plist;
		}
	}
}
