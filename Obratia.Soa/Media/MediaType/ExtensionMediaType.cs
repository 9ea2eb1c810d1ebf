/*
 * Media type recognized by a file name extension, with its source filter and optional major and
 * subtype GUIDs read from one registry subkey.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace Obratia.Soa.Media.MediaType
{
	public class ExtensionMediaType : MediaType
	{
		private String extension;

		public ExtensionMediaType(RegistryKey key, String extension) : base()
		{
			this.extension = extension.ToLower();

			String guid = (String)key.GetValue("Source Filter");
			if (guid == null)
			{
				// Keys without a "Source Filter" value are rejected here, and GetMediaTypes
				// catches this and skips them.
				throw new ArgumentException();
			}
			this.filter = new Guid(guid);

			try
			{
				string majorGuid = (string)key.GetValue("MediaType");
				if (!String.IsNullOrWhiteSpace(majorGuid))
					this.major = new Guid(majorGuid);
			}
			catch (Exception)
			{ }

			try
			{
				string minorGuid = (string)key.GetValue("SubType");
				if (!String.IsNullOrWhiteSpace(minorGuid))
					this.minor = new Guid(minorGuid);
			}
			catch (Exception)
			{ }
		}

		public override int MatchLength
		{
			// Zero, because extension matching reads no file bytes.
			get { return 0; }
		}

		public override bool Matches(object myObject)
		{
			if (myObject is String)
			{
				String extension = Path.GetExtension((String)myObject);
				if (extension == null)
				{
					return false;
				}
				// Both sides are lower-cased, so "clip.AVI" matches a key named ".avi".
				return this.extension.Equals(extension.ToLower());
			}
			return false;
		}
	}
}
