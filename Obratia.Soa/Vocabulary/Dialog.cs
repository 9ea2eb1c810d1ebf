namespace Obratia.Soa.Vocabulary
{
    using System;
    using System.Xml.Serialization;
    using Obratia.Soa.Constants;

    /// <summary>
    /// Maps Options Variable(s) or Configurations (Profiles) to Dialogs (submitting an configuration)
    /// to configuration steps of item processor (a.k.a a component) in item processor list item.
	/// Determines user interface(s) via 'dialog elements'.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(Email))]
    [XmlInclude(typeof(IM))]
    [XmlRoot("Dialog", Namespace = Schema.Core)]
    public abstract class Dialog : Component
    {
        // Constructor
		/// <summary>
        /// Initializes a new instance of the Dialog class.
        /// </summary>
        public Dialog()
        {
        }
    }
}
