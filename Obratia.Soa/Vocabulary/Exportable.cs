/*
 * Abstract base whose XmlInclude attributes name five derived types, letting XmlSerializer and
 * Document.IncludedTypes recognise them.
 */
using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    [Serializable()]
    [XmlInclude(typeof(ExportableSetting))]
    [XmlInclude(typeof(ExportableScheme))]
    [XmlInclude(typeof(ExportableTransformation))]
    [XmlInclude(typeof(ExportableRuleReference))]
    [XmlInclude(typeof(ExportableSyndicationTemplate))]
    public abstract class Exportable
    {
        public Exportable()
        {

        }
    }
}
