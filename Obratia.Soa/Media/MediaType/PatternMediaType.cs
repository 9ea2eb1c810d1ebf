/*
 * Media type recognized by a file's leading bytes, with its source filter and one or more
 * alternative signatures read from a registry key.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Obratia.Soa.Media.MediaType
{
	public class PatternMediaType : MediaType
	{
		private List<PatternList> patterns;

		public PatternMediaType(RegistryKey key, Guid major, Guid minor)
			: base()
		{
			this.major = major;
			this.minor = minor;

			String guid = (String)key.GetValue("Source Filter");
			if (guid == null)
			{
				throw new ArgumentException();
			}
			this.filter = new Guid(guid);

			//	Get the data
			this.patterns = new List<PatternList>();
			int i = 0;
			while (true)
			{
				// Values named "0", "1", "2" and so on are read in order until the first missing
				// number; each one is an alternative signature.
				String regPattern = (String)key.GetValue(i.ToString());
				if (regPattern == null)
					break;

				try
				{
					// A value that fails to parse is skipped, and the later numbers are still
					// read.
					PatternList pl = PatternList.ParseDirectShow(regPattern);
					this.patterns.Add(pl);
				}
				catch (Exception)
				{ }

				i++;
			}
		}

		public override int MatchLength
		{
			get
			{
				int length = 0;

				for (int i = 0; i < this.patterns.Count; i++)
				{
					// The largest need over all alternatives, so one read of the file can test any
					// of them.
					int l = this.patterns[i].MatchLength;
					if (l > length)
					{
						length = l;
					}
				}
				return length;
			}
		}

		public override bool Matches(Object matchObject)
		{
			if (matchObject is Byte[])
			{
				Byte[] matchData = (Byte[])matchObject;
				// Alternatives are ORed: any one PatternList, with all of its tests holding, is
				// enough. Input that is not a byte array never matches.
				for (int i = 0; i < this.patterns.Count; i++)
				{
					if (this.patterns[i].Matches(matchData))
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
