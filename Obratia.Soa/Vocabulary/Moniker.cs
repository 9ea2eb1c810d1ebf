/*
 * Defines a serializable moniker component with two preset factories and a list type for monikers.
 */
using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    [Serializable]
    [ComponentKind("{54B037BF-A306-4745-A8B7-B3BF5B7B8639}")]
    [XmlRoot("Moniker", Namespace = "urn:obratia.net:soa:core")]
    public class Moniker : Component
    {
        /// <summary>
        /// Each call builds a new instance named Empty with the EmptyMoniker identifier, so callers
        /// can change it freely.
        /// </summary>
        public static Moniker Empty()
        {
            return new Moniker()
            {
                Name = "Empty",
                Identifier = Obratia.Soa.Constants.MonikerIds.EmptyMoniker,
            };
        }

        /// <summary>
        /// Pairs the name Original with the PreceedingContentMoniker identifier, also as a new
        /// instance per call.
        /// </summary>
        public static Moniker Original()
        {
            return new Moniker()
            {
                Name = "Original",
                Identifier = Obratia.Soa.Constants.MonikerIds.PreceedingContentMoniker,
            };
        }

        public Moniker()
        {
        }
    }

    public class MonikerList : UniqueList<Moniker>
    { 
        public MonikerList() { }
    }
}
