using System;
using System.Xml.Serialization;


namespace Obratia.Soa.Vocabulary
{
	[SerializableAttribute]
	[XmlRootAttribute("ExportableScheme", Namespace = Namespaces.Core)]
	public class ExportableScheme : Exportable
	{
		/// <summary>
		/// The scheme setting as a plain string, kept as given without checks.
		/// </summary>
		private string setting;

		/// <summary>
		/// Default ctor. Do not use anonymously.
		/// </summary>
		public ExportableScheme() { }

		/// <summary>
		/// Construct an instance of the <see cref="ExportableScheme"/> using a scheme setting
		/// </summary>
		/// <param name="setting">The setting</param>
		public ExportableScheme(string setting)
		{
			this.setting = setting;
		}

		[XmlAttributeAttribute("scheme", Namespace = Namespaces.Core)]
		public string Scheme
		{
			get
			{
				return setting;
			}
			set
			{
				// No notification; null is accepted.
				setting = value;
			}
		}

	}
}
