/*
 * Source choice serialized as 'Item Nickname' or 'Path'; XML text differs from member names.
 */
namespace Obratia.Soa.Vocabulary
{
    using System.Xml.Serialization;

    public enum ItemSourceType
    {
        [XmlEnum("Item Nickname")]
        Item,

        [XmlEnum("Path")]
        SpecifyPath,
    }
}
