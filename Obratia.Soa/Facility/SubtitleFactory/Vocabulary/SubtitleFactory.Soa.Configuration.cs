/*
 * Holds two pass counters for a subtitle factory action, serialized as the currentPass and
 * totalPasses elements.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Obratia.Soa.Facility.SubtitleFactory.Vocabulary
{
    using Vocabulary = Obratia.Soa.Vocabulary;

    [XmlRoot("Configuration", Namespace = "urn:obratia.net:soa:subtitlefactory")]
    [Serializable()]
    [ComponentKind("{0D4F11EF-C013-4390-9776-710E50C70833}")]
    public class Configuration : Vocabulary.Component
    {
        /// <summary>
        /// Both counters start at 0 and are stored exactly as given, with no range check, so
        /// nothing keeps CurrentPass within TotalPasses. Neither setter raises a change
        /// notification.
        /// </summary>
        int currentPass = 0;
        [XmlElement("currentPass", Namespace = "urn:obratia.net:soa:subtitlefactory")]
        public int CurrentPass
        {
            get
            {
                return currentPass;
            }
            set
            {
                currentPass= value;
            }
        }

        int totalPasses = 0;
        [XmlElement("totalPasses", Namespace = "urn:obratia.net:soa:subtitlefactory")]
        public int TotalPasses
        {
            get
            {
                return totalPasses;
            }
            set
            {
                totalPasses = value;
            }
        }
    }
}
