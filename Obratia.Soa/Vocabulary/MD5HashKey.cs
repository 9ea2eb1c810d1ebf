/*
 * Holds a single string key as a Field inside a Manifest, serialized as an Md5Hash element by
 * XmlSerializer and as a data contract in the SDK namespace.
 */
using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    [Serializable]
    [System.Runtime.Serialization.DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [System.Xml.Serialization.XmlRoot("Md5Hash", Namespace = "urn:obratia.net:soa:core")]
    [System.Runtime.Serialization.KnownType(typeof(Field< string >))]    
    public class MD5HashKey : Manifest
    {
        // properties
        private Field<String> key;

        public MD5HashKey() : base()
        {
        }

        /// <summary>
        /// Plain get and set; nothing checks the key's length or format.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [XmlElement("Key", Namespace = "urn:obratia.net:soa:core")]
        public Field<String> Key
        {
            get { return key; }
            set { key = value; }
        }
    }
}
