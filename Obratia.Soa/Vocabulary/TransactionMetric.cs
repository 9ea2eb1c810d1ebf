using System;
using System.Xml.Serialization;
using System.Xml;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Returned in response to a Gauge
    /// from a transaction, task or workflow.
    /// 
    /// Carries the duration reported for
    /// the transaction, task or workflow.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot("TransactionMetric", Namespace = "urn:obratia.net:soa:core")]
    public class TransactionMetric : Document
    {
        // constructors ////////////////////////////////////////// constructors //
        /// <summary>
        /// ctor()
        /// </summary>
        public TransactionMetric()
            : base()
        {
        }

        
        // public properties ////////////////////////////////// public properties //

        [XmlElement("Duration", Namespace = "urn:obratia.net:soa:core")]
        public Obratia.Soa.Vocabulary.Field<string> Duration
        {
            // The duration is kept as an unparsed string. Nothing here validates its format.
            get { return duration; }
            set { duration = value; }
        }

        private Field<string> duration;
    }
}
