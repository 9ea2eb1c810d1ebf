/*
 * Defines two independent serializable shapes. GpuMetric reads a GPU_METRIC document with no XML
 * namespace into a list of Card elements, each carrying memory figures and utilization values for
 * one card. Its methods either average the utilization values over all cards or join per-card
 * values into one line separated by " | ". MetricEntry and Metric form a separate list of named
 * 64-bit values in the core namespace, with each entry built on Unique.
 */
using System;
using System.Xml.Serialization;
using System.Xml;

namespace Obratia.Soa.Vocabulary
{
    [Serializable]
    [XmlRoot("GPU_METRIC", Namespace = "")]
    public class GpuMetric : Document
    {
        // fields ///////////////////////////////////////////////////// fields //

        private System.Collections.Generic.List<Card> cards = new System.Collections.Generic.List<Card>(); 
        // constructors ////////////////////////////////////////// constructors //

        public GpuMetric()
            : base()
        {
            // Fills the inherited Xmlns with only an empty prefix bound to the empty namespace,
            // matching the namespace-free element and attribute names used by GpuMetric and Card.
            Xmlns = new XmlSerializerNamespaces();
            Xmlns.Add(string.Empty, string.Empty);
        }

        // public properties ////////////////////////////////// public properties //

        [XmlElement("Card", Namespace = "")]
        public System.Collections.Generic.List<Card> Cards
        {
            get { return cards; }
            // The list starts empty at its declaration; the methods below iterate it directly, so
            // they expect it to be non-null.
            set { cards = value; }
        }

        /// <summary>
        /// GPU Utilization
        /// </summary>
        public int ComputeGpuUtilization()
        {
            // Averages with integer arithmetic and truncates the result: cards at 50, 75 and 80
            // sum to 205, and 205 / 3 gives 68.
            var retVal = 0;
            foreach (var crd in cards)
            {
                retVal += crd.GPU_Utilization;
            }

            var divider = cards.Count;
            // With no cards the sum is 0 and the division is skipped, so an empty list reports 0
            // rather than throwing.
            if (divider == 0)
                return 0;
            retVal /= divider;
            return retVal;
        }

        /// <summary>
        /// GPU Memory Utilization
        /// </summary>
        public int ComputeGpuMemoryUtilization()
        {
            // Same truncated integer average as ComputeGpuUtilization, taken over the memory
            // utilization values; an empty list yields 0.
            var retVal = 0;
            foreach (var crd in cards)
            {
                retVal += crd.GPU_Memory_Utilization;
            }
            var divider = cards.Count;
            if (divider == 0)
                return 0;
            retVal /= divider;
            return retVal;
        }

        /// <summary>
        /// Generate listing of memory per card in this machine
        /// </summary>
        public string GenerateTotalMemoryPerCard()
        {
            var retVal = string.Empty;
            var cardNum = 0;

            foreach (var crd in cards)
            {
                // Integer division by 1,048,576 drops any remainder: 8,589,934,592 becomes 8192,
                // and 1,572,864 becomes 1.
                var crdVal = crd.TotalMemory/(1024*1024);
                retVal += crdVal.ToString();

                cardNum++;
                // Adds the separator only between cards, never after the last: two cards give
                // "8192 | 4096", one card gives "8192", and none gives an empty string.
                if (cardNum < cards.Count)
                {
                    retVal += " | ";
                }
            }

            return retVal;
        }

        /// <summary>
        /// Generate listing of used memory per card in this machine
        /// </summary>
        public string GenerateGpuMemoryPerCard()
        {
            var retVal = string.Empty;
            var cardNum = 0;

            foreach (var crd in cards)
            {
                // Same scaling and joining as GenerateTotalMemoryPerCard, applied to the
                // used-memory value.
                var crdVal = crd.UsedMemory / (1024 * 1024);
                retVal += crdVal.ToString();

                cardNum++;
                if (cardNum < cards.Count)
                {
                    retVal += " | ";
                }
            }

            return retVal;
        }

        /// <summary>
        /// Generate listing of utilization per card in this machine
        /// </summary>
        public string GenerateGpuUtilizationPerCard()
        {
            var retVal = string.Empty;
            var cardNum = 0;

            foreach (var crd in cards)
            {
                // The value is printed unscaled and followed by "%", so cards at 50 and 75 give
                // "50% | 75%".
                retVal += crd.GPU_Utilization.ToString();
                retVal += "%";

                cardNum++;
                if (cardNum < cards.Count)
                {
                    retVal += " | ";
                }
            }

            return retVal;
        }

        /// <summary>
        /// Generate listing of memory utilization per card in this machine
        /// </summary>
        public string GenerateGpuMemoryUtilizationPerCard()
        {
            var retVal = string.Empty;
            var cardNum = 0;

            foreach (var crd in cards)
            {
                // Same format as GenerateGpuUtilizationPerCard, applied to the memory utilization
                // value.
                retVal += crd.GPU_Memory_Utilization.ToString();
                retVal += "%";

                cardNum++;
                if (cardNum < cards.Count)
                {
                    retVal += " | ";
                }
            }

            return retVal;
        }
    }

    /// <summary>
    /// Holds one card's values, each read from an attribute with no namespace. All fields default
    /// to zero except name, which starts as String.Empty and so is never null until set.
    /// </summary>
    [Serializable]
    [XmlRoot("Card", Namespace = "")]
    public sealed class Card : Element
    {
        private int id;
        private long free_memory;
        private long total_memory;
        private long used_memory;
        private int gpu_utilization;
        private int gpu_memory_utilization;
        private string name = String.Empty;

        public Card()
            : base()
        {
        }

        [XmlAttribute("id", Namespace = "")]
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        [XmlAttribute("name", Namespace = "")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [XmlAttribute("mem_free", Namespace = "")]
        public long FreeMemory
        {
            get { return free_memory; }
            set { free_memory = value; }
        }

        [XmlAttribute("mem_total", Namespace = "")]
        public long TotalMemory
        {
            get { return total_memory; }
            set { total_memory = value; }
        }

        [XmlAttribute("mem_used", Namespace = "")]
        public long UsedMemory
        {
            get { return used_memory; }
            set { used_memory = value; }
        }

        [XmlAttribute("gpu_util", Namespace = "")]
        public int GPU_Utilization
        {
            get { return gpu_utilization; }
            set { gpu_utilization = value; }
        }

        [XmlAttribute("mem_util", Namespace = "")]
        public int GPU_Memory_Utilization
        {
            get { return gpu_memory_utilization; }
            set { gpu_memory_utilization = value; }
        }
    }

    /// <summary>
    /// A single named 64-bit value, written as name and entry_value attributes; the second
    /// constructor passes a given Guid to the Unique base.
    /// </summary>
    [Serializable]
    public class MetricEntry : Unique
    {
        private long entryValue;
        private string name = string.Empty;

        public MetricEntry()
            : base()
        {
        }

        public MetricEntry(System.Guid identifier)
            : base(identifier)
        {
        }

        [XmlAttribute("name", Namespace = "urn:obratia.net:soa:core")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [XmlAttribute("entry_value", Namespace = "urn:obratia.net:soa:core")]
        public long EntryValue
        {
            get { return entryValue; }
            set { entryValue = value; }
        }
    }

    [Serializable]
    [XmlRoot("Metric", Namespace = "urn:obratia.net:soa:core")]
    public class Metric : Document
    {
        // fields ///////////////////////////////////////////////////// fields //

        private System.Collections.Generic.List<MetricEntry> entries; 
        // constructors ////////////////////////////////////////// constructors //

        public Metric()
            : base()
        {
            // Created here so a fresh Metric always has an empty list to add entries to; each
            // entry is written as a repeated Entry element.
            entries = new System.Collections.Generic.List<MetricEntry>();
        }

        // public properties ////////////////////////////////// public properties //

        [XmlElement("Entry", Namespace = "urn:obratia.net:soa:core")]
        public System.Collections.Generic.List<MetricEntry> Entries
        {
            get { return entries; }
            set { entries = value; }
        }
    }
}
