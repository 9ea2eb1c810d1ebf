/*
 * Gives every vocabulary document XML round-tripping through XmlSerializer. The instance Serialize
 * overloads write the runtime type under the soa core namespace, the string and file overloads
 * wrap an XmlWriter, and Clone copies by serializing and reading back. Deserialize builds a
 * serializer for the requested type and probes whether the reader's current element fits it. If
 * not, it probes each type listed by XmlInclude on that type or its assembly. Serializer
 * construction is retried up to ten times with 100 ms pauses before a SerializationException is
 * raised, and the lazily created Xmlns supplies prefix declarations on write.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    [Serializable()]
    public abstract class Document : Element, ICloneable
    {
        public Document()
        {
        }

        /// <summary>
        /// Cached namespace declarations; null means the getter builds the default set on its next
        /// call.
        /// </summary>
        private XmlSerializerNamespaces xmlns = null;
        [XmlIgnore()]
        [XmlNamespaceDeclarations()]
        public virtual XmlSerializerNamespaces Xmlns
        {
            get
            {
                // Returns the cached or assigned set; assigning null through the setter makes the
                // next read rebuild the default.
                if (xmlns != null)
                    return xmlns;

                // else create a new one with the default namespace..

                xmlns = new XmlSerializerNamespaces();
                // Maps the soa prefix to the same core URN that the serializers in this class use
                // as their default namespace, so elements in that namespace can be written with
                // the soa prefix.
                xmlns.Add("soa", "urn:obratia.net:soa:core");
                return xmlns;
            }
            set
            {
                xmlns = value;
            }
        }

        /// <summary>
        /// Serializes using the runtime type rather than Document, so derived members are written,
        /// under the same default namespace that Deserialize reads.
        /// </summary>
        public virtual void Serialize(XmlWriter writer)
        {
            XmlSerializer serializer = null;
            Type type = this.GetType();

            bool succeeded = false;
            string message = "<unknown error>";

            // Construction is attempted at most ten times, and each failure is traced and followed
            // by a 100 ms pause. A type that always fails therefore costs about one second (10 ×
            // 100 ms) before the throw below.
            int count = 0;
            do
            {
                count++;
                try
                {
                    serializer = new XmlSerializer(type, "urn:obratia.net:soa:core");
                    succeeded = true;
                }
                catch (Exception e)
                {
                    message = e.Message;
                    // Appends every nested inner message, so the exception below reports the whole
                    // chain with one "Inner Exception:" line per level.
                    for (Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
                    {
                        message += $"\nInner Exception: {inner.Message}";
                    }
                    System.Diagnostics.Trace.WriteLineIf(Namespace.TraceInfo, $"Document.Serialize(): error serializing document.  Error = {message}");
                    System.Threading.Thread.Sleep(100);
                }
            }
            while (!succeeded && (count < 10));
           
            // message holds only the error text of the last failed attempt.
            if (!succeeded)
                throw new System.Runtime.Serialization.SerializationException(message);

            // Passing Xmlns writes its prefix declarations on the root element.
            serializer.Serialize(writer, this, this.Xmlns);
        }

        public string Serialize()
        {
            // The XML declaration is omitted so the string can be embedded in other XML; Clone
            // reads this same string back.
            StringWriter sw = new StringWriter();
            XmlWriter writer = XmlWriter.Create(sw, new XmlWriterSettings() { OmitXmlDeclaration = true });
            this.Serialize(writer);
            return sw.ToString();
        }

        public static void Serialize(object obj, XmlSerializerNamespaces Xmlns, XmlWriter writer)
        {
            XmlSerializer serializer = null;
            Type type = obj.GetType();

            bool succeeded = false;
            string message = "<unknown error>";

            int count = 0;

            do
            {
                count++;
                try
                {
                    // Unlike the instance overload, no default namespace is passed here, so
                    // element namespaces come only from the object's type attributes.
                    serializer = new XmlSerializer(type);
                    succeeded = true;
                }
                catch (Exception e)
                {
                    message = e.Message;
                    for (Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
                    {
                        message += $"\nInner Exception: {inner.Message}";
                    }
                    System.Diagnostics.Trace.WriteLineIf(Namespace.TraceInfo, $"Document.Serialize(): error serializing document.  Error = {message}");
                    System.Threading.Thread.Sleep(100);
                }
            }
            while (!succeeded && (count < 10));

            if (!succeeded)
                throw new System.Runtime.Serialization.SerializationException(message);

            // Xmlns is used exactly as the caller gives it; no default set is created here.
            serializer.Serialize(writer, obj, Xmlns);
        }

        public static string Serialize(object obj, XmlSerializerNamespaces Xmlns)
        {
            StringWriter sw = new StringWriter();
            XmlWriter writer = XmlWriter.Create(sw, new XmlWriterSettings() { OmitXmlDeclaration = true });

            Serialize(obj, Xmlns, writer);
            return sw.ToString();
        }

        public void Serialize(FileInfo file)
        {
            // FileMode.Create overwrites any existing file. Closing the writer in finally also
            // closes the file stream, even when serialization throws.
            XmlTextWriter writer = new XmlTextWriter(file.Open(FileMode.Create, FileAccess.Write), System.Text.Encoding.UTF8);
            try
            {
                this.Serialize(writer);
            }
            finally
            {
                writer.Close();
            }
        }

        public string ToXml()
        {
            return this.Serialize();
        }

        /// <summary>
        /// Returns the types named by XmlInclude on baseType itself, without reading inherited
        /// attributes. It falls back to assembly-level XmlInclude attributes only when the type has
        /// none, and returns null rather than an empty array when neither has any. For Exportable
        /// it yields its five listed types.
        /// </summary>
        public static Type[] IncludedTypes(Type baseType)
        {
            Type t = baseType;
            object[] attrs = t.GetCustomAttributes(typeof(XmlIncludeAttribute), false);
            if (attrs.Length == 0)
            {
                attrs = t.Assembly.GetCustomAttributes(typeof(XmlIncludeAttribute), false);
            }

            if (attrs.Length > 0)
            {
                Type[] types = new Type[attrs.Length];
                for (int i = 0; i < attrs.Length; i++)
                {
                    XmlIncludeAttribute a = attrs[i] as XmlIncludeAttribute;
                    types[i] = a.Type;
                }
                return types;
            }
            return null;
        }

        public static Document Deserialize(Type type, XmlReader reader)
        {
            // A null type yields null rather than an exception.
            if (type == null)
                return null;

            XmlSerializer serializer = null;

            bool succeeded = false;
            int count = 0;

            string message;
            Exception inner;
            
            do
            {
                count++;
                try
                {
                    serializer = new XmlSerializer(type, "urn:obratia.net:soa:core");
                    succeeded = true;
                }
                catch (Exception e)
                {
                    message = e.Message;
                    for (inner = e.InnerException; inner != null; inner = inner.InnerException)
                    {
                        message += $"\nInner Exception: {inner.Message}";
                    }
                    System.Diagnostics.Trace.WriteLineIf(Namespace.TraceInfo, $"Document.Deserialize(): error deserializing document.  Error = {message}");
                    System.Threading.Thread.Sleep(100);
                }
            }
            while (!succeeded && (count < 10));

            // The probe checks whether the reader's current element matches the serializer's root
            // name and namespace. On a match the requested type wins and derived types are not
            // tried; a result that is not a Document becomes null.
            if (CanDeserialize(serializer, reader))
            {
                return serializer.Deserialize(reader) as Document;
            }

            // Check to see if this can be deserialized using a derived type..

            Type[] includedTypes = IncludedTypes(type);
            // Each included type gets a single serializer construction with no retry, and the
            // first one that accepts the current element is used. With no match the method returns
            // null.
            if (includedTypes != null)
            {
                for (int i = 0; i < includedTypes.Length; i++)
                {
                    XmlSerializer s = new XmlSerializer(includedTypes[i], "urn:obratia.net:soa:core");
                    if (CanDeserialize(s, reader))
                    {
                        return s.Deserialize(reader) as Document;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Turns any probe exception into false, so a failed probe falls through to the included
        /// types or to null. This includes the case where serializer is still null after every
        /// construction attempt failed.
        /// </summary>
        private static bool CanDeserialize(XmlSerializer serializer, XmlReader reader)
        {
            bool result = false;
            try
            {
                result = serializer.CanDeserialize(reader);
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        public static Document Deserialize(Type type, string xml)
        {
            // XmlResolver is null, so DTDs and external entities referenced by the text are not
            // fetched.
            XmlReader reader = new XmlTextReader(new StringReader(xml)) { XmlResolver = null };
            return Deserialize(type, reader);
        }

        public static Document Deserialize(Type type, MemoryStream memoryStream)
        {
            // Reading starts at the stream's current position, and the stream is left open for the
            // caller.
            XmlReader reader = new XmlTextReader(memoryStream) { XmlResolver = null };
            return Deserialize(type, reader);
        }

        public static Document Deserialize(Type type, FileInfo file)
        {
            // The file is opened read-only and closed in finally whether or not a document was
            // produced.
            XmlTextReader reader = new XmlTextReader(file.OpenRead()) { XmlResolver = null };
            try
            {
                return Deserialize(type, reader);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Throws instead of returning null. A result that is a Document but not a T raises
        /// InvalidCastException from the cast.
        /// </summary>
        public static T DeserializeAs<T>(string xml) where T : Document
        {
            T result = (T)Deserialize(typeof(T), xml);
            if (result == null)
                throw new System.Runtime.Serialization.SerializationException("Unable to deserialize '" + typeof(T).ToString() + "' from xml");

            return result;
        }

        /// <summary>
        /// Copies by writing this object to XML and reading it back as its runtime type, so only
        /// serialized members survive. XmlIgnore members such as Xmlns are left at their defaults,
        /// and the result is null if the XML cannot be read back.
        /// </summary>
        public virtual object Clone()
        {
            return Deserialize(this.GetType(), this.Serialize());
        }
    }
}
