using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace Obratia.Soa.IO
{
    /// <summary>
    /// A replacement for the XmlDocument class-family that transparently handles various
    /// issues, including namespaces, XPath, etc...
    /// </summary>
    public class SoaXmlDocument : XmlDocument
    {
        /// <summary>
        /// This stays null for documents built with the default constructor and not loaded through
        /// ReadXmlDocument or ReadXmlText. Queries are then run unchanged, without prefix handling.
        /// </summary>
        XmlNamespaceManager nsmgr;
        string defaultPrefix = string.Empty;

        public SoaXmlDocument()
        {
            // External DTDs and entities are never resolved while loading.
            XmlResolver = null;
        }

        public static SoaXmlDocument ReadXmlDocument(string filename)
        {
            SoaXmlDocument document = new SoaXmlDocument();
            document.Load(filename);
            if (document.DocumentElement == null)
            {
                throw new Exception("xml document does not contain a root element: " + filename);
            }

            document.ConfigureNamespaceManager();

            return document;
        }

        public static SoaXmlDocument ReadXmlText(string text)
        {
            SoaXmlDocument document = new SoaXmlDocument();
            document.LoadXml(text);
            if (document.DocumentElement == null)
            {
                throw new Exception("xml source does not contain a root element");
            }

            document.ConfigureNamespaceManager();
            return document;
        }

        public SoaXmlDocument(string prefix, string defaultNamespace)
        {
            this.defaultPrefix = prefix;
            nsmgr = new XmlNamespaceManager(this.NameTable);
            nsmgr.AddNamespace(prefix, defaultNamespace);
            XmlResolver = null;
        }

        /// <summary>
        /// Collects every prefix declared anywhere in the document. The first URI seen for a prefix
        /// wins, so a later redeclaration of that prefix is ignored.
        /// </summary>
        void ConfigureNamespaceManager()
        {
            // Walk the entire document collecting all namespaces
            XPathNavigator navigator = this.CreateNavigator();
            Dictionary<string, string> ns = new Dictionary<string, string>();

            while (navigator.MoveToFollowing(System.Xml.XPath.XPathNodeType.Element))
            {
                IDictionary<string, string> elementns = navigator.GetNamespacesInScope(XmlNamespaceScope.Local);

                foreach (string key in elementns.Keys)
                {
                    if (!ns.ContainsKey(key))
                    {
                        ns[key] = elementns[key];
                    }
                }
            }

            // Construct a new namespace manager
            XmlNamespaceManager newnsmgr = new XmlNamespaceManager(new NameTable());

            // Add namespace prefixes from the collected namespaces
            foreach (string key in ns.Keys)
            {
                newnsmgr.AddNamespace(key, ns[key]);
            }

            // If we have a default namespace, set up a new default prefix
            // for the purposes of making string generation easier.  Not being
            // able to use the empty string as a prefix makes namespace processing
            // very nasty, so we hack it.
            if (!string.IsNullOrEmpty(newnsmgr.DefaultNamespace))
            {
                // XPath has no syntax for the default namespace, so it also gets a named prefix.
                // "default", "default1" and so on are tried until an unused one is found.
                int i = 1;
                this.defaultPrefix = "default";
                while (newnsmgr.HasNamespace(defaultPrefix))
                {
                    defaultPrefix = "default" + i++;                    
                }

                // Map that default namespace
                newnsmgr.AddNamespace(defaultPrefix, newnsmgr.DefaultNamespace);
            }

            // And we're done
            this.nsmgr = newnsmgr;
        }


        /// <summary>
        /// Takes the xpath expression and processes it for namespace references
        /// and empty element references
        /// </summary>
        /// <param name="xPath"></param>
        /// <returns></returns>
        internal string ProcessXPath(string xPath)
        {
            // Parts are rejoined with "/". The empty parts created for leading slashes bring those
            // slashes back, so "//a" stays a descendant query.
            List<string> components = SplitXPathComponents(xPath).ToList();
            return string.Join("/", components.Select(part => ProcessXPathPart(part)));
        }


        /// <summary>
        /// Splits on "/" outside predicates. A predicate is assumed to end at the first "]/", so a
        /// slash or "]/" inside a predicate splits in the wrong place.
        /// </summary>
        internal IEnumerable<string> SplitXPathComponents(string xpath)
        {

            while (!string.IsNullOrEmpty(xpath))
            {
                // Capture leading slash as an empty xpath string
                for (; xpath.StartsWith("/"); xpath = xpath.Substring(1))
                {
                    yield return "";
                }

                int slashIdx = xpath.IndexOf('/');
                int condIdx = xpath.IndexOf('[');

                if (slashIdx < 0)
                {
                    yield return xpath;
                    //we're done!
                    yield break;
                }


                // Slash precedes condition
                if (condIdx < 0 || slashIdx < condIdx)
                {
                    yield return xpath.Substring(0, slashIdx);
                    xpath = xpath.Substring(slashIdx + 1);
                }
                else
                {
                    // A predicate never followed by "]/" ends the last part.
                    int endPred = xpath.IndexOf("]/");
                    if (endPred < 0) { yield return xpath; yield break; }
                    yield return xpath.Substring(0, endPred + 1);
                    xpath = xpath.Substring(endPred + 2);
                }
            }
        }

        /// <summary>
        /// Processes an xpath part to check for namespace prefixes.
        /// If it finds a prefix that is not in the namespace mapping, it is taken
        /// to be an empty element reference and transformed accordingly
        /// </summary>
        /// <param name="part">the xpath part to check</param>
        /// <returns>the processed part</returns>
        internal string ProcessXPathPart(string part)
        {            
            // Attribute steps and empty parts are passed through unchanged.
            if (string.IsNullOrEmpty(part) || part.StartsWith("@"))
            {
                return part;
            }

            // start by separating the condition from the
            // tag prefix and tag name
            string testPart = part.Split('[').First();
            string tagName = testPart.Split(':').Last();


            string prefix = testPart.Substring(0, testPart.Length - tagName.Length);
            string suffix = part.Substring(testPart.Length);
            // Node tests, wildcards and self/parent steps are left as written.
            if (tagName == "*" || tagName == "." || tagName == ".." || tagName.EndsWith(")"))
            {
                return part;
            }
            // treat empty prefixes as local-name() functions because otherwise, the
            // XPath query will fail
            if (string.IsNullOrEmpty(prefix) || !nsmgr.HasNamespace(prefix.TrimEnd(':')))
            {
                // Make this namespace insensitive; an axis such as descendant:: stays
                int axisEnd = prefix.LastIndexOf("::");
                prefix = axisEnd < 0 ? string.Empty : prefix.Substring(0, axisEnd + 2);
                tagName = string.Format("*[local-name()='{0}']", tagName);
            }

            return prefix + tagName + suffix;
        }        

        /// <summary>
        /// Get all nodes at the given XPath
        /// </summary>
        /// <param name="xPath">XPath to test with</param>
        /// <returns></returns>
        public XmlNodeList SelectAllNodes(string xPath)
        {
            if (nsmgr == null)
            {
                return this.SelectNodes(xPath);
            }

            string pathToUse = ProcessXPath(xPath);

            return this.SelectNodes(pathToUse, nsmgr);
        }

        /// <summary>
        /// Get a child node with namespace translation, if appropriate
        /// </summary>
        /// <param name="node">node to get the reference from</param>
        /// <param name="xPath">xpath to search with</param>
        /// <returns></returns>
        public XmlNode SelectChildNode(XmlNode node, string xPath)
        {
            if (nsmgr == null)
            {
                return node.SelectSingleNode(xPath);
            }

            string pathToUse = ProcessXPath(xPath);
            string relativePathToUse = (pathToUse.Length == 0 || pathToUse.StartsWith("/")) ? "." + pathToUse : pathToUse;
            return node.SelectSingleNode(relativePathToUse, nsmgr);
        }

        public string SelectChildNodeText(XmlNode node, string xPath)
        {
            XmlNode result = this.SelectChildNode(node, xPath);
            if (result == null)
            {
                return null;
            }

            return GetNodeText(result);
        }

        /// <summary>
        /// Retrieves a value from the document based on the given xpath.
        /// Will throw an exception if the node is not found, or if there
        /// is no text at the node
        /// </summary>
        /// <param name="xPath"></param>
        /// <returns></returns>
        public string GetValue(string xPath)
        {
            XmlNode node = this.SelectChildNode(this, xPath);
            if (node == null)
            {
                throw new Exception("could not find an xml node matching XPath: " + xPath);
            }

            // Whitespace-only text counts as empty, because GetNodeText trims it.
            if (string.IsNullOrEmpty(GetNodeText(node)))
            {
                throw new Exception("xml node matching XPath: '" + xPath + "' is empty.");
            }

            return GetNodeText(node);
        }

        public T GetValueAs<T>(string xpath)
        {
            TypeConverter cvt = TypeDescriptor.GetConverter(typeof(T));
            string s = GetValue(xpath);
            // Conversion uses the invariant culture, so numbers and dates are read the same way on
            // every server locale.
            return (T)cvt.ConvertFromInvariantString(s);
        }

        /// <summary>
        /// Any failure, including a missing or empty node, gives the fallback.
        /// </summary>
        public string GetValueOrDefault(string xpath, string fallback = default(string))
        {
            try
            {
                return this.GetValue(xpath);
            }
            catch (Exception)
            {
                return fallback;
            }
        }

        public T GetValueOrDefaultAs<T>(string xPath, T fallback = default(T))
        {
            try
            {
                return this.GetValueAs<T>(xPath);
            }
            catch (Exception)
            {
                return fallback;
            }
        }
        

        /// <summary>
        /// Given a node, gets the "text" value of the node.
        /// The "text" value of the node is defined as follows:
        /// 1) If the node is an element, the text value is the aggregate text of the child text nodes
        /// 2) If the node is a document, an empty string is returned
        /// 3) Otherwise, the inner text of the node is returned
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static string GetNodeText(XmlNode node)
        {            
            switch (node.NodeType)
            {
                case XmlNodeType.Element:
                    // We're going to do this brutally at the moment, since it eliminates all comments and
                    // entity references
                    return string.Join(string.Empty, node.ChildNodes.OfType<XmlNode>().Where(child => child is XmlText || child is XmlCDataSection).Select(text => text.Value)).Trim();
                case XmlNodeType.Document:
                    return string.Empty;
                default:
                    // Treat everything else as a node text
                    return node.InnerText;                    
            }
        }

        public static string GetXPath(XmlNode node)
        {

            if (node.NodeType == XmlNodeType.Document)
            {
                return string.Empty;
            }
            // Uses qualified names as written in the document, which ProcessXPathPart resolves
            // through the collected prefixes.
            string xpath = GetXPath(node.ParentNode) + "/" + node.Name;

            return IndexifyXPath(node, xpath);
        }

        public static string GetXPath(XmlAttribute attribute)
        {
            string xpath = GetXPath(attribute.OwnerElement) + "/@" + attribute.Name;

            return IndexifyXPath(attribute, xpath);
        }


        /// <summary>
        /// Adds a 1-based position only when the plain path would select a different node first.
        /// For example, a third sibling "item" gets "/root/item[3]".
        /// </summary>
        private static string IndexifyXPath(XmlNode node, string xpath)
        {
            SoaXmlDocument doc = node.OwnerDocument as SoaXmlDocument;
            if (doc == null)
            {
                throw new Exception("Cannot generate XPaths for non-SoaXmlDocument types");
            }

            XmlNode foundNode = doc.SelectChildNode(doc, xpath);
            if (object.ReferenceEquals(node, foundNode))
            {
                return xpath;
            }


            XmlNodeList list = doc.SelectAllNodes(xpath);
            // The position is taken among every node matching the full path, not only among
            // siblings. For repeated ancestors that number can differ from a sibling index.
            int idx = list.Cast<XmlNode>().ToList().IndexOf(node);
            if (idx == -1)
            {
                throw new Exception("XPath generation failed. Unable to match node with XPath: " + xpath);
            }

            return xpath + "[" + (idx + 1) + "]";
        }

    }


}
