/*
 * Builds a cached list of media types from the registry's "Media Type" key under the classes root,
 * and identifies files against it. GetMediaTypes loads once into a static field: extension entries
 * first, then byte-pattern entries found under major-type and subtype GUID subkeys. Both Identify
 * overloads try every extension type against the file name first. Only when none matches do they
 * read the file's leading MaxMatchLength bytes and test the pattern types against them.
 * MediaTypeList tracks the largest MatchLength added, so that one read covers every pattern.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Obratia.Soa.Resource.FileSystem;

namespace Obratia.Soa.Media.MediaType
{

	public abstract class MediaType
	{
		/// <summary>
		/// Null until the first GetMediaTypes call finishes; after that, every call returns this
		/// same list.
		/// </summary>
		private static MediaTypeList types;

		protected Guid major = Guid.Empty;
		protected Guid minor = Guid.Empty;
		protected Guid filter = Guid.Empty;

		protected MediaType()
		{
		}

		public Guid Major
		{
			get { return major; }
		}

		public Guid Minor
		{
			get { return minor; }
		}

		public Guid Filter
		{
			get { return filter; }
		}

		public abstract int MatchLength { get; }

		public abstract bool Matches(Object matchObject);

		public static MediaTypeList GetMediaTypes()
		{
			if (types != null)
			{
				return types;
			}

			MediaTypeList loadedTypes = new MediaTypeList();

			RegistryKey firstLevel = Registry.ClassesRoot.OpenSubKey("Media Type");

			//	Get the extensions
			RegistryKey key = firstLevel.OpenSubKey("Extensions");
			String[] subKeys = key.GetSubKeyNames();
			for (int i = 0; i < subKeys.Length; i++)
			{
				try
				{
					MediaType mt = new ExtensionMediaType(key.OpenSubKey(subKeys[i]), subKeys[i]);
					loadedTypes.Add(mt);
				}
				catch (Exception)
				{
					// A subkey with no source filter or a bad GUID is skipped instead of failing
					// the whole load.
					continue;
				}
			}

			//	Get the pattern matches
			subKeys = firstLevel.GetSubKeyNames();
			for (int i = 0; i < subKeys.Length; i++)
			{
				try
				{
					// Subkey names that are not GUIDs, such as "Extensions", throw here and are
					// skipped by the outer catch, so only GUID-named keys are read as major types.
					Guid major = new Guid(subKeys[i]);

					key = firstLevel.OpenSubKey(subKeys[i]);
					String[] subSubKeys = key.GetSubKeyNames();
					for (int j = 0; j < subSubKeys.Length; j++)
					{
						try
						{
							Guid subType = new Guid(subSubKeys[j]);

							MediaType mt = new PatternMediaType(key.OpenSubKey(subSubKeys[j]), major, subType);
							loadedTypes.Add(mt);
						}
						catch (Exception)
						{
							continue;
						}
					}
				}
				catch (Exception)
				{
					continue;
				}
			}

			// The cache is set only after both passes, so a partly built list is never returned.
			types = loadedTypes;
			return types;
		}

		public static int GetIdentifyDataLength()
		{
			return GetMediaTypes().MaxMatchLength;
		}

		public static MediaType Identify(Uri fileToIdentify)
		{
			MediaTypeList mediaTypes = GetMediaTypes();
			// Only file URIs are identified; any other scheme returns null.
			if (fileToIdentify.Scheme != "file")
				return null;
			string path = fileToIdentify.LocalPath;

			for (int i = 0; i < mediaTypes.Count; i++)
			{
				//	Extension test first.
				if (mediaTypes[i] is ExtensionMediaType && mediaTypes[i].Matches(path))
				{
					return mediaTypes[i];
				}
			}

			// Any failure while opening or reading the file ends in a null result.
			try
			{
				int matchLength = mediaTypes.MaxMatchLength;
				FileInfo file = new FileInfo(fileToIdentify.LocalPath);
				BinaryReader reader = new BinaryReader(file.OpenRead());
				byte[] matchData = new byte[matchLength];
				// For a file shorter than matchLength, ReadBytes returns a shorter array, and
				// Pattern.Matches rejects any test that reaches past its end.
				matchData = reader.ReadBytes(matchLength);
				reader.Close();

				for (int i = 0; i < mediaTypes.Count; i++)
				{
					if (mediaTypes[i] is PatternMediaType && mediaTypes[i].Matches(matchData))
					{
						return mediaTypes[i];
					}
				}
			}
			catch (Exception)
			{ }

			return null;
		}

		public static MediaType Identify(IFileInfo fileInfo)
		{
			MediaTypeList mediaTypes = GetMediaTypes();

			for (int i = 0; i < mediaTypes.Count; i++)
			{
				//	Extension test first.
				if (mediaTypes[i] is ExtensionMediaType && mediaTypes[i].Matches(fileInfo.Name))
				{
					return mediaTypes[i];
				}
			}

			try
			{
				int matchLength = mediaTypes.MaxMatchLength;

				IInputStream stream = null;

				// Never randomly allow truncated files to match pattern media only.
				// This does mean that truncated files won't be reliably recognized, but 
				// avoiding the valid types of failure like truncated exported io atom files
				// causing us to seek past the end of the usable file is important.
				stream = fileInfo.OpenRead(null);
				byte[] matchData = new byte[matchLength];
				int bytesread = stream.Read(matchData, 0, matchLength);
				stream.Close();

				// Here a file shorter than the longest pattern is never pattern-matched, even by
				// patterns that would fit in the bytes read.
				if (bytesread != matchLength) {
					return null;
				}

				for (int i = 0; i < mediaTypes.Count; i++)
				{
					if (mediaTypes[i] is PatternMediaType && mediaTypes[i].Matches(matchData))
					{
						return mediaTypes[i];
					}
				}
			}
			catch (Exception)
			{ }

			return null;
		}
	}

	public class MediaTypeList : List<MediaType>
	{

		private int maxRequiredMatchLength;

		public MediaTypeList()
		{
		}

		/// <summary>
		/// This hides List.Add, so the maximum is kept only when calls go through a MediaTypeList
		/// reference. For example, adding types with MatchLength 0, 12 and 4 leaves MaxMatchLength
		/// at 12.
		/// </summary>
		public new void Add(MediaType mt)
		{
			if (mt.MatchLength > this.maxRequiredMatchLength)
				this.maxRequiredMatchLength = mt.MatchLength;

			base.Add(mt);
		}

		public int MaxMatchLength
		{
			get { return this.maxRequiredMatchLength; }
		}
	}
}
