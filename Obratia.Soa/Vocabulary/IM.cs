using System;
using System.Xml.Serialization;

using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Vocabulary
{
	/// <summary>
	/// This message IM object is used to send an IM.
	/// </summary>
	[SerializableAttribute]
	[XmlRootAttribute("IM", Namespace = Namespaces.Core)]
	[ComponentKind("{FB7D16D3-1F37-41e8-B033-17B4F9EBBD51}")]
	public class IM  : Dialog
	{
		/// <summary>
		/// Default ctor. Do not use anonymously.
		/// </summary>
		public IM()
		{

		}
	}
}
