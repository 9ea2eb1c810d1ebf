/*
 * Checks the library's low-level helpers: compression, base64 and data-URL decoding,
 * byte-order-aware binary reading and writing, and path and URL helpers. It also covers
 * namespace-agnostic XPath queries over SoaXmlDocument, the XML converters, and encryption with
 * document signing. Each test builds its input inline and asserts round trips or exact outputs.
 * Several tests share the Text and Xml constants.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Obratia.Soa.IO;
using Obratia.Soa.Security.Cryptography;
using Obratia.Soa.Xml;
using Xunit;
using SoaPath = Obratia.Soa.IO.Path;

namespace Obratia.Soa.Tests.Core
{
    // L12-L16: compression and encodings, binary IO, paths, XML queries, encryption.
    public class IoTests
    {
        /// <summary>
        /// The non-ASCII characters make the round trips depend on exact UTF-8 encoding and
        /// decoding.
        /// </summary>
        const string Text = "Subtitle line one\nSubtitle line two — ünïcödé";

        [Fact]
        public void L12_CompressAndDecompressText()
        {
            // Twenty repeats give the compressor enough redundancy that the packed form must come
            // out shorter.
            byte[] plain = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat(Text, 20)));
            byte[] packed = Compression.Compress(plain);
            Assert.True(packed.Length < plain.Length);
            Assert.Equal(plain, Compression.Decompress(packed));

            string wire = VantageStringUtilities.EncodeAndCompress(Text);
            Assert.Equal(Text, VantageStringUtilities.ExtractToPlainText(wire));
            // Input that is not base64 yields null rather than an exception.
            Assert.Null(VantageStringUtilities.ExtractToPlainText("not base64 !"));
        }

        [Fact]
        public void L12_DecompressRejectsLengthMismatch()
        {
            byte[] packed = Compression.Compress(new byte[] { 1, 2, 3 });
            packed[0] = 9;   // claims nine bytes
            // Three real bytes against a stated length of nine, and a lone one-byte buffer, both
            // raise the library's own compression exception.
            Assert.Throws<SoaCompressionErrorException>(() => Compression.Decompress(packed));
            Assert.Throws<SoaCompressionErrorException>(() => Compression.Decompress(new byte[] { 1 }));
        }

        [Fact]
        public void L12_Base64AndDataUrl()
        {
            byte[] data = Enumerable.Range(0, 200).Select(i => (byte)i).ToArray();
            // With the flag set to true the encoding still decodes back to the same 200 bytes;
            // with false it must equal the framework's plain base64.
            Assert.Equal(data, Base64.Decode(Base64.Encode(data, true)));
            Assert.Equal(Convert.ToBase64String(data), Base64.Encode(data, false));
            Assert.Null(Base64.Encode(null, false));

            // The data URL carries UTF-16 (Encoding.Unicode) bytes, which the converter must
            // decode back to the XML text. A URL that is not data: raises ApplicationException.
            string payload = Convert.ToBase64String(Encoding.Unicode.GetBytes("<a/>"));
            Assert.Equal("<a/>", DataUrl.ConvertFromXmlDataUrl(new Uri("data:text/xml;base64," + payload)));
            Assert.Throws<ApplicationException>(() => DataUrl.ConvertFromXmlDataUrl(new Uri("http://host/a,b")));
        }

        [Fact]
        public void L13_EndianReadWrite()
        {
            var ms = new MemoryStream();
            var w = new Obratia.Soa.IO.BinaryWriter(ms, ByteOrder.BigEndian);
            w.Write(0x01020304);
            w.Write((short)-2);
            w.Write(1.5d);
            w.Flush();
            // In big-endian layout, 0x01020304 becomes 01 02 03 04 and (short)-2 becomes FF FE.
            // The double's eight bytes are checked only by reading them back.
            Assert.Equal(new byte[] { 1, 2, 3, 4, 0xFF, 0xFE }, ms.ToArray().Take(6).ToArray());

            // The reader starts again from position 0 and must take the fields in the order they
            // were written.
            ms.Position = 0;
            var r = new Obratia.Soa.IO.BinaryReader(ms, ByteOrder.BigEndian);
            Assert.Equal(0x01020304, r.ReadInt32());
            Assert.Equal((short)-2, r.ReadInt16());
            Assert.Equal(1.5d, r.ReadDouble());

            // Swap reverses the four bytes, and LittleEndian.ToInt32 reads 04 03 02 01 as
            // 0x01020304.
            Assert.Equal(0x04030201, ByteOrderConverter.Swap(0x01020304));
            Assert.Equal(0x01020304, ByteOrderConverter.LittleEndian.ToInt32(new byte[] { 4, 3, 2, 1 }, 0));
        }

        // The To* readers swapped the caller's buffer in place.
        [Fact]
        public void L13_ReadingDoesNotChangeTheBuffer()
        {
            byte[] buf = { 0, 0, 0, 1, 0, 2 };
            var be = ByteOrderConverter.BigEndian;
            // Reading the same offset twice must give 1 both times.
            Assert.Equal(1, be.ToInt32(buf, 0));
            Assert.Equal(1, be.ToInt32(buf, 0));
            Assert.Equal((ushort)1, be.ToUInt16(buf, 2));
            Assert.Equal(new byte[] { 0, 0, 0, 1, 0, 2 }, buf);
        }

        [Fact]
        public void L14_PathsAndUrls()
        {
            Assert.Equal("bleedy", SoaPath.RelativeTo("/foo/hello/world/bleedy", "/foo/hello/world"));
            // The prefix match ignores case, so /A/b.mov relative to /a/ is b.mov. A null base
            // returns the path unchanged.
            Assert.Equal("b.mov", SoaPath.RelativeTo("/A/b.mov", "/a/"));
            Assert.Equal("/x/y", SoaPath.RelativeTo("/x/y", null));
            // The scheme check ignores case, so FILE passes, and it rejects http.
            Assert.True(new Uri("FILE:///tmp/a").IsSoaFileScheme());
            Assert.False(new Uri("http://h/a").IsSoaFileScheme());

            var url = new Url("http://host/media/clip.mov");
            // Name is the last path segment, and Parent keeps the trailing slash.
            Assert.Equal("clip.mov", url.Name);
            Assert.Equal("http://host/media/", url.Parent.ToString());
        }

        // The prefix was matched without a segment boundary.
        [Fact]
        public void L14_RelativeToStopsAtSegmentBoundary()
        {
            // /foo/he ends in the middle of a segment, so the path comes back whole. /foo ends at
            // a separator, so the rest is hello with no leading slash.
            Assert.Equal("/foo/hello", SoaPath.RelativeTo("/foo/hello", "/foo/he"));
            Assert.Equal("hello", SoaPath.RelativeTo("/foo/hello", "/foo"));
        }

        /// <summary>
        /// The document uses two namespaces (urn:a by default, urn:b on b:item) and nests one more
        /// item under g. A query must therefore ignore namespaces to find all three items.
        /// </summary>
        const string Xml = "<r xmlns='urn:a' xmlns:b='urn:b'><item id='1'>one</item><b:item id='2'> two </b:item><g><item path='x/y'>three</item></g></r>";

        [Fact]
        public void L15_NamespaceAgnosticQueries()
        {
            var doc = SoaXmlDocument.ReadXmlText(Xml);
            // //item finds items in both namespaces and at both depths. GetValue trims " two " to
            // two, and GetValueAs converts the id attribute to an int.
            Assert.Equal(3, doc.SelectAllNodes("//item").Count);
            Assert.Equal("one", doc.GetValue("/r/item"));
            Assert.Equal("two", doc.GetValue("/r/b:item"));
            Assert.Equal(2, doc.GetValueAs<int>("/r/b:item/@id"));
            Assert.Equal("none", doc.GetValueOrDefault("/r/missing", "none"));
            // A missing path must throw exactly Exception, since Assert.Throws rejects subclasses.
            // GetValueOrDefault returns the fallback instead.
            Assert.Throws<Exception>(() => doc.GetValue("/r/missing"));

            var second = doc.SelectAllNodes("//item")[1];
            // GetXPath builds a path for the second item, and SelectChildNode must resolve it back
            // to the very same node instance.
            Assert.Same(second, doc.SelectChildNode(doc, SoaXmlDocument.GetXPath(second)));
        }

        // A predicate holding '/' in the last step was split into garbage.
        [Fact]
        public void L15_PredicateWithSlashInLastStep()
        {
            var doc = SoaXmlDocument.ReadXmlText(Xml);
            Assert.Equal("three", doc.GetValue("//item[@path='x/y']"));
        }

        [Fact]
        public void L15_RelativeWildcardAndCDataQueries()
        {
            var doc = SoaXmlDocument.ReadXmlText(Xml);
            // All of these must resolve: a path without a leading slash, the unbound prefix c:,
            // the * wildcard over item, b:item and g, and the descendant axis. CDATA content is
            // read as the value.
            Assert.Equal("one", doc.GetValue("r/item"));
            Assert.Equal("one", doc.GetValue("/r/c:item"));
            Assert.Equal(3, doc.SelectAllNodes("/r/*").Count);
            Assert.Equal(1, doc.SelectAllNodes("/r/descendant::g").Count);
            Assert.Equal("5", SoaXmlDocument.ReadXmlText("<r xmlns='urn:a'><a><![CDATA[5]]></a></r>").GetValue("/r/a"));
        }

        [Fact]
        public void L15_XmlConvertersAndFragmentWriter()
        {
            var x = XDocument.Parse(Xml);
            XmlDocument d = x.ToXmlDocument();
            Assert.Equal("r", d.DocumentElement.LocalName);
            // Converting to XmlDocument and back must reproduce the XDocument's text exactly.
            Assert.Equal(x.ToString(), d.ToXDocument().ToString());
            Assert.Equal("item", d.DocumentElement.ToXElement().Elements().First().Name.LocalName);

            var sw = new StringWriter();
            var w = new XmlTextFragmentWriter(sw);
            // WriteStartDocument writes no XML declaration here, so the output holds only the
            // element.
            w.WriteStartDocument();
            w.WriteElementString("a", "b");
            w.Flush();
            Assert.Equal("<a>b</a>", sw.ToString());
        }

        [Fact]
        public void L16_EncryptDecryptAndSign()
        {
            string secret = "p@ss word ü";
            string c = Encryption.Encrypt(secret);
            Assert.NotEqual(secret, c);
            Assert.Equal(secret, Encryption.Decrypt(c));
            // Null encrypts to an empty string, and SecureGuid gives the same result for the same
            // argument.
            Assert.Equal(string.Empty, Encryption.Encrypt(null));
            Assert.Equal(Encryption.SecureGuid(3), Encryption.SecureGuid(3));

            var signer = DocumentSigner.Instance;
            // A signature is the same each time for the same input and differs when the text
            // differs.
            Assert.Equal(signer.GenerateSign("<doc/>"), signer.GenerateSign("<doc/>"));
            Assert.NotEqual(signer.GenerateSign("<doc/>"), signer.GenerateSign("<dox/>"));
        }
    }
}
