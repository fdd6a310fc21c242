using System;
using System.Xml;
using System.Xml.Linq;

namespace Pelledor.CSharpCommon
{
    public static class XMLConverterExtention
    {
        /// <summary>
        /// Converte XmlNode em XElement.
        /// Convert either XmlNode to XElement.
        /// </summary>
        /// <param name="node"> Xml Node to convert.</param>
        /// <returns></returns>
        public static XElement GetXElement(this XmlNode node)
        {
            // The node is written into a new XDocument and its Root is returned, so node should be
            // an element. The returned element stays attached to that document.
            XDocument xDoc = new XDocument();
            using (XmlWriter xmlWriter = xDoc.CreateWriter())
                node.WriteTo(xmlWriter);
            return xDoc.Root;
        }

        /// <summary>
        /// Converte o XNode em um XmlNode.
        /// Convert either XNode to XmlNode.
        /// </summary>
        /// <param name="element"> Xml Node to convert</param>
        /// <returns></returns>
        public static XmlNode GetXmlNode(this XElement element)
        {
            // Returns the whole new XmlDocument, not an element; use DocumentElement for the root
            // element. The reader is closed after Load, so the document holds its own copy.
            using (XmlReader xmlReader = element.CreateReader())
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(xmlReader);
                return xmlDoc;
            }
        }

    }
}
