using System.Xml;

namespace Pelledor.CSharpCommon
{
    /// <summary>
    /// An object that reads itself from an XML element and writes itself into the element the
    /// writer has open.
    /// </summary>
    public interface IXmlNodeInitializer
    {
        void ReadFromXMLNode(XmlNode node);
        void WriteXml(XmlWriter writer);
    }
}
