using System;
using System.Xml.Serialization;
using System.Xml;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Returned in response to a Gauge
    /// from a transaction, task or workflow
    /// in response to a query for Metric
    /// data.  This queryies the database
    /// for information regarding a specific
    /// transaction, task or workflow.
    /// 
    /// This implementation returns an estimate
    /// for how long a specific transaction,
    /// task or workflow took to process as an
    /// estimate for the transaction that you're
    /// gauging.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot("HistoricMetricData", Namespace = "urn:obratia.net:soa:core")]
    public class HistoricalMetricData : Document
    {
        // public properties ////////////////////////////////// public properties //

        [XmlAttribute("estimate", Namespace = "urn:obratia.net:soa:core")]
        public int EstimatedCompletionInSeconds
        {
            // A whole number of seconds, written as the "estimate" attribute.
            get { return seconds; }
            set { seconds = value; }
        }

        // constructors ////////////////////////////////////////// constructors //
        /// <summary>
        /// ctor()
        /// </summary>
        public HistoricalMetricData()
            : base()
        {
        }

        public HistoricalMetricData(int seconds)
            : base()
        {
            // The parameter shadows the field, which is why "this." is needed here.
            this.seconds = seconds;
        }

        private int seconds;
    }
}
