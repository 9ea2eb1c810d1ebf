using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// The retry attempts of an action.
    /// </summary>
    [Serializable]
    [XmlRoot("RetrySet", Namespace = "urn:obratia.net:soa:core")]
    public class RetrySet : Document
    {
    }
}
