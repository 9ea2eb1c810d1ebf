/*
 * Gives every subtitle factory action its XML serialization prefixes: the subtitle factory
 * namespace as default, and "soa" for the core namespace.
 */
namespace Obratia.Soa.Facility.SubtitleFactory.Vocabulary
{
	using System;
	using System.Xml.Serialization;

	using Obratia.Soa.Vocabulary;

	[Serializable]
	public abstract class SubtitleFactoryAction : Obratia.Soa.Vocabulary.Action
	{
		public SubtitleFactoryAction()
		{
			this.Xmlns = new XmlSerializerNamespaces();
			this.Xmlns.Add(string.Empty, SubtitleFactory.Namespace);
			this.Xmlns.Add("soa", "urn:obratia.net:soa:core");
		}
	}
}
