/*
 * Carries traffic record values (house id, ISCI code, title, agency, a duration string and a
 * resubmit flag) as a Manifest with each value in a Field. All stored members are plain get and
 * set, marked for both the data-contract serializer and XmlSerializer. AnnotateItem is overridden
 * to always report false. DurationTimecode derives a TimeCode from the stored duration string on
 * each read.
 */
using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// A TrafficProperties Manifest contains fields that are common
    /// to a Media File Inventory Record in U.S. Television Syndication.
    /// 
    /// These are some of the fields that are required when submitting
    /// assets to a Cable Distributor's library through the common Cable
    /// Traffic interfaces (a.k.a. Play-Out Control Systems).  Also known
    /// as "Showcase."
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [System.Runtime.Serialization.KnownType(typeof(Field<string>))]
    [XmlRoot("TrafficProperties", Namespace = "urn:obratia.net:soa:core")]
    public class TrafficProperties : Manifest
    {
        // properties
        private Field<string> house;
        private Field<string> isci;
        /// <summary>
        /// Stored as text; DurationTimecode below parses it on every read, and nothing checks its
        /// format when it is set.
        /// </summary>
        private Field<string> duration;
        private Field<string> title;
        private Field<string> agency;
        /// <summary>
        /// Resubmit is a Field&lt;bool&gt;, so besides true and false it can be null when not set.
        /// </summary>
        private Field<bool> resubmit;

        // methods
        /// <summary>
        /// ctor.
        /// </summary>
        public TrafficProperties() 
        { 
        }

        /// <summary>
        /// Read-only override that returns false for every instance and is excluded from XML.
        /// </summary>
        [XmlIgnore()]
        public override Boolean AnnotateItem
        {
            get { return false; }
        }

        [System.Runtime.Serialization.DataMember]
        [XmlElement("HouseId", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> HouseId
        {
            get { return house; }
            set { house = value; }
        }
        
        [System.Runtime.Serialization.DataMember]
        [XmlElement("Isci", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> Isci
        {
            get { return isci; }
            set { isci = value; }
        }
        
        [System.Runtime.Serialization.DataMember]
        [XmlElement("Duration", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        [System.Runtime.Serialization.DataMember]
        [XmlElement("Title", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> Title
        {
            get { return title; }
            set { title = value; }
        }

        [System.Runtime.Serialization.DataMember]
        [XmlElement("Agency", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> Agency
        {
            get { return agency; }
            set { agency = value; }
        }

        [System.Runtime.Serialization.DataMember]
        [XmlElement("Resubmit", Namespace = "urn:obratia.net:soa:core")]
        public Field<bool> Resubmit
        {
            get { return resubmit; }
            set { resubmit = value; }
        }

        [XmlIgnore()]
        public Field<Obratia.Soa.Media.TimeCode> DurationTimecode
        {
            get
            {
                // A missing duration field yields null rather than an exception.
                if (duration != null)
                {
                    Obratia.Soa.Media.TimeCode tc = null;

                    try
                    {
                        // Uses the single-argument TimeCode.Parse, so no frame rate from this
                        // manifest is supplied.
                        tc = Obratia.Soa.Media.TimeCode.Parse(duration.Value);
                    }
                    catch (FormatException)
                    {
                        // Leave tc as null if we couldn't parse the value.
                    }

                    // The result is null both when parsing throws FormatException and when Parse
                    // returns null; any other exception type propagates to the caller.
                    if (tc == null)
                        return null;
                    else
                        return new Field<Obratia.Soa.Media.TimeCode>(tc);
                }
                else
                {
                    // Callers must check for null before reading Value.
                    return null;
                }
            }
        }
    }
}
