/*
 * Describes a template component by its template text and two GUIDs, kind and facility, on top of
 * the identity and naming inherited from Component. ExportableTemplateList adds a lookup by
 * identifier to a list of these templates.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    [Serializable]
    [XmlRoot("ExportableTemplate", Namespace = "urn:obratia.net:soa:core")]
    public class ExportableTemplate : Component
    {
        private string template;
        private System.Guid kind = Guid.Empty;
        private System.Guid facility = Guid.Empty;

        public ExportableTemplate()
            : base()
        {
        }

        /// <summary>
        /// Identifier, Name and Description are set through the inherited properties, while
        /// template, kind and facility are written to this class's fields.
        /// </summary>
        public ExportableTemplate(string template, Guid identifier, Guid kind, Guid facility, string name, string description)
            : base()
        {
            this.template = template;
            Identifier = identifier;
            this.kind = kind;
            this.facility = facility;
            Name = name;
            Description = description;
        }

        [XmlAttribute("template", Namespace = "urn:obratia.net:soa:core")]
        public string Template
        {
            get { return template; }
            set { template = value; }
        }

        [XmlAttribute("facility", Namespace = "urn:obratia.net:soa:core")]
        public Guid Facility
        {
            get { return facility; }
            set { facility = value; }
        }

        [XmlAttribute("kind", Namespace = "urn:obratia.net:soa:core")]
        public Guid Kind
        {
            get { return kind; }
            set { kind = value; }
        }
    }

    [Serializable]
    public class ExportableTemplateList : List<ExportableTemplate> // List is the XML serializable equivalent
    {
        public ExportableTemplateList()
            : base()
        {
        }

        /// <summary>
        /// A linear scan that returns true at the first template whose Identifier equals the
        /// argument and false for an empty list. It sits beside the inherited
        /// Contains(ExportableTemplate), which compares by item equality.
        /// </summary>
        public bool Contains(Guid identifier)
        {
            foreach (ExportableTemplate item in this)
            {
                if (item.Identifier == identifier)
                    return true;
            }
            return false;
        }
    }
}
